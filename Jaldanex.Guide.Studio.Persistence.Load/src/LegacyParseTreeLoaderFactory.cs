/*
 * Offers the legacy loader for projects stored by application versions before 6.8.0, creating a
 * new loader for each request through the base factory.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
    [Export(typeof(IParseTreeLoaderFactory))]
    internal class LegacyParseTreeLoaderFactory : GenericParseTreeLoaderFactory<LegacyParseTreeLoader>
    {
        private static readonly ApplicationVersion Version68 = new ApplicationVersion(6, 8, 0);

        [ImportingConstructor]
        public LegacyParseTreeLoaderFactory(ExportFactory<LegacyParseTreeLoader> loaderFactory)
            : base(loaderFactory)
        {
        }

        /// <summary>
        /// The comparison is strictly lower, so 6.7.x is accepted and 6.8.0 itself is not.
        /// </summary>
        public override bool CanHandleVersion(ApplicationVersion version)
        {
            return version < Version68;
        }
    }
}
