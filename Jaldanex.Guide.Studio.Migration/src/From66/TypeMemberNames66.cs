/*
 * Holds the member names that version-66 migration steps look up on objects, together with arrays
 * that group the scene graph transformation names. Transformations drives the reset of a scene
 * graph node's own transformation after its pivots are made explicit. LayoutFeatures lists the
 * type names removed from scene graph feature lists. The cone angle, animation member, shininess
 * and target names are matched against property names by the spot light, shininess and animation
 * steps.
 */
namespace Jaldanex.Guide.Studio.Migration.From66
{
    public class TypeMemberNames66
    {
        // General type members
        public const string NAME = "name";
        public const string TEMPLATE = "template";
        public const string STRUCTURE = "structure";

        public const string ENTRY_ANIMATION = "entry_animation";
        public const string EXIT_ANIMATION = "exit_animation";
        /// <summary>
        /// Shares its string with TypeNames66.VTA_CONFIGURATIONS; ReplaceOldVtaMigrationStep uses
        /// it as the member name of the child inserted into a module.
        /// </summary>
        public const string VTA_CONFIGURATIONS = "view_transition_animation_configurations";

        public const string ITEMS = "items";
        public const string VISIBLE = "visible";
        public const string FEATURES = "features";
        /// <summary>
        /// Both cone angle names are converted from radians to degrees, both on spot lights
        /// directly and in animations whose target references either one.
        /// </summary>
        public const string CONE_ANGLE_INNER = "coneAngleInner";
        public const string CONE_ANGLE_OUTER = "coneAngleOuter";

        // Animation type members
        public const string VALUE = "value";
        public const string VALUES = "values";
        public const string START = "start";
        public const string END = "end";
        public const string VELOCITY = "velocity";
        public const string CONSTANT = "constant";
        public const string ACCELERATION = "acceleration";
        public const string AMPLITUDE = "amplitude";

        public const string CHILDREN = "children";
        public const string CURVE = "curve";
        /// <summary>
        /// Read from the curve child of a script curve; its text receives the degree-conversion
        /// warning.
        /// </summary>
        public const string SCRIPT = "script";

        // Data type type members
        public const string TYPE_MEMBER_NAME_BACKGROUND_COLOR = "background_color";
        public const string ADDITIONAL_DATA = "additional_data";
        /// <summary>
        /// Converted by the shininess step into a relative logarithmic value.
        /// </summary>
        public const string SHININESS = "shininess";

        // Scene graph settings
        public const string ROTATION_X = "rotationX";
        public const string ROTATION_Y = "rotationY";
        public const string ROTATION_Z = "rotationZ";

        public const string ROTATION_OFFSET_X = "rotationOffsetX";
        public const string ROTATION_OFFSET_Y = "rotationOffsetY";
        public const string ROTATION_OFFSET_Z = "rotationOffsetZ";

        public const string ROTATION_PIVOT_X = "rotationPivotX";
        public const string ROTATION_PIVOT_Y = "rotationPivotY";
        public const string ROTATION_PIVOT_Z = "rotationPivotZ";

        public const string ROTATION_PRE_X = "rotationPreX";
        public const string ROTATION_PRE_Y = "rotationPreY";
        public const string ROTATION_PRE_Z = "rotationPreZ";

        public const string ROTATION_POST_X = "rotationPostX";
        public const string ROTATION_POST_Y = "rotationPostY";
        public const string ROTATION_POST_Z = "rotationPostZ";

        /// <summary>
        /// Eighteen names: the X, Y and Z components of rotation offset, pivot, pre and post, plus
        /// those of scaling offset and pivot. The scaling names are declared further down, which
        /// works because they are constants.
        /// </summary>
        public static readonly string[] HiddenTransformations = new string[]
        {
            ROTATION_OFFSET_X , ROTATION_OFFSET_Y , ROTATION_OFFSET_Z ,
            ROTATION_PIVOT_X , ROTATION_PIVOT_Y , ROTATION_PIVOT_Z ,
            ROTATION_PRE_X , ROTATION_PRE_Y , ROTATION_PRE_Z ,
            ROTATION_POST_X , ROTATION_POST_Y , ROTATION_POST_Z ,
            SCALING_OFFSET_X, SCALING_OFFSET_Y , SCALING_OFFSET_Z ,
            SCALING_PIVOT_X , SCALING_PIVOT_Y, SCALING_PIVOT_Z
        };

