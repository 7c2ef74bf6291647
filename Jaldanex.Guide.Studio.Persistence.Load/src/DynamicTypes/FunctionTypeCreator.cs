/*
 * Describes a function type whose loader, unlike the single-argument creators, accepts any number
 * of argument types. A fresh MEF-exported loader is made per call, and its name comes out as
 * "function(a,b)" from the argument names.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes
{
	[Export(typeof(IDynamicTypeCreator))]
	public class FunctionTypeCreator : IDynamicTypeCreator
	{
		private const string TYPE_ID = "function";

		public string Id { get; private set; }

		public FunctionTypeCreator()
		{
			Id = TYPE_ID;
		}

		public IDynamicTypeLoader CreateLoader()
		{
			return new Loader();
		}

		private class Loader : DynamicTypeLoaderBase
		{
			private IReadOnlyList<IDynamicTypeLoader> _targetTypeLoaders;

			public Loader() : base(TYPE_ID)
			{ }

			public override bool IsReferenceType()
			{
				return false;
			}

			protected override IReadOnlyList<IDynamicTypeLoader> GetArguments()
			{
				return _targetTypeLoaders;
			}

			public override void SetArguments(IReadOnlyList<IDynamicTypeLoader> arguments)
			{
				// The list is kept as given with no count check: an empty list yields
				// "function()", while null makes GetName throw.
				_targetTypeLoaders = arguments;
			}
		}
	}
}
