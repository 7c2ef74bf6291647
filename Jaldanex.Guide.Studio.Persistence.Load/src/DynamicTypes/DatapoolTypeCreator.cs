/*
 * Describes a datapool type that wraps exactly one other dynamic type. It is exported through MEF
 * as an IDynamicTypeCreator, and each CreateLoader call hands out a fresh loader that takes its
 * single argument through SetArguments and names itself "dp(argument name)".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes
{
	[Export(typeof(IDynamicTypeCreator))]
	public class DatapoolTypeCreator : IDynamicTypeCreator
	{
		private const string TYPE_ID = "dp";

		public string Id { get; private set; }

		public DatapoolTypeCreator()
		{
			Id = TYPE_ID;
		}

		public IDynamicTypeLoader CreateLoader()
		{
			return new Loader();
		}

		private class Loader : DynamicTypeLoaderBase
		{
			private IDynamicTypeLoader _targetTypeLoader;

			public Loader() : base(TYPE_ID)
			{ }

			public override bool IsReferenceType()
			{
				return false;
			}

			protected override IReadOnlyList<IDynamicTypeLoader> GetArguments()
			{
				return new[] { _targetTypeLoader };
			}

			public override void SetArguments(IReadOnlyList<IDynamicTypeLoader> arguments)
			{
				if (arguments == null)
				{
					throw new ArgumentNullException(nameof(arguments));
				}

				if (arguments.Count != 1)
				{
					throw new ArgumentException("Invalid argument count. Number of arguments must be exactly one.");
				}

				// Until this runs, GetArguments returns an array holding one null entry, so
				// GetName would throw.
				_targetTypeLoader = arguments[0];
			}
		}
	}
}
