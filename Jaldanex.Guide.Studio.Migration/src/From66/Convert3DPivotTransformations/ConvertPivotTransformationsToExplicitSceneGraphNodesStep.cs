/*
 * Turns the pivot and offset transformations of a version-66 scene graph node into explicit nodes,
 * then resets the node's own transformation values. Migrate first snapshots the node's children
 * list, then lets ConvertToExplicitNodes build the rotation-offset, scaling-offset and
 * scaling-pivot nodes. If that call returns a node to receive children, the snapshot children are
 * moved there inside an ExecuteSpecial transaction. AdaptAnimationTargetReferences then gets the
 * three new nodes, and every property named in TypeMemberNames66.Transformations is reset to
 * identity.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;

using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;

namespace Jaldanex.Guide.Studio.Migration.From66.Convert3DPivotTransformations
{
    [Export(typeof(IMigrationStep))]
    class ConvertPivotTransformationsToExplicitSceneGraphNodesStep : MigrationStepBase
    {
        public override ApplicationVersion SourceVersion { get { return DefinedMigrationVersions.SourceVersion66; } }

        public override void Migrate(IMigrationObject migrationObj)
        {
            if (migrationObj.TypeNameEquals(TypeNames66.GTF_SCENE_GRAPH_NODE))
            {
                var childrenProperties = migrationObj.GetChildrenByType(TypeNames66.CHILDREN_LIST).FirstOrDefault();
                // Nothing needs to be done as a scene graph node without an children list can't have values with pivot transformations.
                if (childrenProperties == null)
                {
                    return;
                }

                IMigrationObject rotationOffsetNode;
                IMigrationObject scalingOffsetNode;
                IMigrationObject scalingPivotNode;

                IMigrationObject addedChildToMoveProperties;
                // ToList fixes the children as they were before the conversion runs, so
                // MoveChildren later iterates this snapshot rather than a list that may have
                // changed since.
                var oldChildren = childrenProperties.GetProperties().ToList();
                var migrationSuccessful = ConvertToExplicitNodes.Migrate(migrationObj, out rotationOffsetNode, out scalingOffsetNode, out scalingPivotNode, out addedChildToMoveProperties);
                // If the conversion reports failure, the node keeps its children and
                // transformations and none of the later steps run.
                if (!migrationSuccessful)
                {
                    return;
                }

                if (addedChildToMoveProperties != null)
                {
                    migrationObj.ExecuteSpecial(transaction => MoveChildren(oldChildren, migrationObj, addedChildToMoveProperties, transaction));
                }

                // Runs after the children are moved and before the reset, and receives the three
                // nodes produced by the conversion.
                AdaptAnimationTargetReferences.Migrate(migrationObj, rotationOffsetNode, scalingOffsetNode, scalingPivotNode);

                foreach (var transformation in TypeMemberNames66.Transformations)
                {
                    var property = migrationObj.GetProperties().FirstOrDefault(p => p.Name.Equals(transformation));
                    if (property != null)
                    {
                        ResetTransformation(property);
                    }
                }
            }
        }

        /// <summary>
        /// Sets identity values. A name containing "scaling" becomes 1 and every other name becomes
        /// 0, so scalingX is 1 while rotationY and translationZ are 0. The match is case-sensitive.
        /// </summary>
        private static void ResetTransformation(IMigrationProperty prop)
        {
            var floatType = new LoadingType(new DefaultTypeLoader(TypeNames66.FLOAT));
            if (prop.Name.Contains("scaling"))
            {
                prop.SetValue(new FloatValue(1f, floatType));
            }
            else
            {
                prop.SetValue(new FloatValue(0f, floatType));
            }
        }

        private static void MoveChildren(IEnumerable<IMigrationProperty> children, IMigrationObject from, IMigrationObject to, ITransaction transaction)
        {
            // Both nodes need a children list; if either one lacks it, no child is moved.
            var transferToChildList = to.GetChildrenByType(TypeNames66.CHILDREN_LIST).FirstOrDefault();
            var transferFromChildList = from.GetChildrenByType(TypeNames66.CHILDREN_LIST).FirstOrDefault();

            if (transferToChildList == null || transferFromChildList == null)
            {
                return;
            }

            foreach (var child in children)
            {
                // Each child is re-added to the target list with its original property id, name
                // and object reference, then removed from the source list, both inside the same
                // transaction.
                transaction.AddProperty(transferToChildList.Id, child.PropertyId, child.Name, child.Value<ObjectReferenceValue>());
                transaction.RemovePropertyById(transferFromChildList.Id, child.PropertyId);
            }
        }
    }
}
