/*
 * Collects data from each object passed to Migrate and rewrites every trigger list only in
 * FinalizeMigration, so all Migrate calls must come before that call. The list of trigger lists,
 * the datapool and event name maps and the widget data store are the state shared between the two
 * phases. Each trigger list is resolved against this state, and its three reference properties are
 * replaced by one script string. FinalizeMigration then resets the state. ScriptKeywords is a
 * separate public set of the script language's reserved words and prefixes.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using Jaldanex.Guide.Studio.Migration.From674.ConvertScriptTrigger;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From674
{
    /// <summary>
    /// Converts all existing trigger lists into script triggers.
    ///
    /// Trigger lists look like this:
    /// TriggerList {
    ///    events: event_refs [Event]
    ///    dp_items: dp_item_refs [DP @FirstMember@.widgets.@WPos0/0\Base\Content\FirstMember@]
    ///    properties: property_refs [none]
    /// }
    ///
    /// Script triggers are written as script statements like:
    /// "ev:NavigeMove\nev:ScrollUp\ndp:System.MediaPlayer.State\n".
    ///
    /// The converter does the following:
    /// - Find all trigger lists in the model and store them, because the objects they refer to might not be
    ///   available in this step yet.
    /// - Save the names of any dp (Datapool) or event object we encounter.
    /// - After all steps are executed FinalizeMigration() is called. Here we build script statements
    ///   with all the references in the triggers and set this script as value of the trigger list. If
    ///   we encounter a reference that could not be resolved (dangling reference), the reference is skipped
    ///   and a log message is written.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class ConvertScriptTriggersStep : IOrderedMigrationStep, IFinalMigrationStep
    {
        /// <summary>
        /// These three properties are removed from every stored trigger list, and the script
        /// property is added in their place.
        /// </summary>
        private const string DatapoolsPropertyName = "dp_items";
        private const string EventsPropertyName = "events";
        private const string PropertiesPropertyName = "properties";
        private const string ScriptPropertyName = "script";

        /// <summary>
        /// Trigger lists are only collected here because their references are resolved later, in
        /// FinalizeMigration.
        /// </summary>
        private readonly IList<IMigrationObject> _triggerLists;
        /// <summary>
        /// Keyed by object id; a later object with the same id overwrites the earlier name, and
        /// objects with no name are never entered.
        /// </summary>
        private readonly IDictionary<ObjectId, string> _datapoolNames;
        private readonly IDictionary<ObjectId, string> _eventNames;
        /// <summary>
        /// Not readonly because FinalizeMigration replaces it with a fresh store.
        /// </summary>
        private ConvertScriptTrigger.WidgetDataStore _widgetDataStore;
        /// <summary>
        /// Value type attached to every script StringValue this step creates.
        /// </summary>
        private readonly LoadingType _stringType;

        public ApplicationVersion SourceVersion =>
            DefinedMigrationVersions.SourceVersion674;

        public int Order => MigrationStepOrder.CONVERT_SCRIPT_TRIGGERS;

        public ConvertScriptTriggersStep()
        {
            _triggerLists = new List<IMigrationObject>();
            _datapoolNames = new Dictionary<ObjectId, string>();
            _eventNames = new Dictionary<ObjectId, string>();
            _widgetDataStore = new WidgetDataStore();
            _stringType = new LoadingType(new DefaultTypeLoader("string"), false);
        }

        /// <summary>
        /// The checks are independent rather than else-if, so an object that matches several of
        /// them is recorded in each store.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            if (TypeNames674.IsTriggerList(migrationObj))
            {
                _triggerLists.Add(migrationObj);
            }

            if (TypeNames674.IsDpType(migrationObj.TypeName))
            {
                StoreDatapoolItemName(migrationObj);
            }

            if (TypeNames674.IsEventType(migrationObj.TypeName))
            {
                StoreEventName(migrationObj);
            }

            if (TypeNames674.IsDialogState(migrationObj.TypeName))
            {
                _widgetDataStore.StoreDialogWidget(migrationObj);
            }

            if (TypeNames674.IsTemplate(migrationObj))
            {
                _widgetDataStore.StoreTemplate(migrationObj);
            }

            if (TypeNames674.IsVtaConfiguration(migrationObj))
            {
                _widgetDataStore.StoreVtasInConfig(migrationObj);
            }
        }

        /// <summary>
        /// A null name from the store means nothing is recorded, so any reference to this item is
        /// later logged as unresolved and left out of the script.
        /// </summary>
        private void StoreDatapoolItemName(IMigrationObject datapoolItemObj)
        {
            var name = _widgetDataStore.GetObjectName(datapoolItemObj);
            if (name == null)
            {
                return;
            }

            var dpId = datapoolItemObj.Id;
            _datapoolNames[dpId] = name;
        }

        private void StoreEventName(IMigrationObject eventObj)
        {
            var name = _widgetDataStore.GetObjectName(eventObj);
            if (name == null)
            {
                return;
            }

            var eventId = eventObj.Id;
            _eventNames[eventId] = name;
        }

        /// <summary>
        /// Trigger lists are processed in the order Migrate encountered them. Clearing afterwards
        /// leaves the instance with empty state.
        /// </summary>
        public void FinalizeMigration()
        {
            foreach (var triggerList in _triggerLists)
            {
                MigrateTriggerList(triggerList);
            }

            _triggerLists.Clear();
            _datapoolNames.Clear();
            _eventNames.Clear();
            _widgetDataStore = new WidgetDataStore();
        }

        /// <summary>
        /// Line order is datapool, then event, then property triggers. For example, one datapool
        /// item named System.MediaPlayer.State and one event named ScrollUp give
        /// "dp:System.MediaPlayer.State" then "ev:ScrollUp", each ended by Environment.NewLine. If
        /// nothing resolves, the script is an empty string.
        /// </summary>
        private void MigrateTriggerList(IMigrationObject triggerList)
        {
            var stringBuilder = new StringBuilder();
            AppendDatapoolTrigger(triggerList, stringBuilder);
            AppendEventTrigger(triggerList, stringBuilder);
            AppendWidgetPropertyTriggerList(triggerList, stringBuilder);

            // The old properties are removed even when they were missing or had unresolved
            // entries, so anything that was skipped is gone after migration.
            triggerList.RemoveProperty(DatapoolsPropertyName);
            triggerList.RemoveProperty(EventsPropertyName);
            triggerList.RemoveProperty(PropertiesPropertyName);
            triggerList.AddProperty(ScriptPropertyName, new StringValue(stringBuilder.ToString(), _stringType));
        }

        /// <summary>
        /// A missing property, or one not of list-reference type, is logged and adds nothing. Each
        /// unresolved reference is logged and skipped on its own, without stopping the others.
        /// </summary>
        private void AppendDatapoolTrigger(IMigrationObject triggerList, StringBuilder sb)
        {
            var datapoolsProperty = triggerList.FindProperty(DatapoolsPropertyName);
            var datapoolRefs = datapoolsProperty?.Value<ObjectReferenceListValue>();
            if (datapoolRefs == null)
            {
                triggerList.Logger.LogErrorMessage(triggerList, $"Unable to migrate datapool trigger: found no property {DatapoolsPropertyName} of type dp_item_refs");
                return;
            }

            // Duplicate references produce duplicate "dp:" lines.
            foreach (var datapoolRef in datapoolRefs.Data)
            {
                if (_datapoolNames.TryGetValue(datapoolRef.ObjectId, out var datapoolName))
                {
                    sb.Append("dp:");
                    sb.AppendLine(datapoolName);
                }
                else
                {
                    triggerList.Logger.LogErrorMessage(triggerList, $"Unable to migrate datapool trigger: found no datapool item with id '{datapoolRef.ObjectId}'");
                }
            }
        }

        /// <summary>
        /// Mirrors AppendDatapoolTrigger, using the event name map and the "ev:" prefix.
        /// </summary>
        private void AppendEventTrigger(IMigrationObject triggerList, StringBuilder sb)
        {
            var eventsProperty = triggerList.FindProperty(EventsPropertyName);
            var eventRefs = eventsProperty?.Value<ObjectReferenceListValue>();
            if (eventRefs == null)
            {
                triggerList.Logger.LogErrorMessage(triggerList, $"Unable to migrate event trigger: found no property {EventsPropertyName} of type event_refs");
                return;
            }

            foreach (var eventRef in eventRefs.Data)
            {
                if (_eventNames.TryGetValue(eventRef.ObjectId, out var eventName))
                {
                    sb.Append("ev:");
                    sb.AppendLine(eventName);
                }
                else
                {
                    triggerList.Logger.LogErrorMessage(triggerList, $"Unable to migrate event trigger: found no event with id '{eventRef.ObjectId}'");
                }
            }
        }

        /// <summary>
        /// When the store finds no context widget, the trigger list is treated as a datapool
        /// trigger list. Its property references are then skipped silently, with no log entry.
        /// </summary>
        private void AppendWidgetPropertyTriggerList(IMigrationObject triggerList, StringBuilder sb)
        {
            var contextWidget = _widgetDataStore.GetContextWidget(triggerList);
            if (IsTriggerListInDatapool(contextWidget))
            {
                return;
            }

            var propertiesProperty = triggerList.FindProperty(PropertiesPropertyName);
            var propertiesRefs = propertiesProperty?.Value<PropertyReferenceListValue>();
            if (propertiesRefs == null)
            {
                // If the property is missing, propertiesProperty is null, so the name in the
                // message is empty.
                triggerList.Logger.LogErrorMessage(triggerList, "Unable to migrate property trigger: found no references for " + propertiesProperty?.Name);
                return;
            }

            foreach (var propertyRef in propertiesRefs.Data)
            {
                AppendWidgetPropertyTrigger(propertyRef, contextWidget, sb, triggerList);
            }
        }

        private static bool IsTriggerListInDatapool(PropertyContainerData contextWidget)
        {
            // A PropertyReference to a datapool item is only allowed in a trigger list in the datapool. In this
            // case the widget is null, which gives us the information to handle this trigger list differently
            return contextWidget == null;
        }

        /// <summary>
        /// Resolution has two stages: first the container by object id, then the property by
        /// numeric id on that container. A failure at either stage logs the problem and skips only
        /// this reference.
        /// </summary>
        private void AppendWidgetPropertyTrigger(PropertyReference propertyRef, PropertyContainerData contextWidget, StringBuilder sb, IMigrationObject triggerList)
        {
            var targetContainer = _widgetDataStore.GetPropertyContainer(propertyRef.ObjectId);
            if (targetContainer == null)
            {
                triggerList.Logger.LogErrorMessage(triggerList, $"Unable to migrate property trigger: found no widget or feature for property with id '{propertyRef.ObjectId}'");
                return;
            }

            var targetProperty = targetContainer.GetPropertyById(propertyRef.PropertyId);
            if (targetProperty == null)
            {
                triggerList.Logger.LogErrorMessage(triggerList, $"Unable to migrate property trigger: found no property with id '{propertyRef.PropertyId}' on widget or feature {targetContainer.Name}");
                return;
            }

            var widgetPath = GetWidgetPath(contextWidget, targetContainer, targetProperty);
            sb.Append("v:");
            sb.AppendLine(widgetPath);
        }

        /// <summary>
        /// Chooses between a view transition animation path and a plain path, depending on whether
        /// the store links the context widget to a VtaData.
        /// </summary>
        private string GetWidgetPath(PropertyContainerData contextWidget, PropertyContainerData targetContainer, PropertyData targetProperty)
        {
            var vtaData = _widgetDataStore.GetVta(contextWidget);
            if (vtaData != null)
            {
                // Source and target containers are looked up again on every call. Either one can
                // be null when no container was recorded for that id.
                vtaData.SourceData = _widgetDataStore.GetPropertyContainer(vtaData.Source);
                vtaData.TargetData = _widgetDataStore.GetPropertyContainer(vtaData.Target);

                return WidgetPathBuilder.BuildVtaPath(contextWidget, targetContainer, targetProperty, vtaData);
            }

            return WidgetPathBuilder.BuildPath(contextWidget, targetContainer, targetProperty);
        }
    }

    /// <summary>
    /// Lookups are case-sensitive under the default string comparer. The set includes the prefixes
    /// "dp:", "ev:" and "v:" that this step writes.
    /// </summary>
    public static class ScriptKeywords
    {
        public static readonly ISet<string> Keywords = new HashSet<string>(new[]
        {
            "color:",
            "dp:",
            "else",
            "ev:",
            "f:",
            "false",
            "fire",
            "function",
            "if",
            "in",
            "length",
            "let",
            "list",
            "match_event",
            "popup_stack:",
            "sm:",
            "true",
            "unit",
            "v:",
            "while",
            "cancel_fire",
            "fire_delayed",
            "l:",
            "s:"
        });
    }
}
