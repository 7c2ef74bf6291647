/*
 * Marks a class as an ITranslatable export for MEF. As a metadata attribute, it also supplies the
 * TypeName that keys the translator lookup.
 */
using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class TranslatorExportAttribute : ExportAttribute, ITranslatorExportMetadata
    {
        public TranslatorExportAttribute(string typeName) : base(typeof(ITranslatable))
        {
            TypeName = typeName;
        }

        public string TypeName { get; set; }
    }
}
