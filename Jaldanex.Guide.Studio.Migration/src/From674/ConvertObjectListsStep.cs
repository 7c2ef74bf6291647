/*
 * Replaces properties that point to a list object with an inline list of references. The
 * constructor builds a set of list type names. Migrate checks each property's value type name
 * against that set. For each matching object reference, it collects the references held by the
 * referenced list object, retypes each of those objects, and sets the property to an
 * ObjectReferenceListValue of their ids.
 */
namespace Jaldanex.Guide.Studio.Migration.From674
{
	using System.Collections.Generic;
	using System.Collections.Immutable;
	using System.ComponentModel.Composition;
	using System.Linq;
	using ObjectDatabase.Reference;
	using ObjectDatabase.Value;
	using Persistence;
	using Jaldanex.Guide.Utilities;

	[Export(typeof(IMigrationStep))]
	public class ConvertObjectListsStep : IOrderedMigrationStep
	{
		private readonly ISet<string> _listTypes;

		public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion674;

		public int Order => MigrationStepOrder.CONVERT_OBJECT_LISTS;

		/// <summary>
		/// Creates new migration step
		/// </summary>
		public ConvertObjectListsStep()
		{
			var listTypes = new[]
			{
				"profiles",
				"templates",
				"namespaces",
				"fontlist",
				"imagelist",
				"meshlist",
				"ibllist",
				"view_transition_animation_configurations",
				"popup_on_animations",
				"popup_off_animations",
				"entry_animations",
				"exit_animations",
				"change_animations",
				"statemachines",
				"scene_configurations",
				"children_list",
				"feature_list",
			};

			var stateTypes = new[]
			{
				"states",
				"transitions",
				"choice_transitions",
				"internal_transitions"
			};

			var variantTypes = new[]
			{
				"bool",
				"int",
				"float",
				"string",
				"color",
				"image",
				"font",
				"mesh",
				"ibl",
				"boollist",
				"intlist",
				"floatlist",
				"stringlist",
				"colorlist",
				"imagelist",
				"fontlist",
				"meshlist",
				"ibllist"
			};

			// The prefixed names expand the base arrays, so 61 names result: 17 plain, 8 state and
			// 36 variant names. For example, logic_ plus states gives logic_states, and language_
			// plus bool gives language_boolitemlist.
			var listTypeIterator =
				listTypes
					.Concat(StateTypes("haptic_", stateTypes))
					.Concat(StateTypes("logic_", stateTypes))
					.Concat(VariantTypes("language_", variantTypes))
					.Concat(VariantTypes("skin_", variantTypes));

			_listTypes = new HashSet<string>(listTypeIterator);
		}

		private static IEnumerable<string> StateTypes(string prefix, IEnumerable<string> stateTypes)
		{
			return stateTypes.Select(t => prefix + t);
		}

		private static IEnumerable<string> VariantTypes(string prefix, IEnumerable<string> variantTypes)
		{
			return variantTypes.Select(t => GetVariantValueItemListTypeName(prefix, t));
		}

		private static string GetVariantValueItemListTypeName(string prefix, string typeName)
		{
			return prefix + typeName + "itemlist";
		}

		public void Migrate(IMigrationObject migrationObj)
		{
			var properties = migrationObj.GetProperties();
			var objectLists = properties.Where(IsObjectList);

			foreach (var property in objectLists)
			{
				ConvertToListValue(property);
			}
		}

		private bool IsObjectList(IMigrationProperty property)
		{
			return _listTypes.Contains(property.ValueTypeName);
		}

		private static void ConvertToListValue(IMigrationProperty property)
		{
			// A property whose value type matches but that is not an object reference is left as
			// it is.
			if (!property.IsObjectReference())
			{
				return;
			}

			var listObj = property.GetReferencedObject();

			var references = ImmutableList.CreateBuilder<ObjectReference>();
			// Only the list object's properties that are object references contribute entries; its
			// other properties are ignored.
			var refProperties = listObj.GetProperties().Where(p => p.IsObjectReference());
			foreach (var refProperty in refProperties)
			{
				var referencedObject = refProperty.GetReferencedObject();
				// Each referenced object takes the value type declared on the list entry that
				// points to it, and then its id is recorded. The ids therefore come out in the
				// order the list object's properties are enumerated.
				referencedObject.ChangeType(refProperty.ValueType);
				references.Add(referencedObject.Id);
			}

			// The new list keeps the property's existing value type, so a property typed profiles
			// now holds the ids directly.
			var listValue = new ObjectReferenceListValue(references.ToImmutable(), property.ValueType);
			property.SetValue(listValue);
		}
	}
}
