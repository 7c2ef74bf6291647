/*
 * Imports a scene file by preparing the FBX SDK, loading the file through the injected scene
 * loader, and converting the loaded scene into descriptors for the scene graph builder. Every
 * status message goes into one ImportResult, which is always returned. Conversion runs in a fixed
 * order: pivot transformations first, then tagging of animatable properties, then descriptor
 * creation, then the scene graph build. Descriptors are destroyed last. The converter objects are
 * built once in the constructor and reused for every import, and some are shared: the mesh
 * converter holds the material converter, and the animation converter holds the interpolation
 * converter.
 */
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Utilities.Tracing;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.SceneGraph;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    [Export(typeof(ISceneGraphImporter))]
    public unsafe partial class FbxImporter : ISceneGraphImporter, IDisposable
    {
        /// <summary>
        /// Starts as null and is passed unchanged to the scene loader once InitFbxSdk has reported
        /// success.
        /// </summary>
        private fbxsdk.FbxManager* fbxManager;
        private IFbxSceneLoader sceneLoader;
        private NodeConverter nodeConverter;
        private MeshConverter meshConverter;
        private LightConverter lightConverter;
        private MaterialConverter materialConverter;
        private CameraConverter cameraConverter;
        private GlobalSettingsConverter globalSettingsConverter;
        private AnimationConverter animationConverter;
        private InterpolationConverter interpolationConverter;
        private IFileService fileService;

        [ImportingConstructor]
        public FbxImporter(IFbxSceneLoader sceneLoader_, IFileService fileService_)
        {
            fbxManager = null;
            sceneLoader = sceneLoader_;
            fileService = fileService_;
            cameraConverter = new CameraConverter();
            materialConverter = new MaterialConverter();
            lightConverter = new LightConverter();
            // The mesh converter gets the same MaterialConverter instance that this class tags,
            // creates and destroys on its own, not a separate copy.
            meshConverter = new MeshConverter(materialConverter, new MeshOperations());
            globalSettingsConverter = new GlobalSettingsConverter();
            interpolationConverter = new InterpolationConverter();
            animationConverter = new AnimationConverter(interpolationConverter);
            // The node converter gets the mesh, light, camera and global-settings converters.
            // Those four must already exist, so it is built last.
            nodeConverter = new NodeConverter(
                meshConverter,
                lightConverter, 
                cameraConverter,
                globalSettingsConverter);
        }

#pragma warning disable 1591

        /// <summary>
        /// Collects every message in one ImportResult and returns it on every path, so callers look
        /// for failures in the result rather than catching exceptions.
        /// </summary>
        public virtual ImportResult Import(string file_, string resourcesDir, ISceneGraphBuilder builder_)
        {
            Tracer.TraceCall(new object[] { file_, resourcesDir, builder_ }, "Import");
            
            var logMessages = new ImportResult();

            // Returning here skips DeinitFbxSdk, so teardown only runs when initialisation
            // succeeded.
            if (InitFbxSdk() == false)
            {
                logMessages.AddError(StatusMessages.FBXInitializationFailed);
                return logMessages;
            }

            // A null scene skips conversion entirely but still falls through to DeinitFbxSdk.
            var importedScene = sceneLoader.Load(fbxManager, file_, logMessages);
            if (importedScene == null)
            {
                logMessages.AddError(StatusMessages.FBXSceneLoadingFailed);
            }
            else
            {
                ImportContext importContext = new ImportContext(
                    importedScene.IsCollada,
                    file_,
                    importedScene.CreationTimeStamp,
                    resourcesDir,
                    importedScene.Scene,
                    logMessages,
                    builder_,
                    fileService);

                Convert(importContext);
            }

            DeinitFbxSdk();

            return logMessages;
        }

        protected ImportedScene LoadFbxScene(string file_, ImportResult logMessages)
        {
            return sceneLoader.Load(fbxManager, file_, logMessages);
        }

        protected void Convert(ImportContext importContext_)
        {
            importContext_.ImportResult.AddInfo(StatusMessages.ConversionOfFBXFileStarted);

            //
            // We need to be able to bake any animated pivot transformation. 
            //
            var pivotTransformationConverted = ConvertPivotTransformations(importContext_.GetFbxScene(), importContext_.ImportResult);

            // Tagging has to come before CreateDescriptors so that each converter has its
            // animatable properties marked when it builds descriptors.
            TagAnimatableProperties(importContext_);
            
            var descriptorsCreated = CreateDescriptors(importContext_);
            var sceneGraphBuilt = ConvertSceneGraph(importContext_.GetFbxScene(), importContext_.Builder, importContext_.ImportResult);

            // The file counts as converted only if all three steps returned true. If just the
            // scene graph build failed, the run logs ConversionOfFBXFileFailed.
            if (pivotTransformationConverted && descriptorsCreated && sceneGraphBuilt)
            {
                importContext_.ImportResult.AddInfo(StatusMessages.ConversionOfFBXFileSucceded);
            }
            else
            {
                importContext_.ImportResult.AddError(StatusMessages.ConversionOfFBXFileFailed);
            }

            // Runs after both success and failure, so descriptors never outlive a single Convert
            // call.
            DestroyDescriptors(importContext_);
        }

        void TagAnimatableProperties(ImportContext importContext_)
        {
            cameraConverter.TagAnimatableProperties(importContext_);
            materialConverter.TagAnimatableProperties(importContext_);
            lightConverter.TagAnimatableProperties(importContext_);
            meshConverter.TagAnimatableProperties(importContext_);
            nodeConverter.TagAnimatableProperties(importContext_);
        }

        /// <summary>
        /// Each converter's result is folded into one success flag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CreateDescriptors(ImportContext importContext_)
        {
            // The non-short-circuit & makes every converter run even after one fails. For example,
            // if the camera converter returns false, materials through animations are still
            // created and the whole call returns false.
            return cameraConverter.CreateDescriptors(importContext_) &
                   materialConverter.CreateDescriptors(importContext_) &
                   lightConverter.CreateDescriptors(importContext_) &
                   meshConverter.CreateDescriptors(importContext_) &
                   globalSettingsConverter.CreateDescriptors(importContext_) &
                   nodeConverter.CreateDescriptors(importContext_) &
                   interpolationConverter.CreateDescriptors(importContext_) &
                   animationConverter.CreateDescriptors(importContext_);
        }

        void DestroyDescriptors(ImportContext importContext_)
        {
            // The teardown order differs from the creation order: the node converter is destroyed
            // last here, though it was created before interpolation and animation.
            cameraConverter.DestroyDescriptors(importContext_);
            materialConverter.DestroyDescriptors(importContext_);
            lightConverter.DestroyDescriptors(importContext_);
            meshConverter.DestroyDescriptors(importContext_);
            globalSettingsConverter.DestroyDescriptors(importContext_);
            interpolationConverter.DestroyDescriptors(importContext_);
            animationConverter.DestroyDescriptors(importContext_);
            nodeConverter.DestroyDescriptors(importContext_);
        }


#pragma warning restore 1591
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
        }

        #region IDisposable implementation
        public void Dispose()
        {
            // Routes disposal through the virtual Dispose(bool) with true, so a derived class adds
            // its cleanup by overriding that method.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
