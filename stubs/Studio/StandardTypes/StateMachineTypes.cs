// Stand-in for the Studio editor (host program, not in this repository): the Studio's standard types of
// state machines and templates, what a type tells about its elements, and base types.
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.StandardTypes
{
    public static partial class TypeExtensions
    {
        public const string STATE_MACHINE = "statemachine";
        public const string DYNAMIC_STATE_MACHINE = "dynamic_statemachine";

        /// <summary>The widget type of which templates are made (a group of widgets).</summary>
        public const string TEMPLATE_GROUP = "group";

        public static bool IsMainStateMachine(this IType type)
        {
            return type?.Name == STATE_MACHINE;
        }

        public static bool IsDynamicStateMachine(this IType type)
        {
            return type?.Name == DYNAMIC_STATE_MACHINE;
        }

        /// <summary>The type a derived type is made from; the stand-in's types derive from none.</summary>
        public static IType FindResolvedBaseType(this IType type) => type;

        public static IType FindWidgetPropertyBaseType(this IType type) => type;

        public static IType FindDatapoolBaseType(this IType type) => type;
    }
}

namespace Jaldanex.Guide.Studio.Model.StandardTypes
{
    using Jaldanex.Guide.Studio.StandardTypes;

    public static class StateMachineExtensions
    {
        public static bool IsMain(this IStateMachine stateMachine, IProjectContext projectContext)
        {
            return stateMachine.ResolveType(projectContext).IsMainStateMachine();
        }

        public static bool IsDynamic(this IStateMachine stateMachine, IProjectContext projectContext)
        {
            return stateMachine.ResolveType(projectContext).IsDynamicStateMachine();
        }
    }
}
