/*
 * Rewrites a 3D scene node whose pivot transformation vectors are not all zero into a chain of
 * explicit scene graph nodes, each nested under the one before, starting under the migrated node.
 * Migrate reads the node's float properties, returns false with null outputs when all six pivot
 * vectors are zero, and otherwise appends translation, rotation and scaling nodes in a fixed order
 * through AddSceneGraphNode. TransformData holds plain floats for vectors read or computed here;
 * its implicit conversion to TransformValueData wraps them as float values, so they can be stored
 * next to values taken from the node itself.
 */
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using System.Collections.Generic;
using System.Linq;
using PersistenceLoadDynamic = Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From66.Convert3DPivotTransformations
{
    public static class ConvertToExplicitNodes
    {
        /// <summary>
        /// Plain float vector; a component never set stays 0.
        /// </summary>
        private class TransformData
        {
            public float X; 
            public float Y; 
            public float Z;
        }

        /// <summary>
        /// Vector of stored values as AddSceneGraphNode writes them, either taken from the node or
        /// converted from a TransformData.
        /// </summary>
        private class TransformValueData
        {
            public IValue X;
            public IValue Y;
            public IValue Z;

            public static implicit operator TransformValueData(TransformData transformData)
            {
                // Each component becomes a new FloatValue of a "float" loading type, so a computed
                // vector such as (0, 0, -30) can be passed wherever stored values are expected.
                LoadingType floatType = new LoadingType(new PersistenceLoadDynamic.DefaultTypeLoader("float"), false);
                return new TransformValueData
                {
                    X = new FloatValue(transformData.X, floatType),
                    Y = new FloatValue(transformData.Y, floatType),
                    Z = new FloatValue(transformData.Z, floatType)
                };
            }
        }
        /// <summary>
        /// Returns true once the chain is built; on false all four outputs are null and nothing is
        /// added. The three named outputs are the local translation, rotation and scaling nodes,
        /// and lastAddedChild is the deepest node of the chain.
        /// </summary>
        public static bool Migrate(IMigrationObject migrationObj, out IMigrationObject translationNode, out IMigrationObject rotationNode, out IMigrationObject scalingNode, out IMigrationObject lastAddedChild)
        {
            // Holds only properties whose value type is float; ToDictionary throws
            // ArgumentException if two properties share a name.
            var floatVectorProperties = migrationObj.GetProperties().Where(p => p.ValueTypeNameEquals("float")).ToDictionary(p => p.Name, p => p.Value<FloatValue>().Data);

            // Only migrate node if there are pivot transformations in it
            var nodeProperties = migrationObj.GetProperties().ToDictionary(p => p.Name, p => p.Value<IValue>());

            // A pivot vector counts as present when any of its three components is nonzero, a
            // missing component reading as 0; for example a rotation pivot of (0, 5, 0) is
            // present, while (0, 0, 0) or no properties at all is not.
            bool hasPreRotation = ConvertToArray(floatVectorProperties, TypeMemberNames66.RotationPre, out TransformData preRotation);
            bool hasRotationOffset = ConvertToArray(floatVectorProperties, TypeMemberNames66.RotationOffset, out TransformData rotationOffset);
            bool hasRotationPivot = ConvertToArray(floatVectorProperties, TypeMemberNames66.RotationPivot, out TransformData rotationPivot);
            bool hasPostRotation = ConvertToArray(floatVectorProperties, TypeMemberNames66.RotationPost, out TransformData postRotation);
            bool hasScalingOffset = ConvertToArray(floatVectorProperties, TypeMemberNames66.ScalingOffset, out TransformData scalingOffset);
            bool hasScalingPivot = ConvertToArray(floatVectorProperties, TypeMemberNames66.ScalingPivot, out TransformData scalingPivot);
            // All six vectors absent means the node has no pivot transformation to convert.
            if (!hasPreRotation && !hasRotationOffset && !hasRotationPivot && !hasPostRotation && !hasScalingOffset && !hasScalingPivot)
            {
                translationNode = null;
                rotationNode = null;
                scalingNode = null;
                lastAddedChild = null;
                return false;
            }

            // The local vectors are read whether zero or not, because the chain always holds their
            // three nodes; a missing component becomes 0, or 1 for scaling, so a node with only a
            // scaling X of 2 gets (2, 1, 1).
            ConvertToArray(nodeProperties, TypeMemberNames66.Rotation, out TransformValueData lclRotation);
            ConvertToArray(nodeProperties, TypeMemberNames66.Scaling, out TransformValueData lclScaling, 1);
            ConvertToArray(nodeProperties, TypeMemberNames66.Translation, out TransformValueData lclTranslation);
            
            // Without a name property the prefix is empty and the new nodes are named only by
            // their suffixes, such as "_LclTranslation".
            var migrationProp = migrationObj.GetProperties().FirstOrDefault(p => p.Name.Equals("name"));
            var name = migrationProp != null
                ? migrationProp.Value<StringValue>().Data
                : string.Empty;

            // Every Add call below appends under lastAddedChild and its result becomes the new
            // lastAddedChild, so the order of the calls is the order of nesting, outermost first.
            lastAddedChild = migrationObj;

            // For a node named "Arm" this node is named "Arm_LclTranslation".
            translationNode = AddSceneGraphTranslationNode(lastAddedChild, lclTranslation, name + "_LclTranslation");
            lastAddedChild = translationNode;
            // Rotation offset, rotation pivot and pre-rotation nodes are added only for vectors
            // found present above, always in this order.
            if (hasRotationOffset)
            {
                lastAddedChild = AddSceneGraphTranslationNode(lastAddedChild, rotationOffset, name + "_RotationOffset");
            }
            if (hasRotationPivot)
            {
                lastAddedChild = AddSceneGraphTranslationNode(lastAddedChild, rotationPivot, name + "_RotationPivot");
            }
            if (hasPreRotation)
            {
                lastAddedChild = AddSceneGraphRotationNode(lastAddedChild, preRotation, name + "_PreRotation");
            }
            rotationNode = AddSceneGraphRotationNode(lastAddedChild, lclRotation, name + "_LclRotation");
            lastAddedChild = rotationNode;
            if (hasPostRotation)
            {
                // The post-rotation is undone with one node per nonzero axis, each angle negated,
                // in the axis order Z, Y, X; a post-rotation of (10, 0, 30) gives a Z node of -30
                // and then an X node of -10, and no Y node.
                if (postRotation.Z != 0)
                {
                    var zRot = new TransformData
                    {
                        X = 0,
                        Y = 0,
                        Z = -postRotation.Z
                    };
                    lastAddedChild = AddSceneGraphRotationNode(lastAddedChild, zRot, name + "_PostRotationZInv");
                }
                if (postRotation.Y != 0)
                {
                    var yRot = new TransformData
                    {
                        X = 0,
                        Y = -postRotation.Y,
                        Z = 0
                    };
                    lastAddedChild = AddSceneGraphRotationNode(lastAddedChild, yRot, name + "_PostRotationYInv");
                }
                if (postRotation.X != 0)
                {
                    var xRot = new TransformData
                    {
                        X = -postRotation.X,
                        Y = 0,
                        Z = 0
                    };
                    lastAddedChild = AddSceneGraphRotationNode(lastAddedChild, xRot, name + "_PostRotationXInv");
                }
                
            }
            // Translating by the pivot, rotating, then translating by the negated pivot turns the
            // rotation about the pivot point; a pivot of (0, 5, 0) is undone by (0, -5, 0).
            if (hasRotationPivot)
            {

                var rotPivInv = InvertTranslationVector(rotationPivot);

                lastAddedChild = AddSceneGraphTranslationNode(lastAddedChild, rotPivInv, name + "_RotationPivotInv");
            }
            if (hasScalingOffset)
            {
                lastAddedChild = AddSceneGraphTranslationNode(lastAddedChild, scalingOffset, name + "_ScalingOffset");
            }
            if (hasScalingPivot)
            {
                lastAddedChild = AddSceneGraphTranslationNode(lastAddedChild, scalingPivot, name + "_ScalingPivot");
            }

            // The scaling node comes after the scaling offset and pivot, and the negated scaling
            // pivot follows it, so scaling happens about the scaling pivot the same way.
            scalingNode = AddSceneGraphScalingNode(lastAddedChild, lclScaling, name + "_LclScaling");
            lastAddedChild = scalingNode;
            if (hasScalingPivot)
            {
                var scaPivInv = InvertTranslationVector(scalingPivot);
                
                lastAddedChild = AddSceneGraphTranslationNode(lastAddedChild, scaPivInv, name + "_ScalingPivotInv");
            }
            return true;
        }

        /// <summary>
        /// Negates each component, giving the translation that undoes the given one.
        /// </summary>
        private static TransformData InvertTranslationVector(TransformData vector)
        {
            return new TransformData()
            {
                X = -vector.X,
                Y = -vector.Y,
                Z = -vector.Z
            };
        }

        /// <summary>
        /// The zero vector serves as both the translation and the rotation of this node, so only
        /// the scaling takes effect.
        /// </summary>
        private static IMigrationObject AddSceneGraphScalingNode(IMigrationObject lastAddedChild, TransformValueData scaling, string name)
        {
            var defaultValue = new TransformData
            {
                X = 0, Y = 0, Z = 0
            };
            return AddSceneGraphNode(lastAddedChild, defaultValue, defaultValue, scaling, name);
        }

        /// <summary>
        /// Zero rotation and unit scaling leave only the translation in effect.
        /// </summary>
        private static IMigrationObject AddSceneGraphTranslationNode(IMigrationObject lastAddedChild, TransformValueData translation, string name)
        {
            var defaultTranslation = new TransformData
            {
                X = 0, Y = 0, Z = 0
            };
            var defaultScaling = new TransformData
            {
                X = 1, Y = 1, Z = 1
            };
            return AddSceneGraphNode(lastAddedChild, translation, defaultTranslation, defaultScaling, name);
        }

        /// <summary>
        /// Zero translation and unit scaling leave only the rotation in effect.
        /// </summary>
        private static IMigrationObject AddSceneGraphRotationNode(IMigrationObject lastAddedChild, TransformValueData rotation, string name)
        {
            var defaultRotation = new TransformData
            {
                X = 0, Y = 0, Z = 0
            };
            var defaultScaling = new TransformData
            {
                X = 1, Y = 1, Z = 1
            };
            return AddSceneGraphNode(lastAddedChild, defaultRotation, rotation, defaultScaling, name);
        }

        /// <summary>
        /// Appends a new scene graph node under the first children_list child of the parent and
        /// returns it; when the parent has no such child nothing is added and null is returned.
        /// </summary>
        private static IMigrationObject AddSceneGraphNode(IMigrationObject parentObj, TransformValueData translation, TransformValueData rotation, TransformValueData scaling, string name)
        {
            IMigrationObject nodeParent = parentObj.GetChildrenByType("children_list").FirstOrDefault();
            if (nodeParent == null)
            {
                return null;
            }
            var sceneNode = nodeParent.AddChild("children_list", "GtfSceneGraphNode");
            sceneNode.AddChild("features", "feature_list");
            sceneNode.AddChild("children", "children_list");

            // Besides the nine transform components, every node gets its name and is visible.
            var boolType = new LoadingType(new PersistenceLoadDynamic.DefaultTypeLoader("bool"), false);
            var stringType = new LoadingType(new PersistenceLoadDynamic.DefaultTypeLoader("string"), false);
            sceneNode.AddProperty("name", new StringValue(name, stringType));
            sceneNode.AddProperty("visible", new BoolValue(true, boolType));
            sceneNode.AddProperty("rotationX", rotation.X);
            sceneNode.AddProperty("rotationY", rotation.Y);
            sceneNode.AddProperty("rotationZ", rotation.Z);
            sceneNode.AddProperty("scalingX", scaling.X);
            sceneNode.AddProperty("scalingY", scaling.Y);
            sceneNode.AddProperty("scalingZ", scaling.Z);
            sceneNode.AddProperty("translationX", translation.X);
            sceneNode.AddProperty("translationY", translation.Y);
            sceneNode.AddProperty("translationZ", translation.Z);
            return sceneNode;
        }

        /// <summary>
        /// Reads the components from the first three names, taken as X, Y, Z; fewer than three
        /// names throw IndexOutOfRangeException. Returns false only when all three are 0, so a
        /// vector of (0, 0, 0) is treated like a missing one.
        /// </summary>
        private static bool ConvertToArray(IDictionary<string, float> propertyValuePair, string[] propertyName, out TransformData values)
        {
            values = new TransformData();
            propertyValuePair.TryGetValue(propertyName[0], out values.X);
            propertyValuePair.TryGetValue(propertyName[1], out values.Y);
            propertyValuePair.TryGetValue(propertyName[2], out values.Z);
            if (values.X.Equals(0) && values.Y.Equals(0) && values.Z.Equals(0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always returns true. The default value fills all three components first, and each
        /// component the node holds replaces its default with the node's own value.
        /// </summary>
        private static bool ConvertToArray(IDictionary<string, IValue> propertyValuePair, string[] propertyName, out TransformValueData values, float defaultValue = 0)
        {
            values = new TransformData { X = defaultValue, Y = defaultValue, Z = defaultValue };
            if (propertyValuePair.TryGetValue(propertyName[0], out IValue x)) values.X = x;
            if (propertyValuePair.TryGetValue(propertyName[1], out IValue y)) values.Y = y;
            if (propertyValuePair.TryGetValue(propertyName[2], out IValue z)) values.Z = z;
            return true;
        }
    }
}
