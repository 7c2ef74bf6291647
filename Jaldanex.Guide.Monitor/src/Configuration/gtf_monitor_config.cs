/*
 * Maps the configuration XML onto plain classes for XmlSerializer. Each property binds to the
 * element or attribute named in its XML attribute, or to its own name when none is given. Array
 * properties collect repeated elements, and an absent element leaves its property null.
 */
using System.Xml.Serialization;

// The Monitor configuration file as XmlSerializer reads it, named after the elements of gtf_monitor_config.xsd.
namespace Jaldanex.Guide.Monitor.Configuration
{
    [XmlRoot("gtf_monitor_config")]
    public class gtf_monitor_config
    {
        [XmlElement("model")]
        public gtf_monitor_configModel model { get; set; }

        /// <summary>
        /// These two attributes expect a wrapping namespaces element that holds namespace children.
        /// The other arrays here instead repeat their elements directly under the root.
        /// </summary>
        [XmlArray("namespaces")]
        [XmlArrayItem("namespace")]
        public gtf_monitor_configNamespace[] namespaces { get; set; }

        /// <summary>
        /// XmlElement on an array reads every type child of the root in document order; the array
        /// stays null when there are none.
        /// </summary>
        [XmlElement("type")]
        public gtf_monitor_configType[] type { get; set; }

        [XmlElement("statemachine")]
        public gtf_monitor_configStatemachine[] statemachine { get; set; }

        [XmlElement("state")]
        public gtf_monitor_configState[] state { get; set; }

        /// <summary>
        /// The @ prefix lets the C# keyword serve as the property name; the element name itself
        /// comes from the attribute.
        /// </summary>
        [XmlElement("event")]
        public gtf_monitor_configEvent[] @event { get; set; }

        [XmlElement("datapool")]
        public gtf_monitor_configDatapool datapool { get; set; }
    }

    public class gtf_monitor_configModel
    {
        /// <summary>
        /// A bare XmlAttribute uses the property name as the attribute name, so renaming a property
        /// changes which attribute is read.
        /// </summary>
        [XmlAttribute] public string id { get; set; }
        [XmlAttribute] public string name { get; set; }
    }

    public class gtf_monitor_configNamespace
    {
        [XmlAttribute] public string id { get; set; }
        [XmlAttribute] public string name { get; set; }
        [XmlAttribute] public string parent { get; set; }
    }

    public class gtf_monitor_configType
    {
        /// <summary>
        /// An absent numeric attribute stays 0. Text that does not parse as an int makes
        /// deserialization fail, which ConfigurationXmlSerializer reports as a
        /// ConfigurationException.
        /// </summary>
        [XmlAttribute] public int id { get; set; }
        [XmlAttribute] public string name { get; set; }
        [XmlAttribute] public int baseType { get; set; }
    }

    public class gtf_monitor_configStatemachine
    {
        [XmlAttribute] public int id { get; set; }
        [XmlAttribute] public string name { get; set; }
        [XmlAttribute] public int type { get; set; }
    }

    public class gtf_monitor_configState
    {
        [XmlAttribute] public int id { get; set; }
        [XmlAttribute] public string name { get; set; }
        [XmlAttribute] public int parent { get; set; }
        [XmlAttribute] public int type { get; set; }
    }

    public class gtf_monitor_configEvent
    {
        [XmlElement("param")]
        public gtf_monitor_configEventParam[] param { get; set; }

        /// <summary>
        /// These are uint attributes: a negative value fails to parse rather than wrapping around.
        /// </summary>
        [XmlAttribute] public uint msgId { get; set; }
        [XmlAttribute] public uint grpId { get; set; }
        [XmlAttribute] public string name { get; set; }
        /// <summary>
        /// This is a verbatim identifier because namespace is a C# keyword; the attribute read is
        /// named namespace.
        /// </summary>
        [XmlAttribute] public string @namespace { get; set; }
    }

    public class gtf_monitor_configEventParam
    {
        [XmlAttribute] public string name { get; set; }
        [XmlAttribute] public int typeId { get; set; }
    }

    public class gtf_monitor_configDatapool
    {
        [XmlElement("language")]
        public gtf_monitor_configDatapoolLanguage[] language { get; set; }

        [XmlElement("skin")]
        public gtf_monitor_configDatapoolSkin[] skin { get; set; }

        [XmlElement("module")]
        public gtf_monitor_configDatapoolModule[] module { get; set; }
    }

    public class gtf_monitor_configDatapoolLanguage
    {
        [XmlAttribute] public string id { get; set; }
        [XmlAttribute] public string name { get; set; }
    }

    public class gtf_monitor_configDatapoolSkin
    {
        [XmlAttribute] public string id { get; set; }
        [XmlAttribute] public string name { get; set; }
    }

    public class gtf_monitor_configDatapoolModule
    {
        [XmlElement("item")]
        public gtf_monitor_configDatapoolModuleItem[] item { get; set; }
    }

    public class gtf_monitor_configDatapoolModuleItem
    {
        [XmlAttribute] public string name { get; set; }
        [XmlAttribute] public string internItemId { get; set; }
        [XmlAttribute] public string @namespace { get; set; }
        [XmlAttribute] public int implType { get; set; }
        [XmlAttribute] public int valueType { get; set; }
        [XmlAttribute] public int itemType { get; set; }
        /// <summary>
        /// Read as a plain int. Any value that parses is accepted, including numbers that
        /// DpItemMode has no member for.
        /// </summary>
        [XmlAttribute] public int itemMode { get; set; }
    }
}
