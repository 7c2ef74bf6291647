// The elements of XLIFF 1.2 that the import and export read and write, in the form of the xsd-generated
// classes beside this file (Xliff.Model.cs, Xliff.xml.cs): element and attribute names as in the
// schema, content the code does not use left out.
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Jaldanex.Guide.Studio.Language.Xliff {

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot(Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class xliff {

        /// <remarks/>
        [XmlElement("file")]
        public file[] file { get; set; }

        /// <remarks/>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public AttrType_Version version { get; set; }

        /// <remarks/>
        [XmlAttribute(Form=XmlSchemaForm.Qualified, Namespace=XliffNamespaces.Xml)]
        public string lang { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot(Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class file {

        /// <remarks/>
        [XmlArrayItem("bin-unit", typeof(binunit), IsNullable=false)]
        [XmlArrayItem("group", typeof(group), IsNullable=false)]
        [XmlArrayItem("trans-unit", typeof(transunit), IsNullable=false)]
        public object[] body { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string original { get; set; }

        /// <remarks/>
        [XmlAttribute("source-language")]
        public string sourcelanguage { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string datatype { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public DateTime date { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool dateSpecified { get; set; }

        /// <remarks/>
        [XmlAttribute("target-language")]
        public string targetlanguage { get; set; }

        /// <remarks/>
        [XmlAttribute("product-name")]
        public string productname { get; set; }

        /// <remarks/>
        [XmlAttribute("product-version")]
        public string productversion { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType("trans-unit", AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot("trans-unit", Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class transunit {

        /// <remarks/>
        public source source { get; set; }

        /// <remarks/>
        public target target { get; set; }

        /// <remarks/>
        [XmlElement("context-group", typeof(contextgroup))]
        [XmlElement("count-group", typeof(countgroup))]
        [XmlElement("note", typeof(note))]
        public object[] Items { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string id { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string resname { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot(Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class source {

        /// <remarks/>
        [XmlText]
        public string[] Text { get; set; }

        /// <remarks/>
        [XmlAttribute(Form=XmlSchemaForm.Qualified, Namespace=XliffNamespaces.Xml)]
        public string lang { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot(Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class target {

        /// <remarks/>
        [XmlAnyElement]
        public XmlElement[] Items { get; set; }

        /// <remarks/>
        [XmlText]
        public string[] Text { get; set; }

        /// <remarks/>
        [XmlAttribute(Form=XmlSchemaForm.Qualified, Namespace=XliffNamespaces.Xml)]
        public string lang { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot(Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class note {

        /// <remarks/>
        [XmlText]
        public string Value { get; set; }

        /// <remarks/>
        [XmlAttribute(Form=XmlSchemaForm.Qualified, Namespace=XliffNamespaces.Xml)]
        public string lang { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string from { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot(Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class prop {

        /// <remarks/>
        [XmlText]
        public string Value { get; set; }

        /// <remarks/>
        [XmlAttribute("prop-type")]
        public string proptype { get; set; }

        /// <remarks/>
        [XmlAttribute(Form=XmlSchemaForm.Qualified, Namespace=XliffNamespaces.Xml)]
        public string lang { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType("prop-group", AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot("prop-group", Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class propgroup {

        /// <remarks/>
        [XmlElement("prop")]
        public prop[] prop { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string name { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType("context-group", AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot("context-group", Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class contextgroup {

        /// <remarks/>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string name { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string purpose { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType("count-group", AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot("count-group", Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class countgroup {

        /// <remarks/>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string name { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType("bin-unit", AnonymousType=true, Namespace=XliffNamespaces.Xliff)]
    [XmlRoot("bin-unit", Namespace=XliffNamespaces.Xliff, IsNullable=false)]
    public partial class binunit {

        /// <remarks/>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string id { get; set; }

        /// <remarks/>
        [XmlAttribute("mime-type")]
        public string mimetype { get; set; }
    }

    /// <summary>
    /// The namespace URIs that the XmlType, XmlRoot and XmlAttribute attributes in this file refer
    /// to; as constants they can be used inside attribute arguments.
    /// </summary>
    internal static class XliffNamespaces {

        /// <summary>
        /// The XLIFF 1.2 namespace that every element class here is bound to; XmlSerializer reads a
        /// document only when its xliff root element is in this namespace, and otherwise throws
        /// InvalidOperationException, and it writes the same namespace on export.
        /// </summary>
        public const string Xliff = "urn:oasis:names:tc:xliff:document:1.2";

        /// <summary>
        /// The reserved XML namespace; the lang attributes are qualified with it, so XmlSerializer
        /// reads and writes them as xml:lang rather than as a plain lang attribute.
        /// </summary>
        public const string Xml = "http://www.w3.org/XML/1998/namespace";
    }
}
