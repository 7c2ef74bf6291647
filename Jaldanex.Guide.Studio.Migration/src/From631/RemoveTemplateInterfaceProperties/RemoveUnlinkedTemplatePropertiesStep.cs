using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From631.RemoveTemplateInterfaceProperties
{
    /// <summary>
    /// A <see cref="IMigrationStep"/> responsible for removing the template interface properties 
    /// that were pushed into a template through the deprecated interface mechanism, but were not used.
    /// </summary>
    [Export(typeof(IMigrationStep))]
    public class RemoveUnlinkedTemplatePropertiesStep : IMigrationStep
    {
        private const int NUMBER_OF_DEFAULT_PROPERTIES_TEMPLATE = 2;
        private const int NUMBER_OF_DEFAULT_PROPERTIES_VIEW_TEMPLATE = 4;
        private const string TEMPALTE_SUFIX = "_template";

        /// <summary>
        /// Collects property references that are pointing to a specific property inside a specific view.
        /// </summary>
        private class InterfacePropertyLinkCollector : ObjectDatabaseWalker
        {
            private readonly ObjectId _tempalteId;

            /// <summary>
            /// All property references collected.
            /// </summary>
            public IList<PropertyReference> InterfaceLinkProperties { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="view">The view containing the objects that the walker walks.</param>
            public InterfacePropertyLinkCollector(IObjectDatabaseView view, ObjectId tempalteId) : base(view)
            {
                _tempalteId = tempalteId;
                InterfaceLinkProperties = new List<PropertyReference>();
            }

            protected override WalkerResult EnterObject(IObject obj)
            {
                return WalkerResult.Ok;
            }

            protected override WalkerResult ExitObject(IObject obj)
            {
                return WalkerResult.Ok;
            }

            protected override WalkerResult EnterProperty(IObject obj, IProperty prop)
            {
                if (prop.Value is PropertyReferenceValue propRefValue
                    && propRefValue.Data.ObjectId.Equals(_tempalteId))
                {
                    InterfaceLinkProperties.Add(propRefValue.Data);
                }

                return WalkerResult.Ok;
            }

            protected override WalkerResult ExitProperty(IObject obj, IProperty prop)
            {
                return WalkerResult.Ok;
            }
        }
       

        /// <inheritdoc />
        public ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion631;

        /// <summary>
        /// Removes the unused template interface properties from templates in order to prepear the template 
        /// for conversion from <see cref="DeprecatedTemplateInterfaceMigrationStep"/>.
        /// </summary>
        public void Migrate(IMigrationObject migrationObj)
        {
            RemoveDeadTemplateInterfaceProperties(migrationObj);
        }

        /// <summary>
        /// Removes the unused template interface properties from templates in order to prepear the template 
        /// for conversion from <see cref="DeprecatedTemplateInterfaceMigrationStep"/>.
        /// </summary>
        public static void RemoveDeadTemplateInterfaceProperties(IMigrationObject templateObj)
        {
            if (!IsTemplate(templateObj))
            {
                return;
            }

            IMigrationObject templateStructRoot = GetStructureChild(templateObj);

            if (templateStructRoot == null)
            {
                return;
            }

            List<IMigrationProperty> templatePublishedProps = GetPublishedProperties(templateObj).ToList();

            if (!templatePublishedProps.Any())
            {
                return;
            }

            InterfacePropertyLinkCollector collector = new InterfacePropertyLinkCollector(templateObj.View, templateObj.Id);

            collector.Walk(templateStructRoot.Id);
            IList<PropertyReference> referenceProperties = collector.InterfaceLinkProperties;

            foreach (var templateProp in templatePublishedProps
                         .Where(p => IsDeadProperty(referenceProperties, p.PropertyId)))
            {
                templateObj.RemoveProperty(templateProp.PropertyId);
            }
        }

        private static bool IsViewTemplate(IMigrationObject migrationObj)
        {
            return migrationObj.TypeName.Equals("GtfView_template");
        }

        private static IMigrationObject GetStructureChild(IMigrationObject migrationObj)
        {
            return migrationObj.GetChildByName("structure");
        }

        private static bool IsDeadProperty(IEnumerable<PropertyReference> referenceProperties
            , int templatePropertyId)
        {
            return !referenceProperties.Any(p => p.PropertyId.Equals(templatePropertyId));
        }

        private static bool IsTemplate(IMigrationObject migrationObj)
        {
            return migrationObj.TypeName != null &&
                   migrationObj.TypeName.EndsWith(TEMPALTE_SUFIX);
        }

        /// <summary>
        /// Location of the default properties:
        /// 1) In view templates
        /// 2) In element templates
        /// </summary>
        private static IEnumerable<IMigrationProperty> GetPublishedProperties(IMigrationObject migrationObj)
        {
            bool isViewTempalte = IsViewTemplate(migrationObj);

            if (isViewTempalte)
            {
                return migrationObj.GetProperties().Skip(NUMBER_OF_DEFAULT_PROPERTIES_VIEW_TEMPLATE);
            }

            return migrationObj.GetProperties().Skip(NUMBER_OF_DEFAULT_PROPERTIES_TEMPLATE);
        }
    }
}
