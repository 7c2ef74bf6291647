/*
 * Builds an in-memory model of widget trees, features, trigger lists and VTA animations from
 * migration objects, and turns two nodes of that model into a relative script path.
 * WidgetDataStore walks dialogs, templates and VTA configurations. It creates a
 * PropertyContainerData for each widget and feature, links each to its Parent and indexes them by
 * object id. It also records which container owns each trigger list, and the source and target of
 * each VTA keyed by its animation widget. WidgetPathBuilder goes from a source container up to the
 * nearest shared ancestor, then down to a target container, and ends with the target property's
 * name. The store must be filled before lookups or paths are requested.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using Jaldanex.Guide.Studio.Migration.Utils;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From674.ConvertScriptTrigger
{
    /// <summary>
    /// Holds three id-keyed indexes that the Store methods fill and the Get methods read; a later
    /// store for the same id overwrites the earlier entry.
    /// </summary>
    internal class WidgetDataStore
    {
        /// <summary>
        /// Every stored widget and feature, keyed by its object id.
        /// </summary>
        private readonly IDictionary<ObjectId, PropertyContainerData> _propertyContainers;
        /// <summary>
        /// Maps a trigger-list object id to the widget or feature container whose properties reach
        /// that trigger list.
        /// </summary>
        private readonly IDictionary<ObjectId, PropertyContainerData> _contextWidgets;
        /// <summary>
        /// VTA data keyed by the object id of its animation widget, which is the root of that
        /// animation's container tree.
        /// </summary>
        private readonly IDictionary<ObjectId, VtaData> _vtas;

        public WidgetDataStore()
        {
            _contextWidgets = new Dictionary<ObjectId, PropertyContainerData>();
            _propertyContainers = new Dictionary<ObjectId, PropertyContainerData>();
            _vtas = new Dictionary<ObjectId, VtaData>();
        }

        /// <summary>
        /// Null when the trigger list was never reached by StoreProperties.
        /// </summary>
        public PropertyContainerData GetContextWidget(IMigrationObject triggerList)
        {
            PropertyContainerData propertyContainerData;
            if (_contextWidgets.TryGetValue(triggerList.Id, out propertyContainerData))
            {
                return propertyContainerData;
            }
            return null;
        }

        public PropertyContainerData GetPropertyContainer(ObjectId id)
        {
            PropertyContainerData propertyContainerData;
            if (_propertyContainers.TryGetValue(id, out propertyContainerData))
            {
                return propertyContainerData;
            }
            return null;
        }

        public VtaData GetVta(PropertyContainerData contextWidget)
        {
            // The lookup goes through the root of the context widget's Parent chain, so any widget
            // nested in an animation tree resolves to the VTA stored under that animation's id.
            PropertyContainerData root = GetRootContainer(contextWidget);
            VtaData vtaData;
            if (root != null && _vtas.TryGetValue(root.Id, out vtaData))
            {
                return vtaData;
            }
            return null; //No Vta found, because the context widget is a widget defined in an animation.
        }

        private static PropertyContainerData GetRootContainer(PropertyContainerData contextWidget)
        {
            // Climbs Parent links to the topmost container; a null input returns null.
            for (; contextWidget?.Parent != null; contextWidget = contextWidget.Parent)
            {
            }
            return contextWidget;
        }

        public void StoreDialogWidget(IMigrationObject dialogStateObj)
        {
            // A missing "dialog" property, or a reference to nothing, stores nothing.
            IMigrationProperty dialog = dialogStateObj.FindProperty("dialog");
            IMigrationObject target = dialog?.GetReferencedObject();
            if (target == null)
            {
                return;
            }
            StoreWidget(target);
        }

        public void StoreTemplate(IMigrationObject templateObj)
        {
            // Templates are stored from their "structure" reference; without it nothing is stored.
            IMigrationProperty structure = templateObj.FindProperty("structure");
            IMigrationObject target = structure?.GetReferencedObject();
            if (target == null)
            {
                return;
            }
            StoreWidget(target);
        }

        public void StoreVtasInConfig(IMigrationObject vtaConfigObj)
        {
            // Expects a "source" property. Its target is resolved through StoreChildOrRef, which
            // may store an inline child widget, before the five animation lists are read.
            IMigrationProperty source = vtaConfigObj.FindProperty("source");
            IMigrationObject sourceObj = source.GetReferencedObject();
            ObjectId sourceObjId = StoreChildOrRef(sourceObj);

            // Each list is optional; StoreVtas returns early when its property or referenced
            // object is missing.
            StoreVtas(vtaConfigObj, "entry_animations", VtaType.Entry, sourceObjId);
            StoreVtas(vtaConfigObj, "exit_animations", VtaType.Exit, sourceObjId);
            StoreVtas(vtaConfigObj, "change_animations", VtaType.Change, sourceObjId);
            StoreVtas(vtaConfigObj, "popup_on_animations", VtaType.PopupOn, sourceObjId);
            StoreVtas(vtaConfigObj, "popup_off_animations", VtaType.PopupOff, sourceObjId);
        }

        /// <summary>
        /// Decides which ends of the VTA, source and target, StoreVta fills in.
        /// </summary>
        private enum VtaType
        {
            Entry,
            Exit,
            Change,
            PopupOn,
            PopupOff
        }

        private void StoreVtas(IMigrationObject vtaConfigObj, string propertyName, VtaType vtaType, ObjectId sourceObjId)
        {
            IMigrationProperty animations = vtaConfigObj.FindProperty(propertyName);
            IMigrationObject animationsObj = animations?.GetReferencedObject();
            if (animationsObj == null)
            {
                return;
            }
            // Every property of the animations object is taken as a reference to one VTA object.
            IEnumerable<IMigrationProperty> properties = animationsObj.GetProperties();
            foreach (IMigrationProperty vtaProperty in properties)
            {
                IMigrationObject vtaObj = vtaProperty.GetReferencedObject();
                StoreVta(vtaObj, vtaType, sourceObjId);
            }
        }

        private void StoreVta(IMigrationObject vtaObj, VtaType vtaType, ObjectId sourceObjId)
        {
            // The animation widget tree is stored first, so its containers are in
            // _propertyContainers by the time the VTA is recorded.
            IMigrationProperty animationProp = vtaObj.FindProperty("animation");
            IMigrationObject animationObj = animationProp.GetReferencedObject();
            PropertyContainerData animation = StoreWidget(animationObj);
            ObjectId targetObjId = GetTargetObjId(vtaObj, vtaType);
            VtaData vtaData = new VtaData
                              {
                                  Animation = animation
                              };
            // Entry and popup-on animations lead into the configured source object, exit and
            // popup-off animations lead out of it, and change animations run from the source to
            // the VTA's own target; ObjectId.None marks the missing end.
            switch (vtaType)
            {
                case VtaType.Entry:
                case VtaType.PopupOn:
                    vtaData.Source = ObjectId.None;
                    vtaData.Target = sourceObjId;
                    break;
                case VtaType.Exit:
                case VtaType.PopupOff:
                    vtaData.Source = sourceObjId;
                    vtaData.Target = ObjectId.None;
                    break;
                case VtaType.Change:
                    vtaData.Source = sourceObjId;
                    vtaData.Target = targetObjId;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(vtaType), vtaType, null);
            }
            // Keyed by the animation's id, so of two VTAs sharing one animation object only the
            // later one is kept.
            _vtas[animationObj.Id] = vtaData;
        }

        private ObjectId GetTargetObjId(IMigrationObject vtaObj, VtaType vtaType)
        {
            // Only change animations read a "target" property, so other VTA kinds need not have
            // one.
            if (vtaType != VtaType.Change)
            {
                return ObjectId.None;
            }
            IMigrationProperty target = vtaObj.FindProperty("target");
            IMigrationObject targetObj = target.GetReferencedObject();
            ObjectId targetObjId = StoreChildOrRef(targetObj);
            return targetObjId;
        }

        private ObjectId StoreChildOrRef(IMigrationObject targetObj)
        {
            // An inline "child" object wins: its whole tree is stored and its id is returned.
            // Otherwise the id referenced by "ref" is returned without storing anything, so that
            // widget is only found later if it is stored by another call.
            IMigrationProperty child = targetObj.FindProperty("child");
            IMigrationObject childObj = child.GetReferencedObject();
            if (childObj != null)
            {
                StoreWidget(childObj);
                return childObj.Id;
            }
            IMigrationProperty target = targetObj.FindProperty("ref");
            ObjectId targetObjId = target.GetReferencedObjectId();
            return targetObjId;
        }

        public string GetObjectName(IMigrationObject migrationObj)
        {
            // Returns null when there is no "name" property or no string value; otherwise the name
            // is turned into a script identifier that avoids the script keywords.
            IMigrationProperty nameProperty = migrationObj.FindProperty("name");
            StringValue nameValue = nameProperty?.Value<StringValue>();
            if (nameValue == null)
            {
                return null;
            }
            return ScriptUtils.GetValidIdentifier(nameValue.Data, ScriptKeywords.Keywords);
        }

        /// <summary>
        /// Template instances and ordinary widgets differ in how many leading properties are
        /// skipped and in whether features are read.
        /// </summary>
        private PropertyContainerData StoreWidget(IMigrationObject widgetObj)
        {
            if (TypeNames674.IsTemplateInstance(widgetObj))
            {
                return StoreTemplateInstance(widgetObj);
            }
            return StoreBaseWidget(widgetObj);
        }

        private PropertyContainerData StoreTemplateInstance(IMigrationObject widgetObj)
        {
            string name = GetObjectName(widgetObj);
            ObjectId id = widgetObj.Id;
            PropertyContainerData widgetData = new PropertyContainerData
                                               {
                                                   Name = name,
                                                   Id = id,
                                                   Type = PropertyContainerType.Widget
                                               };
            // The container is registered before its properties and children are walked. Children
            // get their Parent only after their own subtree is complete, so a child's Parent is
            // still null during that walk.
            _propertyContainers[id] = widgetData;
            // The first three properties in GetProperties order are not recorded, and template
            // instances read no features.
            StoreProperties(widgetObj, widgetData, 3);
            StoreChildren(widgetObj, widgetData);
            return widgetData;
        }

        private PropertyContainerData StoreBaseWidget(IMigrationObject widgetObj)
        {
            string name = GetObjectName(widgetObj);
            ObjectId id = widgetObj.Id;
            PropertyContainerData widgetData = new PropertyContainerData
                                               {
                                                   Name = name,
                                                   Id = id,
                                                   Type = PropertyContainerType.Widget
                                               };
            _propertyContainers[id] = widgetData;
            // Plain widgets skip their first two properties and then read features before
            // children.
            StoreProperties(widgetObj, widgetData, 2);
            StoreFeatures(widgetObj, widgetData);
            StoreChildren(widgetObj, widgetData);
            return widgetData;
        }

        private void StoreFeatures(IMigrationObject widgetObj, PropertyContainerData widgetData)
        {
            // Unlike "children", the "features" property and the object it references are expected
            // to exist.
            IMigrationProperty features = widgetObj.FindProperty("features");
            IMigrationObject featuresObj = features.GetReferencedObject();
            IEnumerable<IMigrationProperty> featureProperties = featuresObj.GetProperties();
            foreach (IMigrationProperty featureProperty in featureProperties)
            {
                IMigrationObject featureObj = featureProperty.GetReferencedObject();
                PropertyContainerData featureData = StoreFeature(featureObj);
                featureData.Parent = widgetData;
            }
        }

        private PropertyContainerData StoreFeature(IMigrationObject featureObj)
        {
            ObjectId id = featureObj.Id;
            // Features carry no name; WidgetPathBuilder replaces a non-widget container with its
            // parent, so paths never print this name.
            PropertyContainerData featureData = new PropertyContainerData
                                                {
                                                    Name = null,
                                                    Id = id,
                                                    Type = PropertyContainerType.Feature
                                                };
            _propertyContainers[id] = featureData;
            // All feature properties are recorded; none are skipped.
            StoreProperties(featureObj, featureData, 0);
            return featureData;
        }

        private void StoreChildren(IMigrationObject widgetObj, PropertyContainerData widgetData)
        {
            IMigrationProperty children = widgetObj.FindProperty("children");
            // Widgets with no "children" property, or with an empty reference, simply have no
            // child containers.
            IMigrationObject childrenObj = children?.GetReferencedObject();
            if (childrenObj == null)
            {
                return;
            }
            IEnumerable<IMigrationProperty> childProperties = childrenObj.GetProperties();
            foreach (IMigrationProperty childProperty in childProperties)
            {
                IMigrationObject childObj = childProperty.GetReferencedObject();
                // Recursion handles nested children; each child is linked to this widget after it
                // is stored.
                PropertyContainerData childData = StoreWidget(childObj);
                childData.Parent = widgetData;
            }
        }

        private void StoreProperties(IMigrationObject widgetObj, PropertyContainerData propertyContainerData, int propertiesToSkip)
        {
            // The skip count applies to leading entries of GetProperties, so the order of that
            // enumeration decides which properties are left out.
            IEnumerable<IMigrationProperty> properties = widgetObj.GetProperties().Skip(propertiesToSkip);
            foreach (IMigrationProperty property in properties)
            {
                PropertyData propertyData = new PropertyData
                                            {
                                                Id = property.PropertyId,
                                                Name = ScriptUtils.GetValidIdentifier(property.Name, ScriptKeywords.Keywords)
                                            };
                propertyContainerData.Properties.Add(propertyData);
                // A property that references another object is searched for trigger lists, which
                // are attributed to this container.
                IMigrationObject childObj = property.GetReferencedObject();
                if (childObj != null)
                {
                    StoreTriggerListContextWidget(childObj, propertyContainerData);
                }
            }
        }

        private void StoreTriggerListContextWidget(IMigrationObject migrationObj, PropertyContainerData propertyContainerData)
        {
            // Depth-first search through referenced objects: a trigger list is recorded and not
            // descended into, any other referenced object is searched further, and non-reference
            // properties are ignored.
            foreach (IMigrationProperty property in migrationObj.GetProperties())
            {
                IMigrationObject childObj = property.GetReferencedObject();
                if (childObj == null)
                {
                    continue;
                }
                if (TypeNames674.IsTriggerList(childObj))
                {
                    // If a trigger list is reachable from several containers, the last one
                    // searched owns it.
                    _contextWidgets[childObj.Id] = propertyContainerData;
                }
                else
                {
                    StoreTriggerListContextWidget(childObj, propertyContainerData);
                }
            }
        }
    }

    /// <summary>
    /// Builds relative script paths of the form "this", then "-&gt;^" for each step up from the
    /// source widget, then "-&gt;name" for each step down to the target widget, then "." and the
    /// property name.
    /// </summary>
    internal static class WidgetPathBuilder
    {
        public static string BuildVtaPath(PropertyContainerData source, PropertyContainerData targetContainer, PropertyData targetProperty, VtaData vta)
        {
            SceneData vtaScene = new SceneData();
            // The path is computed while the scene is configured with the VTA's source, target and
            // animation data, and CleanUp runs after it.
            vtaScene.Configure(vta.SourceData, vta.TargetData, vta.Animation);
            StringBuilder stringBuilder = new StringBuilder("this"); //guaranteed to be the VTA
            AppendPath(source, targetContainer, stringBuilder);
            AppendProperty(targetProperty, stringBuilder);
            vtaScene.CleanUp();
            return stringBuilder.ToString();
        }

        public static string BuildPath(PropertyContainerData source, PropertyContainerData targetContainer, PropertyData targetProperty)
        {
            // Example: with source widget A under root R, and target T under Q under A, the common
            // ancestor is A, no upward steps are written and the result is "this->Q->T.x" for
            // property x.
            StringBuilder stringBuilder = new StringBuilder("this");
            AppendPath(source, targetContainer, stringBuilder);
            AppendProperty(targetProperty, stringBuilder);
            return stringBuilder.ToString();
        }

        private static PropertyContainerData GetWidget(PropertyContainerData source)
        {
            // Non-widget containers such as features are replaced by their Parent, so the path
            // runs between widgets.
            if (source.Type != PropertyContainerType.Widget)
            {
                return source.Parent;
            }
            return source;
        }

        private static void AppendProperty(PropertyData widgetProperty, StringBuilder sb)
        {
            sb.Append(".");
            sb.Append(widgetProperty.Name);
        }

        private static void AppendPath(PropertyContainerData source, PropertyContainerData target, StringBuilder sb)
        {
            PropertyContainerData sourceWidget = GetWidget(source);
            IReadOnlyList<PropertyContainerData> sourceHierarchy = GetHierarchy(sourceWidget);
            PropertyContainerData targetWidget = GetWidget(target);
            IReadOnlyList<PropertyContainerData> targetHierarchy = GetHierarchy(targetWidget);
            // This is the nearest shared ancestor; containers from unrelated trees have none and
            // cause an ArgumentException.
            PropertyContainerData commonAncestor = GetCommonAncestor(sourceHierarchy, targetHierarchy);
            if (commonAncestor == null)
            {
                throw new ArgumentException();
            }
            AppendSourceSteps(sourceHierarchy, commonAncestor, sb);
            AppendTargetSteps(targetHierarchy, commonAncestor, sb);
        }

        private static void AppendSourceSteps(IEnumerable<PropertyContainerData> sourceHierarchy, PropertyContainerData commonAncestor, StringBuilder sb)
        {
            // One "->^" is written for each element TakeUntil yields, leaving out the source
            // widget itself.
            IEnumerable<PropertyContainerData> hierarchy = sourceHierarchy.TakeUntil(w => Equals(w, commonAncestor)).Skip(1);
            foreach (PropertyContainerData _ in hierarchy)
            {
                sb.Append("->^");
            }
        }

        private static void AppendTargetSteps(IEnumerable<PropertyContainerData> targetHierarchy, PropertyContainerData commonAncestor, StringBuilder sb)
        {
            // Reversed, the chain runs from the root down, and everything up to and including the
            // common ancestor is dropped, leaving the widgets below it down to the target. For the
            // target chain [T, Q, A, R] and ancestor A this yields Q, then T.
            IEnumerable<PropertyContainerData> hierarchy = targetHierarchy.Reverse().SkipWhile(w => !ReferenceEquals(w, commonAncestor)).Skip(1);
            foreach (PropertyContainerData propertyContainerData in hierarchy)
            {
                sb.Append("->");
                sb.Append(propertyContainerData.Name);
            }
        }

        private static IReadOnlyList<PropertyContainerData> GetHierarchy(PropertyContainerData widget)
        {
            // The list runs from the given widget up to its root; a null widget gives an empty
            // list.
            List<PropertyContainerData> hierarchy = new List<PropertyContainerData>();
            for (; widget != null; widget = widget.Parent)
            {
                hierarchy.Add(widget);
            }
            return hierarchy;
        }

        private static PropertyContainerData GetCommonAncestor(IEnumerable<PropertyContainerData> sourceHierarchy, IEnumerable<PropertyContainerData> targetHierarchy)
        {
            // The target chain goes into a set so each source entry is checked in constant time;
            // scanning the source chain from the bottom up returns the shared container closest to
            // the source.
            HashSet<PropertyContainerData> targetWidgets = new HashSet<PropertyContainerData>(targetHierarchy);
            return sourceHierarchy.FirstOrDefault(w => targetWidgets.Contains(w));
        }
    }
}
