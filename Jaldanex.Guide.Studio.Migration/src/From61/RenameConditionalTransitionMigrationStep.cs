/*
 * Acts on objects whose type name contains transition. It replaces conditional with choice in the
 * object's own type name. When the target_state property is an object reference whose value type
 * mentions conditional_state, it makes the same change to the referenced type. Both renames go
 * through RenameTypeConstants.NewConditionalStateName, which does a plain substring replacement.
 */
namespace Jaldanex.Guide.Studio.Migration.From61
{
	using System.ComponentModel.Composition;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// The model will be simplified by removing type names 'conditional' and replacing with 'choice'. Also transitions will be fixed to reference the
	/// new choice state model type.
	/// </summary>
	[Export(typeof(IMigrationStep))]
	public class RenameConditionalTransitionMigrationStep : IMigrationStep
	{
		private const string TYPE_NAME_TRANSITION = "transition";
		private const string PROPERTY_NAME_TARGET_STATE = "target_state";

		/// <inheritdoc />
		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

		/// <inheritdoc />
		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameContains(TYPE_NAME_TRANSITION))
			{
				return;
			}

			// This runs independently of the target rename, so a conditional transition that
			// points at an ordinary state still gets its own type renamed. For example,
			// logic_conditional_transition becomes logic_choice_transition.
			if (migrationObj.TypeNameContains(RenameTypeConstants.CONDITIONAL))
			{
				var newName = RenameTypeConstants.NewConditionalStateName(migrationObj.TypeName);
				migrationObj.RenameType(newName);
			}

			AdjustTargetStateProperty(migrationObj);
		}

		private void AdjustTargetStateProperty(IMigrationObject migrationObj)
		{
			var property = migrationObj.FindProperty(PROPERTY_NAME_TARGET_STATE);
			if (property != null && property.IsObjectReference())
			{
				RenameReferencedState(property);
			}
		}

		private void RenameReferencedState(IMigrationProperty property)
		{
			// Only references whose value type mentions conditional_state are rewritten; any other
			// reference keeps its type.
			if (!property.ValueTypeNameContains(RenameTypeConstants.CONDITIONAL_STATE))
			{
				return;
			}

			var oldTypeReference = property.ValueTypeName;
			var newTypeReference = RenameTypeConstants.NewConditionalStateName(oldTypeReference);
			property.RenameObjectReferenceType(newTypeReference);
		}
	}
}
