/*
 * Upgrades scene configuration objects migrated from source version 651. A
 * basic_scene_configuration is renamed to scene_configuration and gains an empty scene reference
 * and an empty additional_data reference. An existing scene_configuration also gains
 * additional_data, and its scene reference is cleared when its state machine is a logic state
 * machine. The empty references are typed by two descriptors built in the constructor, one for
 * GtfAbstractWidget and one for object.
 */
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;
using PersistenceLoadDynamic = Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From651
{
    [Export(typeof(IMigrationStep))]
    class SceneConfigurationMigrationStep : IMigrationStep
    {
        private readonly IValueType _objectType;
        private readonly IValueType _abstractWidgetType;

        /// <inheritdoc/>
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion651;

        public SceneConfigurationMigrationStep()
        {
            _objectType = new LoadingType(new PersistenceLoadDynamic.DefaultTypeLoader("object"), false);
            _abstractWidgetType = new LoadingType(new PersistenceLoadDynamic.DefaultTypeLoader("GtfAbstractWidget"), false);
        }

        /// <inheritdoc/>
        public void Migrate(IMigrationObject migrationObj)
        {
            // The basic check runs first and the branches are joined by else-if. An object renamed
            // in this call therefore skips the scene_configuration branch, and each object gets
            // additional_data once.
            if (IsBasicSceneConfiguration(migrationObj))
            {
                MigrateBasicSceneConfiguration(migrationObj);
            }
            else if (IsSceneConfiguration(migrationObj))
            {
                MigrateSceneConfiguration(migrationObj);
            }
        }

        private bool IsSceneConfiguration(IMigrationObject migrationObj)
        {
            // The static object.Equals returns false for a null type name instead of throwing.
            return object.Equals(migrationObj.TypeName, "scene_configuration");
        }
        private bool IsBasicSceneConfiguration(IMigrationObject migrationObj)
        {
            return object.Equals(migrationObj.TypeName, "basic_scene_configuration");
        }


        private void MigrateBasicSceneConfiguration(IMigrationObject basicSceneConfiguration)
        {
            ChangeType(basicSceneConfiguration);
            // The scene property is added only to converted basic configurations; existing scene
            // configurations already carry one, which is reset only in the logic state machine
            // case.
            AddSceneProperty(basicSceneConfiguration);
            AddAdditionalDataProperty(basicSceneConfiguration);
        }

        private void MigrateSceneConfiguration(IMigrationObject sceneConfiguation)
        {
            ResetSceneForLogicStateMachine(sceneConfiguation);
            AddAdditionalDataProperty(sceneConfiguation);
        }

        private void ChangeType(IMigrationObject basicSceneConfiguration)
        {
            basicSceneConfiguration.RenameType("scene_configuration");
        }

        private void AddSceneProperty(IMigrationObject basicSceneConfiguration)
        {
            var sceneValue = new ObjectReferenceValue(ObjectReference.NoObject, _abstractWidgetType);
            basicSceneConfiguration.AddProperty("scene", sceneValue);
        }

        private void ResetSceneForLogicStateMachine(IMigrationObject sceneConfiguation)
        {
            // Any failed lookup leaves the object unchanged: a missing statemachine property, a
            // statemachine whose value type name lacks logic_statemachine, or a missing scene
            // property.
            var statemachineProp = sceneConfiguation.FindProperty("statemachine");
            if (statemachineProp == null)
            {
                return;
            }
            if (!statemachineProp.ValueTypeNameContains("logic_statemachine"))
            {
                return;
            }
            var sceneProp = sceneConfiguation.FindProperty("scene");
            if (sceneProp == null)
            {
                return;
            }
            var resetValue = new ObjectReferenceValue(ObjectReference.NoObject, _abstractWidgetType);
            // The scene is replaced with the same empty GtfAbstractWidget reference that a
            // converted basic configuration receives.
            sceneProp.SetValue(resetValue);
        }

        private void AddAdditionalDataProperty(IMigrationObject basicSceneConfiguration)
        {
            // The new additional_data reference points to no object and is typed with the generic
            // object descriptor.
            var objValue = new ObjectReferenceValue(ObjectReference.NoObject, _objectType);
            basicSceneConfiguration.AddProperty("additional_data", objValue);
        }
    }
}
