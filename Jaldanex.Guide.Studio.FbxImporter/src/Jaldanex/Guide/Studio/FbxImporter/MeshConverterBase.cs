/*
 * Abstract base for mesh converters. A derived class implements Build, which writes an FBX node's
 * meshes to a scene graph builder and reports into an import result, and FillDescriptor, which
 * fills a MeshSetDescriptor from one FBX mesh with an import context. GetErrorProviderName
 * supplies a short noun that both message helpers format into the shared StatusMessages texts, so
 * each converter's messages name their own kind of object.
 */
using Jaldanex.Guide.Studio.SceneGraph;
using fbxsdk;
using System.Runtime.InteropServices;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    /// <summary>
    ///     The MeshConverterBase class structure and members that are fundamental for
    ///     deriving classes to convert FBX independent mesh and mesh set data into ISceneGraphBuilder
    ///     mesh descriptions. The limitation on how a single FBX mesh is to be converted, is given by each
    ///     export category of Guide Studio. Hence the MeshSet definition that is part of the mesh descriptions.
    /// </summary>
    public abstract class MeshConverterBase
    {
        /// <summary>
        ///     Builds mesh descriptions from given fbxNode_ using ISceneGraphBuilder.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract unsafe bool Build(FbxNode* fbxNode_, ISceneGraphBuilder builder_,
            ImportResult logMessages_);

        /// <summary>
        ///     Converts mesh descriptions from given fbxObject_.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract unsafe bool FillDescriptor(MeshSetDescriptor descriptor_, FbxMesh* fbxObject_,
            ImportContext importContext_);

        /// <summary>
        ///     abstract supporting properties to further aid in concrete methods requiring short
        ///     context specific error and warning messages.
        /// </summary>
        public abstract string GetErrorProviderName();

        /// <summary>
        /// Empty by default, so only converters with animatable properties need to override it.
        /// </summary>
        public virtual void TagAnimatableProperties(ImportContext importContext_)
        {
        }

        /// <summary>
        ///     Creates a short error message that can be used to provide more context to error
        ///     and warning messages written to the logMessage_ container.
        /// </summary>
        public virtual string CreateErrorString()
        {
            // The derived class's name is the sole format argument, so a converter returning
            // "mesh" gets a failure text about "mesh".
            return string.Format(StatusMessages.FailureDuringConversionOf, GetErrorProviderName());
        }

        /// <summary>
        ///     Creates a short error message that can be used to provide more context to error
        ///     and warning messages written to the logMessage_ container.
        /// </summary>
        public virtual string CreateNoObjectsString()
        {
            // Calls back into GetErrorProviderName, so the text follows whatever name the concrete
            // converter returns.
            return string.Format(StatusMessages.NoObjectsOf, GetErrorProviderName());
        }
    }
}
