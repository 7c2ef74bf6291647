/*
 * Builds a fresh GtfSceneGraph inside the caller's transaction and links it in as the first entry
 * of the given object, which the replace-3D-model steps pass as a widget's children_list. The
 * scene graph gets its own empty feature list and children list objects, a display name,
 * visibility, and a 100 by 100 size at the origin. Every object creation and property write goes
 * through the one transaction, so the caller decides when they take effect.
 */
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From631.Replace3DModel
{
    /// <summary>
    /// Provides helper methods for migrations that have to add a new GtfSceneGraph to the database.
    /// </summary>
    public static class AddSceneGraph
    {
        /// <summary>
        /// Creates a new GtfSceneGraph widget and adds it as the first child of the given <paramref name="migrationObj"/>.
        /// </summary>
        public static void AddSceneGraphWithProperties(IMigrationObject migrationObj, ITransaction transaction)
        {
            // The same LoadingType instance is used to create the scene graph object and later to
            // type the reference value that points to it.
            LoadingType sceneGraphType =
                new LoadingType(new DefaultTypeLoader("GtfSceneGraph"), false);
            IObject sceneGraph = transaction.CreateObject(sceneGraphType);

            LoadingType intType = new LoadingType(new DefaultTypeLoader("int"), false);
            LoadingType featureListType =
                new LoadingType(new DefaultTypeLoader("feature_list"), false);
            // The feature list and children list are created as separate objects and attached by
            // reference. The new scene graph therefore starts with both lists present but empty.
            IObject featureListObj = transaction.CreateObject(featureListType);
            ObjectReferenceValue featureListReference =
                new ObjectReferenceValue(new ObjectReference(featureListObj.Id), featureListType);

            LoadingType childrenListType =
                new LoadingType(new DefaultTypeLoader("children_list"), false);
            IObject childrenListObj = transaction.CreateObject(childrenListType);
            ObjectReferenceValue childrenListReference =
                new ObjectReferenceValue(new ObjectReference(childrenListObj.Id), childrenListType);

            LoadingType boolType = new LoadingType(new DefaultTypeLoader("bool"), false);
            LoadingType stringType = new LoadingType(new DefaultTypeLoader("string"), false);
            transaction.AddProperty(sceneGraph.Id, "features", featureListReference);
            transaction.AddProperty(sceneGraph.Id, "children", childrenListReference);
            transaction.AddProperty(sceneGraph.Id, "name", new StringValue("Scene graph", stringType));
            transaction.AddProperty(sceneGraph.Id, "visible", new BoolValue(true, boolType));
            transaction.AddProperty(sceneGraph.Id, "width", new IntValue(100, intType));
            transaction.AddProperty(sceneGraph.Id, "height", new IntValue(100, intType));
            transaction.AddProperty(sceneGraph.Id, "x", new IntValue(0, intType));
            transaction.AddProperty(sceneGraph.Id, "y", new IntValue(0, intType));

            ObjectReferenceValue objectReferenceValue =
                new ObjectReferenceValue(new ObjectReference(sceneGraph.Id), sceneGraphType);
            // Inserting at index 0 shifts the existing entries down. The scene graph becomes the
            // first child, and any children already in the list follow it.
            migrationObj.InsertProperty(0, "GtfSceneGraph", objectReferenceValue);
        }
    }
}
