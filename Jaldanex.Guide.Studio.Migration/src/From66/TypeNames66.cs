/*
 * Holds the version-66 type names that migration steps compare objects against and use to build
 * replacement values, plus a helper that unwraps reference type names. Object type names such as
 * GtfSpotLight or GtfParallelAnimation decide which objects a step touches. The names float,
 * floatlist and string are used to build the LoadingType of a rewritten value.
 */
using System.Text.RegularExpressions;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.Migration.From66
{
    public class TypeNames66
    {
        public const string OBJECT = "object";
        public const string VIEW_TEMPLATE = "GtfView_template";
        public const string MODULE = "module";
        public const string POSTFIX_TEMPLATE_INSTANCE = "_template_instance";
        /// <summary>
        /// Same string as TypeMemberNames66.VTA_CONFIGURATIONS; here it serves as the type of the
        /// child inserted into a module.
        /// </summary>
        public const string VTA_CONFIGURATIONS = "view_transition_animation_configurations";
        public const string FEATURE_LIST = "feature_list";
        public const string CHILDREN_LIST = "children_list";

        public const string SCENE_GRAPH = "GtfSceneGraph";
        public const string GTF_SCENE_GRAPH_NODE = "GtfSceneGraphNode";
        public const string PARALLEL_ANIMATION = "GtfParallelAnimation";
        public const string CONST_CURVE_FLOAT = "GtfConstCurveFloat";
        public const string LINEAR_INTERPOLATION_FLOAT = "GtfLinearInterpolationFloat";
        public const string LINEAR_KEY_VALUE_INTERPOLATION_FLOAT = "GtfLinearKeyValueInterpolationFloat";
        public const string SLOW_START_FLOAT = "GtfSlowStartFloat";
        public const string FAST_START_FLOAT = "GtfFastStartFloat";
        public const string QUADRATIC_CURVE_FLOAT = "GtfQuadraticCurveFloat";
        public const string LINEAR_CURVE_FLOAT = "GtfLinearCurveFloat";
        public const string SINUS_CURVE_FLOAT = "GtfSinusCurveFloat";
        public const string SCRIPT_CURVE_FLOAT = "GtfScriptCurveFloat";
        public const string SPOT_LIGHT = "GtfSpotLight";
        public const string MATERIAL_WIDGET = "GtfMaterialWidget";
        public const string PBR_PHONG_MATERIAL_WIDGET = "GtfPBRPhongMaterialWidget";
        public const string GTF_IMAGE = "GtfImage";
        
        public const string BOOL = "bool";
        public const string STRING = "string";
        public const string FLOAT = "float";
        public const string FLOAT_LIST = "floatlist";
        public const string COLOR = "color";
        public const string TYPE_NAME_COMPOUND_STATE = "compound_state";
        public const string TYPE_NAME_STATE_MACHINE = "statemachine";
        public const string TYPE_NAME_DIALOG_STATE = "dialog_state";
        public const string CONFIGURATION_PROFILE = "configuration_profile";


        /// <summary>
        /// Returns the type name a reference type points to, or the type's own name otherwise.
        /// Example: objectref(GtfSpotLight) gives GtfSpotLight and propref(float) gives float. A
        /// non-reference type, or a reference name not in that form, comes back unchanged.
        /// </summary>
        public static string GetReferencedTypeName(IValueType type)
        {
            if (!type.IsReference)
            {
                return type.Name;
            }

            // The greedy group and the end anchor take everything up to the last closing
            // parenthesis, so objectref(a(b)) yields a(b).
            var referencedTypeNameMatch = Regex.Match(type.Name, @"^(propref|objectref)\((.*)\)$");
            if (!referencedTypeNameMatch.Success)
            {
                return type.Name;
            }
            return referencedTypeNameMatch.Groups[2].Value;
        }
    }
}
