/*
 * Collects the type-name strings that migration steps compare against when handling scene graph
 * widgets, models, containers, templates, 3D model values and datapool entries.
 */
namespace Jaldanex.Guide.Studio.Migration.From631
{
    public class TypeNames631
    {
        public const string SCENEGRAPH_WIDGET_NAME = "Scene graph";

        public const string SCENE_GRAPH_WIDGET = "GtfSceneGraph";

        public const string GTF_MODEL = "GtfModel";

        /// <summary>
        /// The "_template" suffix is what MigrationProperty.RemovePropertyFromTemplateInterface
        /// checks, so this name and GTF_CONTAINER_TEMPLATE match it, while the "_template_instance"
        /// names do not.
        /// </summary>
        public const string GTF_MODEL_TEMPLATE = "GtfModel_template";

        public const string GTF_CONTAINER = "GtfContainer";

        public const string GTF_MODEL_TEMPLATE_INSTANCE = "GtfModel_template_instance";

        public const string GTF_CONTAINER_TEMPLATE_INSTANCE = "GtfContainer_template_instance";

        public const string GTF_CONTAINER_TEMPLATE = "GtfContainer_template";

        public const string FEATURES = "features";

        public const string FEATURE_LIST = "feature_list";

        public const string CHILDREN = "children";

        public const string CHILDREN_LIST = "children_list";

        public const string BOOL = "bool";

        public const string STRING = "string";

        public const string INT = "int";

        // 3D Model

        public const string MODEL3D_RESOURCE = "model3d_resource";

        /// <summary>
        /// Reference types are named by wrapping the target type name, "propref(...)" for property
        /// references and "objectref(...)" for object references.
        /// </summary>
        public const string MODEL3D_RESOURCE_PROPREF = "propref(model3d_resource)";

        public const string MODEL3D_REFERENCE = "objectref(model3d)";

        public const string MODEL3D_ELEMENT_REFERENCE = "model3d_element_reference";

        public const string MODEL3D_PROPREF = "propref(model3d)";

        public const string MODEL3D_SCRIPTEDVALUE = "model3d_scriptedValue";

        /// <summary>
        /// Lists all twelve 3D model type names. Some are consts declared further down; as
        /// compile-time constants they are already set, so no entry is null.
        /// </summary>
        public static readonly string[] Model3DTypes = new[] { MODEL3D_RESOURCE,
                                                               MODEL3D_RESOURCE_PROPREF,
                                                               MODEL3D_REFERENCE,
                                                               MODEL3D_ELEMENT_REFERENCE,
                                                               MODEL3D_PROPREF,
                                                               MODEL3D_SCRIPTEDVALUE,
                                                               MODEL3DLIST,
                                                               MODEL3DLIST_REFERENCE,
                                                               MODEL3DLIST_PROPREF,
                                                               MODEL3D_SCRIPTEDLISTVALUE,
                                                               DATAPOOL_3DMODEL,
                                                               DATAPOOL_3DMODEL_LIST };

        public const string MODEL3DLIST = "model3dlist";

        public const string MODEL3DLIST_REFERENCE = "objectref(model3dlist)";

        public const string MODEL3DLIST_PROPREF = "propref(model3dlist)";

        public const string MODEL3D_SCRIPTEDLISTVALUE = "model3d_scriptedListValue";

        // Datapool

        public const string DATAPOOL_ITEMS = "dp_items";

        /// <summary>
        /// Datapool value types wrap the stored type as "dp(...)".
        /// </summary>
        public const string DATAPOOL_3DMODEL = "dp(model3d)";

        public const string DATAPOOL_3DMODEL_LIST = "dp(model3dlist)";

        public const string TRIGGER_LIST = "trigger_list";

        public const string PROPERTIES = "properties";

        // Template
        public const string VIEW_TEMPLATE_TYPE = "GtfView_template";

        /// <summary>
        /// Builds the same wrapper used above, for example "model3d" gives "objectref(model3d)",
        /// equal to MODEL3D_REFERENCE.
        /// </summary>
        public static string ObjectReference(string type)
        {
            return string.Format("objectref({0})", type);
        }
    }
}
