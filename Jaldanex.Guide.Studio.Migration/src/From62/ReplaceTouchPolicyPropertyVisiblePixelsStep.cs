/*
 * Works on StateTouched objects whose grandparent, two levels up through GetParent, is typed
 * GtfLabel or GtfModel. A missing parent or grandparent, another element type or a missing
 * touchBehavior ends the step. A direct value is rewritten in place. A property reference is
 * followed to the property it references, and that property is rewritten only when its parent
 * object's type name ends in _template.
 */
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From62
{
    /// <summary>
    /// Migration step for element state type "StateTouched" of labels and models.
    /// The touchBehavior is adapted so, that BehaviorTypeEnum.VisiblePixels is converted to BehaviorTypeEnum.EntirePrescaler
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class ReplaceTouchPolicyPropertyVisiblePixelsStep : IMigrationStep
    {
        private const string TYPENAME_LABEL = "GtfLabel";
        private const string TYPENAME_MODEL = "GtfModel";
        private const string TYPENAME_STATE_TOUCHED = "StateTouched";
        private const string TYPE_MEMBER_TOUCH_BEHAVIOR = "touchBehavior";
        private const string TEMPLATE_SUFFIX = "_template";

        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion62;

        public void Migrate(IMigrationObject migrationObj)
        {
            if (!migrationObj.TypeNameEquals(TYPENAME_STATE_TOUCHED))
            {
                return;
            }

            // The parent is the state container and the grandparent is the element that owns it.
            // Both must exist before the element type can be checked.
            var state = migrationObj.GetParent();
            if (state == null)
            {
                return;
            }

            var element = state.GetParent();
            if (element == null)
            {
                return;
            }

            if (!element.TypeNameEquals(TYPENAME_LABEL) && !element.TypeNameEquals(TYPENAME_MODEL))
            {
                return;
            }

            var touchBehaviorProperty = migrationObj.FindProperty(TYPE_MEMBER_TOUCH_BEHAVIOR);
            if (touchBehaviorProperty == null)
            {
                return;
            }

            // A referenced property whose parent is missing or not a template is left unchanged,
            // and so is this reference.
            if (touchBehaviorProperty.IsPropertyReference())
            {
                // property references of touchBehavior are migrated at the template property
                var templateProperty = touchBehaviorProperty.GetReferencedProperty();
                if (templateProperty != null)
                {
                    var templateObject = templateProperty.GetParentObject();
                    if (templateObject != null && templateObject.TypeName.EndsWith(TEMPLATE_SUFFIX))
                    {
                        ReplaceTouchBehaviorValue(templateProperty);
                    }
                }
            }
            else
            {
                ReplaceTouchBehaviorValue(touchBehaviorProperty);
            }
        }

        /// <summary>
        /// Non-int values are ignored. Only the VisiblePixels value is replaced, and every other
        /// behavior value stays as it is.
        /// </summary>
        private static void ReplaceTouchBehaviorValue(IMigrationProperty property)
        {
            var touchBehaviorValue = property.Value<IntValue>();
            if (touchBehaviorValue is null)
            {
                return;
            }
            if (touchBehaviorValue.Data == (int)BehaviorTypeEnum.VisiblePixels)
            {
                property.SetValue((int)BehaviorTypeEnum.EntirePrescaler);
            }
        }
    }
}
