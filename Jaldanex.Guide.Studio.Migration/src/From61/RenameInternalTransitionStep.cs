/*
 * Handles an internal_transitions container. It reads the state machine prefix from the parent's
 * type name. It then puts that prefix and an underscore in front of the container's type and of
 * each child of type internal_transition, giving, for example, logic_internal_transitions and
 * logic_internal_transition.
 */
namespace Jaldanex.Guide.Studio.Migration.From61
{
	using System.ComponentModel.Composition;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	/// <summary>
	/// Transforms prefixless internal transition container and items to state machine prefixed ones
	/// </summary>
	[Export(typeof(IMigrationStep))]
	internal class RenameInternalTransitionStep : IMigrationStep
	{
		public const string INTERNAL_TRANSITIONS = "internal_transitions";
		public const string INTERNAL_TRANSITION = "internal_transition";

		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion61;

		public void Migrate(IMigrationObject migrationObj)
		{
			if (!migrationObj.TypeNameEquals(INTERNAL_TRANSITIONS))
			{
				return;
			}

			// GetStateMachineTypePrefix throws ArgumentException when the parent's type name has
			// no underscore or its first segment is not haptic, logic or speech. In that case the
			// step stops before anything is renamed.
			var prefix = GetStateMachinePrefix(migrationObj);
			AddPrefixToType(migrationObj, prefix);

			var internalTransitions = migrationObj.GetChildrenByType(INTERNAL_TRANSITION);
			foreach (var internalTransition in internalTransitions)
			{
				AddPrefixToType(internalTransition, prefix);
			}
		}

		private string GetStateMachinePrefix(IMigrationObject migrationObj)
		{
			var parent = migrationObj.GetParent();
			return RenameTypeConstants.GetStateMachineTypePrefix(parent.TypeName);
		}

		private void AddPrefixToType(IMigrationObject migrationObj, string prefix)
		{
			var typeName = prefix + "_" + migrationObj.TypeName;
			migrationObj.RenameType(typeName);
		}
	}
}
