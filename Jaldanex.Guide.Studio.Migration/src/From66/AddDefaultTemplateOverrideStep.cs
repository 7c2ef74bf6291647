/*
 * Gives each template instance an override entry for every template property it lacks, so the
 * instance can refer back to the template's value. Migrate filters objects by type name, follows
 * the instance's "template" reference, and passes both objects to the sync loop. That loop skips a
 * fixed set of default property names, and the set depends on whether the template is a view
 * template. Each missing property is added as a property-reference value that points at the
 * template's id and property id and carries a loading type built from the property's value type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Migration.From66
{
    [Export(typeof(IMigrationStep))]
    internal class AddDefaultTemplateOverrideStep : IMigrationStep
    {
        public ApplicationVersion SourceVersion
        {
            get { return DefinedMigrationVersions.SourceVersion66; }
        }

        /// <summary>
        /// Template property names that never get an override on an instance; view templates use
        /// the larger set below, which also excludes the entry and exit animation properties.
        /// </summary>
        private static readonly ISet<string> DefaultTemplateProperties = new HashSet<string>
        {
            "name",
            "structure"
        };

        private static readonly ISet<string> DefaultViewTemplateProperties = new HashSet<string>
        {
            "name",
            "structure",
            "entry_animation",
            "exit_animation"
        };

        public void Migrate(IMigrationObject migrationObj)
        {
            // Objects whose type name is null or lacks the "_template_instance" suffix are left
            // untouched.
            if (!IsTemplateInstance(migrationObj))
            {
                return;
            }
            IMigrationObject template = GetTemplateOfTemplateInstance(migrationObj);
            // An instance with no "template" property, or whose reference resolves to nothing, is
            // skipped rather than failing.
            if (template == null)
            {
                return;
            }
            SyncTemplateInstanceOverrides(migrationObj, template);
        }

        private static bool IsTemplateInstance(IMigrationObject migrationObj)
        {
            string typeName = migrationObj.TypeName;
            return typeName != null && typeName.EndsWith("_template_instance");
        }

        private static IMigrationObject GetTemplateOfTemplateInstance(IMigrationObject migrationObj)
        {
            IMigrationProperty templateProperty = migrationObj.FindProperty("template");
            if (templateProperty == null)
            {
                return null;
            }
            return templateProperty.GetReferencedObject();
        }

        private static void SyncTemplateInstanceOverrides(IMigrationObject templateInstance, IMigrationObject template)
        {
            ICollection<string> defaultTemplateProperties = GetDefaultTemplateProperties(template);
            // Properties are visited in the template's order, so overrides are added for missing
            // properties until the loop meets the first non-default property the instance already
            // has; everything after that point is left as it is.
            foreach (IMigrationProperty property in template.GetProperties())
            {
                if (!defaultTemplateProperties.Contains(property.Name))
                {
                    if (templateInstance.HasProperty(property.Name))
                        break;//If one Property is set the rest are set, because these properties are created when instancing a template
                    AddDefaultOverrideProperty(templateInstance, template, property);
                }
            }
        }

        private static ICollection<string> GetDefaultTemplateProperties(IMigrationObject template)
        {
            if (IsViewTemplate(template))
            {
                return DefaultViewTemplateProperties;
            }
            return DefaultTemplateProperties;
        }

        private static bool IsViewTemplate(IMigrationObject migrationObject)
        {
            return migrationObject.TypeNameContains("GtfView_template");
        }

        private static void AddDefaultOverrideProperty(IMigrationObject templateInstance, IMigrationObject template, IMigrationProperty property)
        {
            // The reference is keyed by the template's object id and the template property's id,
            // with the name kept alongside; the instance's new property takes the same name.
            PropertyReference propertyReference = new PropertyReference(template.Id, property.PropertyId, property.Name);
            // The loader is a property-reference type whose single type argument is the referenced
            // type name derived from the template property's value type.
            string referencedTypeName = TypeNames66.GetReferencedTypeName(property.ValueType);
            IDynamicTypeLoader loader = new PropertyReferenceTypeCreator().CreateLoader();
            loader.SetArguments(new IDynamicTypeLoader[] { new DefaultTypeLoader(referencedTypeName) });
            PropertyReferenceValue childValue = new PropertyReferenceValue(propertyReference, new LoadingType(loader, true));
            templateInstance.AddProperty(property.Name, childValue);
        }
    }
}
