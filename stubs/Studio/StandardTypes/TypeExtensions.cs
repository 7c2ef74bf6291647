// Stand-in for the Studio editor (host program, not in this repository): the kinds of the standard types
// (events, datapool item types, event parameter types) and the types the Studio offers for each.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.StandardTypes
{
    public static partial class TypeExtensions
    {
        private static readonly string[] ModelTypes = { "project", "language", "widget", "view", Namespace.TYPE, Event.TYPE, "eventgroup",
            STATE_MACHINE, DYNAMIC_STATE_MACHINE, TEMPLATE_GROUP };

        public static bool IsEventType(this IType type)
        {
            return type?.Name == Event.TYPE;
        }

        /// <summary>Whether a datapool item may have the type: every type that is not one of the model's own, a language value type, a widget or a feature type.</summary>
        public static bool IsDpItemType(this IType type)
        {
            return type != null && !(type is TargetTypes.IWidgetType) && !(type is Model.Elements.Widget.IWidgetFeature) && !ModelTypes.Contains(type.Name)
                && !type.Name.StartsWith(Model.ProjectFile.LANGUAGE_PREFIX);
        }

        /// <summary>The type whose values can have variants (languages, skins), or null.</summary>
        public static IType FindVariantableBaseType(this IType type)
        {
            return type.IsDpItemType() ? type : null;
        }

        public static IEnumerable<IType> GetDatapoolTypes(this ITypeManager typeManager)
        {
            return ((typeManager as TypeManager)?.Types ?? Enumerable.Empty<IType>()).Where(IsDpItemType).OrderBy(t => t.Name);
        }

        /// <summary>The types an event parameter may have: the datapool types that are not lists.</summary>
        public static IEnumerable<IType> GetEventParametersPropertyTypes(this ITypeManager typeManager)
        {
            return typeManager.GetDatapoolTypes().Where(t => !(t is IListType));
        }
    }
}
