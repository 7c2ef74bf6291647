using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Migration.From651
{
    /// <summary>
    /// Turns a connection line in template.
    /// Terminates the connection line inside of the template.
    /// Reestablishes the connection by changing the input's value by a link to a connected output.
    /// This way, instances of the template don't gain new properties anymore, 
    /// but the links have to be such that they connect the instance's inputs with the existing interfaces 
    /// </summary>
    [Export(typeof(IMigrationStep))]
    class TurnLinkMigrationStep : MigrationStepBase
    {
        /// <inheritdoc/>
        public override ApplicationVersion SourceVersion => DefinedMigrationVersions.SourceVersion651;

        public override void Migrate(IMigrationObject migrationObj)
        {
            if (!IsTemplate(migrationObj))
            {
                return;
            }

            var structure = migrationObj.GetChildByName("structure");
            if (structure == null)
            {
                return;
            }
            InvertInterfaceLinksInTemplateChild(migrationObj, structure);
        }

        private void InvertInterfaceLinksInTemplateChild(IMigrationObject template, IMigrationObject migrationObj)
        {
            InvertInterfaceLinks(template, migrationObj);
            foreach (var child in migrationObj.GetDirectChildren())
            {
                InvertInterfaceLinksInTemplateChild(template, child);
            }
        }

        private bool IsTemplate(IMigrationObject migrationObj)
        {
            string type = migrationObj.TypeName;
            if (type == null || !migrationObj.TypeName.EndsWith("_template"))
            {
                return false;
            }
            var parentObj = migrationObj.GetParent();
            if (parentObj == null || !parentObj.TypeNameEquals("templates"))
            {
                return false;
            }
            return true;
        }

        private void InvertInterfaceLinks(IMigrationObject template, IMigrationObject migrationObj)
        {
            foreach (var property in migrationObj.GetProperties())
            {
                InvertInterfaceLink(template, migrationObj, property);
            }
        }

        private void InvertInterfaceLink(IMigrationObject template, IMigrationObject migrationObj, IMigrationProperty property)
        {
            IMigrationProperty templateProperty = GetTemplateProperty(template, property);
            if (templateProperty == null)
            {
                return;
            }
            var templateValue = templateProperty.Value<IValue>();
            // Set value to connection source
            var propRef = new PropertyReference(migrationObj.Id, property.PropertyId, property.Name);
            templateProperty.SetValue(new PropertyReferenceValue(propRef, property.ValueType));
            // Set value to own value
            property.SetValue(templateValue);
        }

        private IMigrationProperty GetTemplateProperty(IMigrationObject template, IMigrationProperty property)
        {
            var owningObjRefVal = property.Value<PropertyReferenceValue>();
            if (owningObjRefVal == null)
            {
                return null;
            }
            if (!template.Id.Equals(owningObjRefVal.Data.ObjectId))
            {
                return null;
            }

            return template.GetPropertyById(owningObjRefVal.Data.PropertyId);
        }
    }
}
