/*
 * Repoints animation targets after a scene graph node's transformations are moved onto separate
 * translation, rotation and scaling nodes. The code climbs from the node to its nearest
 * GtfSceneGraph ancestor and scans each GtfParallelAnimation in that graph's first children_list.
 * For each animation in a parallel animation's first children_list whose target references a
 * property of the node, it rewrites the target to the same-named property on the matching new
 * node. Targets that name other properties are left as they are.
 */
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using System.Linq;

namespace Jaldanex.Guide.Studio.Migration.From66.Convert3DPivotTransformations
{
    public static class AdaptAnimationTargetReferences
    {
        public static void Migrate(IMigrationObject migrationObj, IMigrationObject translationNode, IMigrationObject rotationNode, IMigrationObject scalingNode)
        {
            var sceneGraphRoot = FindSceneGraphRoot(migrationObj);
            if (sceneGraphRoot == null)
            {
                return;
            }

            // If a children_list is missing at either level, the null-conditional and ?? operators
            // yield an empty sequence, so the loops do nothing.
            var parallelAnimations = sceneGraphRoot
                    .GetChildrenByType("children_list").FirstOrDefault()?
                    .GetChildrenByType("GtfParallelAnimation")
                ?? Enumerable.Empty<IMigrationObject>();
            foreach (var parallelAnimation in parallelAnimations)
            {
                var transformAnims = parallelAnimation.GetChildrenByType("children_list").FirstOrDefault()?.GetChildren()
                    ?? Enumerable.Empty<IMigrationObject>();
                foreach (var transformAnim in transformAnims)
                {
                    var targetProp = transformAnim.GetProperties().FirstOrDefault(p => p.Name.Equals("target"));
                    var targetObj = targetProp?.Value<PropertyReferenceValue>()?.Data;

                    // Comparing with != true also skips animations that have no target property,
                    // whose target value is not a property reference, or whose reference has no
                    // data.
                    if (targetObj?.ObjectId.Equals(migrationObj.Id) != true)
                    {
                        continue;
                    }
                    var targetProperty = migrationObj.GetPropertyById(targetObj.PropertyId);
                    // If the property id is not found on the node, the name is null and falls to
                    // default, so the target stays unchanged.
                    switch (targetProperty?.Name)
                    {
                        case "rotationX":
                        case "rotationY":
                        case "rotationZ":
                            UpdateRefernceValue(targetProp, rotationNode, targetProperty.Name);
                            break;
                        case "scalingX":
                        case "scalingY":
                        case "scalingZ":
                            UpdateRefernceValue(targetProp, scalingNode, targetProperty.Name);
                            break;
                        case "translationX":
                        case "translationY":
                        case "translationZ":
                            UpdateRefernceValue(targetProp, translationNode, targetProperty.Name);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        private static IMigrationObject FindSceneGraphRoot(IMigrationObject migrationObj)
        {
            var parentObj = migrationObj.GetParent();
            if (parentObj == null)
            {
                return null;
            }
            // Recursion stops at the first ancestor typed GtfSceneGraph, and returns null once a
            // parentless object is reached without finding one.
            if (parentObj.TypeName.Equals("GtfSceneGraph"))
            {
                return parentObj;
            }
            return FindSceneGraphRoot(parentObj);
        }

        private static void UpdateRefernceValue(IMigrationProperty target, IMigrationObject destNode, string name)
        {
            // The destination property is matched by name. For example, a target on rotationY is
            // pointed at rotationNode's rotationY property. If the new node has no property of
            // that name, the old reference stays.
            var rotationProp = destNode.GetProperties().FirstOrDefault(p => p.Name.Equals(name));
            if (rotationProp == null)
            {
                return;
            }
            var destRef = new PropertyReference(rotationProp.GetParentObject().Id, rotationProp.PropertyId, rotationProp.Name);
            // The target keeps its own value type, and only the referenced object id, property id
            // and name change.
            target.SetValue(new PropertyReferenceValue(destRef, target.ValueType));
        }
    }
}
