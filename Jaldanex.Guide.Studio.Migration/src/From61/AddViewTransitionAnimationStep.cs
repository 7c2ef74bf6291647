/*
 * For objects whose type name is exactly GtfView_template, adds two properties at the front,
 * exit_animation and entry_animation. Each holds an empty object reference typed as exit_animation
 * or entry_animation. Every other object passes through unchanged. The step is picked up through
 * its MEF export.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From61
{
    [Export(typeof(IMigrationStep))]
    internal class AddViewTransitionAnimationStep : IMigrationStep
    {
        public const string TYPE_TEMPLATE = "template";
        public const string TYPE_ENTRY_ANIMATION = "entry_animation";
        public const string TYPE_EXIT_ANIMATION = "exit_animation";
        public const string GTF_VIEW_TEMPLATE = "GtfView_template";

        public const string PROPERTY_ENTRY_ANIMATION = "entry_animation";
        public const string PROPERTY_EXIT_ANIMATION = "exit_animation";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

        public void Migrate(IMigrationObject migrationObj)
        {
            // The check uses an exact type-name match, so other view types or derived names are
            // not touched.
            if (!migrationObj.TypeNameEquals(GTF_VIEW_TEMPLATE))
            {
                return;
            }

            // Both calls insert at index 0, so the order of these two calls sets the final
            // relative order of the two properties.
            AddEmptyReferenceForPropertyWithType(migrationObj, PROPERTY_EXIT_ANIMATION, TYPE_EXIT_ANIMATION);
            AddEmptyReferenceForPropertyWithType(migrationObj, PROPERTY_ENTRY_ANIMATION, TYPE_ENTRY_ANIMATION);
        }

        private static void AddEmptyReferenceForPropertyWithType(IMigrationObject migrationObj, string typeMemberName, string typeName)
        {
            // The value type is built lazily from its name through a LoadingType over a
            // DefaultTypeLoader, and ObjectReference.NoObject gives a typed reference that points
            // at nothing.
            var exitType = GetTypeByName(typeName);
            var emptyExitObjectRef = new ObjectReferenceValue(ObjectReference.NoObject, exitType);
            migrationObj.InsertProperty(0, typeMemberName, emptyExitObjectRef);
        }

        private static IValueType GetTypeByName(string typeName)
        {
            var typeLoader = new DefaultTypeLoader(typeName);
            var exitTypeLoader = new LoadingType(typeLoader);
            return exitTypeLoader;
        }
    }
}
