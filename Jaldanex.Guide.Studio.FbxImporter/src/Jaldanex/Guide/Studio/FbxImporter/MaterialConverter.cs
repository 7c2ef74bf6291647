/*
 * Turns the materials attached to an FBX node into material entries on a scene graph builder, each
 * emitted as an immediate EnterMaterial/ExitMaterial pair. Both Build overloads first count the
 * node's materials, and a node with none gets one dark grey default plus a warning in the import
 * result. The indexed overload builds one material when the index is in range and otherwise
 * returns false without touching the builder. The other overload builds every material in slot
 * order. BuildMaterial falls back to the default, with its warning, when a slot yields a null
 * source node, so one node can receive several defaults.
 */
using Jaldanex.Guide.Studio.SceneGraph;
using fbxsdk;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media;
using ImportResult = Jaldanex.Guide.Studio.SceneGraph.ImportResult;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    /// <summary>
    ///     the MaterialConverter class contains methods to create ISceneGraphBuilder API
    ///     material definitions, using Autodesk FBX SDK material definitions.
    /// </summary>
    public class MaterialConverter : MaterialConverterBase
    {
        /// <summary>
        ///     Builds specified material, from the given fbxNode_.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Build(FbxNode* fbxNode_, int materialIndex, ISceneGraphBuilder builder_,
            ImportResult logMessages_)
        {
            var numMaterials = fbxNode_->GetMaterialCount();
            // A node with no materials is not a failure: the default path always returns true, so
            // callers see success plus a warning.
            if (numMaterials == 0)
            {
                return BuildDefaultMaterial(fbxNode_, builder_, logMessages_);
            }

            // Example: with 3 materials, index 3 or -1 skips both branches and returns false with
            // nothing logged.
            if (0 <= materialIndex && materialIndex < numMaterials)
            {
                return BuildMaterial(fbxNode_, materialIndex, builder_, logMessages_);
            }

            return false;
        }

        /// <summary>
        ///     Builds materials, from given ImporterData using ISceneGraphBuilder.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Build(FbxNode* fbxNode_, ISceneGraphBuilder builder_, ImportResult logMessages_)
        {
            var materialCount = fbxNode_->GetMaterialCount();
            if (materialCount == 0)
            {
                return BuildDefaultMaterial(fbxNode_, builder_, logMessages_);
            }


            var buildResult = true;
            var i = 0;
            if (0 < materialCount)
            {
                do
                {
                    // BuildMaterial stays on the left of && so every slot is still built after an
                    // earlier false result.
                    buildResult = BuildMaterial(fbxNode_, i, builder_, logMessages_) && buildResult;
                    ++i;
                } while (i < materialCount);
            }

            return buildResult;
        }

        /// <summary>
        ///     Provides a display name for <see cref="MaterialConverter"/>
        ///     error and warning messages mentioning "Error during conversion".
        /// </summary>
        public override string GetErrorProviderName()
        {
            return "material";
        }

        /// <summary>
        ///     Builds a single material, from given fbxNode_ and layer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe bool BuildMaterial(FbxNode* fbxNode_, int layer, ISceneGraphBuilder builder_,
            ImportResult logMessages_)
        {
            var fbxMaterial = (ModuleHandle2*) Module1.GetSourceNode(
                (FbxObject*) fbxNode_->GetMaterial(layer));
            // A null result sends this slot to the default material instead of failing the node.
            if (fbxMaterial != null)
            {
                var materialDescriptor = Module1.GetMaterialDescriptor(fbxMaterial);
                // The descriptor carries the whole material, so the Exit follows straight away
                // with nothing added in between.
                builder_.EnterMaterial(materialDescriptor);
                builder_.ExitMaterial();
                return true;
            }

            return BuildDefaultMaterial(fbxNode_, builder_, logMessages_);
        }

        /// <summary>
        ///     Builds a default material, from given fbxNode_.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe bool BuildDefaultMaterial(FbxNode* fbxNode_, ISceneGraphBuilder builder_, ImportResult logMessages_)
        {
            var defaultColor = Color.FromRgb(0xA9, 0xA9, 0xA9); // Darkgray
            var materialDescriptor = new MaterialDescriptor(defaultColor);
            // The node's name is formatted into the AddedDefaultMaterial text so the warning
            // identifies which node got the default.
            var nodeName = StringConverter.ToClr(fbxNode_->GetName());
            var warning = string.Format(StatusMessages.AddedDefaultMaterial, nodeName);
            logMessages_.AddWarning(warning);
            builder_.EnterMaterial(materialDescriptor);
            builder_.ExitMaterial();
            return true;
        }
    }
}
