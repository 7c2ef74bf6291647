/*
 * Replaces view states with dialog states in two independent passes that run for each object. A
 * view_state object is renamed prefix_dialog_state, with the prefix taken from its parent's type
 * name, and its view property is renamed dialog. Separately, any object whose type name contains
 * transition and whose target_state references objectref(view_state) is repointed to
 * objectref(prefix_dialog_state).
 */
namespace Jaldanex.Guide.Studio.Migration.From61
{
	using System.ComponentModel.Composition;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	[Export(typeof(IMigrationStep))]
	internal class RenameViewStateStep : IMigrationStep
	{
		public const string TYPE_VIEW_STATE = "view_state";
		/// <summary>
		/// This is compared by exact equality against the target_state value type name, so only
		/// unprefixed view_state references qualify.
		/// </summary>
		private const string TYPE_VIEW_STATE_REF = "objectref(view_state)";
		public const string TYPE_DIALOG_STATE = "dialog_state";
		public const string TYPE_TRANSITION = "transition";

		public const string PROPERTY_VIEW = "view";
		public const string PROPERTY_DIALOG = "dialog";
		public const string PROPERTY_TARGET_STATE = "target_state";

		private static string GetDialogTypeName(string prefix)
		{
			return prefix + "_" + TYPE_DIALOG_STATE;
		}

		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

		public void Migrate(IMigrationObject migrationObj)
		{
			MigrateViewStateObject(migrationObj);
			MigrateTransitionViewStateTarget(migrationObj);
		}

		private void MigrateViewStateObject(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameEquals(TYPE_VIEW_STATE))
			{
				return;
			}

			var prefix = GetStateMachinePrefix(migrationObj);
			SetDialogStateType(migrationObj, prefix);
			RenameViewMember(migrationObj);
		}

		private string GetStateMachinePrefix(IMigrationObject migrationObj)
		{
			var parent = migrationObj.GetParent();
			return RenameTypeConstants.GetStateMachineTypePrefix(parent.TypeName);
		}

		private void SetDialogStateType(IMigrationObject migrationObj, string prefix)
		{
			var newTypeName = GetDialogTypeName(prefix);
			migrationObj.RenameType(newTypeName);
		}

		private void RenameViewMember(IMigrationObject migrationObj)
		{
			var viewMember = migrationObj.FindProperty(PROPERTY_VIEW);
			if (viewMember == null)
			{
				return;
			}

			viewMember.RenameProperty(PROPERTY_DIALOG);
		}

		private void MigrateTransitionViewStateTarget(IMigrationObject migrationObj)
		{
			if (!IsAnyTransition(migrationObj))
			{
				return;
			}

			var property = migrationObj.FindProperty(PROPERTY_TARGET_STATE);
			if (property == null || !property.ValueTypeNameEquals(TYPE_VIEW_STATE_REF))
			{
				return;
			}

			// The prefix comes from the transition's own parent: a parent typed logic_transitions
			// gives objectref(logic_dialog_state). A parent without a recognised prefix makes
			// GetStateMachineTypePrefix throw.
			var prefix = GetStateMachinePrefix(migrationObj);
			var dialogObjRefType = TypeNames61.ObjectReference(GetDialogTypeName(prefix));

			property.RenameObjectReferenceType(dialogObjRefType);
		}

		private bool IsAnyTransition(IMigrationObject migrationObj)
		{
			return migrationObj.TypeNameContains(TYPE_TRANSITION);
		}
	}
}
