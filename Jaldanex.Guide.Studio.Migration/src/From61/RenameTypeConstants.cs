/*
 * String helpers for the state machine renames. One swaps every occurrence of conditional for
 * choice. The other returns the leading segment of a type name, but only if that segment is
 * haptic, logic or speech.
 */
namespace Jaldanex.Guide.Studio.Migration.From61
{
	using System.Linq;

	public static class RenameTypeConstants
	{
		public const string CONDITIONAL = "conditional";
		public const string CONDITIONAL_STATE = "conditional_state";
		private const string CHOICE = "choice";

		public static string NewConditionalStateName(string name)
		{
			return name.Replace(CONDITIONAL, CHOICE);
		}

		public static string GetStateMachineTypePrefix(string typeName)
		{
			var prefixes = new[] { "haptic", "logic", "speech" };
			// A limit of two parts splits only at the first underscore, so logic_view_state yields
			// logic and view_state.
			var subStrings = typeName.Split(new[] { '_' }, 2);
			if (subStrings.Length != 2)
			{
				throw new System.ArgumentException(nameof(typeName));
			}

			var prefix = subStrings[0];
			if (!prefixes.Contains(prefix))
			{
				throw new System.ArgumentException(nameof(typeName));
			}

			return prefix;
		}
	}
}