        /// <summary>
        /// Each of these arrays lists one component group in X, Y, Z order.
        /// </summary>
        public static readonly string[] RotationPre = new string[] { ROTATION_PRE_X , ROTATION_PRE_Y , ROTATION_PRE_Z };
        public static readonly string[] RotationPost = new string[] { ROTATION_POST_X , ROTATION_POST_Y , ROTATION_POST_Z };
        public static readonly string[] RotationOffset = new string[] { ROTATION_OFFSET_X , ROTATION_OFFSET_Y , ROTATION_OFFSET_Z };
        public static readonly string[] RotationPivot = new string[] { ROTATION_PIVOT_X , ROTATION_PIVOT_Y , ROTATION_PIVOT_Z };
        public static readonly string[] ScalingOffset = new string[] { SCALING_OFFSET_X , SCALING_OFFSET_Y , SCALING_OFFSET_Z };
        public static readonly string[] ScalingPivot = new string[] { SCALING_PIVOT_X , SCALING_PIVOT_Y , SCALING_PIVOT_Z };

        public const string SCALING_X = "scalingX";
        public const string SCALING_Y = "scalingY";
        public const string SCALING_Z = "scalingZ";

        public const string SCALING_OFFSET_X = "scalingOffsetX";
        public const string SCALING_OFFSET_Y = "scalingOffsetY";
        public const string SCALING_OFFSET_Z = "scalingOffsetZ";

        public const string SCALING_PIVOT_X = "scalingPivotX";
        public const string SCALING_PIVOT_Y = "scalingPivotY";
        public const string SCALING_PIVOT_Z = "scalingPivotZ";
        

        public const string TRANSLATION_X = "translationX";
        public const string TRANSLATION_Y = "translationY";
        public const string TRANSLATION_Z = "translationZ";

        public static readonly string[] Translation = new string[] { TRANSLATION_X , TRANSLATION_Y , TRANSLATION_Z };
        public static readonly string[] Rotation = new string[] { ROTATION_X , ROTATION_Y , ROTATION_Z };
        public static readonly string[] Scaling = new string[] { SCALING_X , SCALING_Y , SCALING_Z };

        /// <summary>
        /// The nine plain transformation components. The pivot conversion resets each one found on
        /// a node, setting scaling to 1 and the rest to 0.
        /// </summary>
        public static readonly string[] Transformations = new string[]
        {
            ROTATION_X, ROTATION_Y, ROTATION_Z,
            SCALING_X, SCALING_Y, SCALING_Z,
            TRANSLATION_X, TRANSLATION_Y, TRANSLATION_Z
        };

        // Constant Annotations
        public const string LAYOUT_POLICY_ABSOLUTE = "LayoutPolicyAbsolute";
        public const string LAYOUT_POLICY_BOX = "LayoutPolicyBox";
        public const string LAYOUT_POLICY_FLOW = "LayoutPolicyFlow";
        public const string LAYOUT_POLICY_GRID = "LayoutPolicyGrid";
        public const string LAYOUT_POLICY_LIST = "LayoutPolicyList";
        public const string LAYOUT_MARGINS = "LayoutMargins";
        public const string SCALE_MODE = "ScaleMode";

        /// <summary>
        /// The animation member whose referenced property decides whether an animation targets a
        /// cone angle.
        /// </summary>
        public const string TARGET = "target";

        /// <summary>
        /// Seven type names; RemoveLayoutFeatureFromSceneGraphMigrationStep removes properties of
        /// each of these types from every feature list of a scene graph.
        /// </summary>
        public static readonly string[] LayoutFeatures = new string[]
        {
            LAYOUT_POLICY_ABSOLUTE, LAYOUT_POLICY_BOX, LAYOUT_POLICY_FLOW, LAYOUT_POLICY_GRID, LAYOUT_POLICY_LIST, LAYOUT_MARGINS, SCALE_MODE
        };
    }
}
