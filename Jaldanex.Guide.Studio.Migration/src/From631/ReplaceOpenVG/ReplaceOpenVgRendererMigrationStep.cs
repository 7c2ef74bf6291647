using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.ReplaceOpenVG
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for replacing all the OpenVGRenderer with a DirectXRenderer.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class ReplaceOpenVgRendererMigrationStep : IMigrationStep
    {
        private const string OPENVG_RENDERER = "OpenVGRenderer";
        private const string DIRECTX_RENDERER = "DirectXRenderer";

        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Replaces the current OpenVGRenderer object with the DirectXRenderer.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals(OPENVG_RENDERER))
            {
                return;
            }
            
            migrationObj.RenameType(DIRECTX_RENDERER);
        }
    }
}
