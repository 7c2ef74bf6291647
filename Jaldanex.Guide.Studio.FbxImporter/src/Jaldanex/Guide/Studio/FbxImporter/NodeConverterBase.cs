/*
 * Abstract base for node converters, parallel to the mesh base. A derived class implements Build,
 * which writes an FBX node to a scene graph builder and reports into an import result, and
 * FillDescriptor, which fills a NodeDescriptor from an FBX node with an import context. The
 * message helpers format the derived class's GetErrorProviderName into the shared StatusMessages
 * texts.
 */
using Jaldanex.Guide.Studio.SceneGraph;
using fbxsdk;
using System.Runtime.InteropServices;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    /// <summary>
    ///     The NodeConverterBase class structure and members that are fundamental for
    ///     deriving classes to convert FBX nodes into ISceneGraphBuilder node descriptions.
    /// </summary>
    public abstract class NodeConverterBase
    {
        /// <summary>
        ///     Builds node descriptions from given fbxNode_ using ISceneGraphBuilder.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract unsafe bool Build(FbxNode* fbxNode_, ISceneGraphBuilder builder_,
            ImportResult logMessages_);

        /// <summary>
        ///     Converts node descriptions from given fbxObject_.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract unsafe bool FillDescriptor(NodeDescriptor descriptor_, FbxNode* fbxObject_,
            ImportContext importContext_);

        /// <summary>
        ///     abstract supporting properties to further aid in concrete methods requiring short
        ///     context specific error and warning messages.
        /// </summary>
        public abstract string GetErrorProviderName();

        /// <summary>
        /// Does nothing unless overridden, so derived converters may leave it out.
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
            // With provider name "node", the failure text is built with "node" as its only format
            // argument.
            return string.Format(StatusMessages.FailureDuringConversionOf, GetErrorProviderName());
        }

        /// <summary>
        ///     Creates a short error message that can be used to provide more context to error
        ///     and warning messages written to the logMessage_ container.
        /// </summary>
        public virtual string CreateNoObjectsString()
        {
            // Uses the same provider name as the failure text, so both messages name the same kind
            // of object.
            return string.Format(StatusMessages.NoObjectsOf, GetErrorProviderName());
        }
    }
}
