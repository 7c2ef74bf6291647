/*
 * Builds the name shared by dynamic type loaders: the subclass's base name, then its argument
 * loaders' names, comma-separated in parentheses and built recursively, e.g. a dp over an
 * argument-less function gives "dp(function())".
 */
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes
{
	public abstract class DynamicTypeLoaderBase : IDynamicTypeLoader
	{
		private readonly string _typeBaseName;

		protected abstract IReadOnlyList<IDynamicTypeLoader> GetArguments();
		public abstract void SetArguments(IReadOnlyList<IDynamicTypeLoader> arguments);
		public abstract bool IsReferenceType();

		protected DynamicTypeLoaderBase(string typeBaseName)
		{
			_typeBaseName = typeBaseName;
		}

		public string GetName()
		{
			var argumentNames = string.Join(",", GetArguments().Select(a => a.GetName()));
			return $"{_typeBaseName}({argumentNames})";
		}
	}
}
