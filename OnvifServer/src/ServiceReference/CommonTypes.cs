/*
 * Declares ONVIF schema types for XmlSerializer, all in the ONVIF schema namespace. Element Order
 * values fix the sequence in which child elements are written and expected, while members marked
 * XmlAttribute become attributes of the enclosing element. The classes are partial, so further
 * members can be added in other declarations of the same type.
 */
using System;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class DeviceEntity
    {
        /// <summary>
        /// Serialized as an attribute of the entity element, not as a child element.
        /// </summary>
        [XmlAttribute] public string token { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class ConfigurationEntity
    {
        [XmlElement(Order=0)] public string Name { get; set; }
        /// <summary>
        /// A plain int, so XmlSerializer always writes UseCount, as 0 when it was never set.
        /// </summary>
        [XmlElement(Order=1)] public int UseCount { get; set; }
        [XmlAttribute] public string token { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IntRange
    {
        [XmlElement(Order=0)] public int Min { get; set; }
        [XmlElement(Order=1)] public int Max { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class FloatRange
    {
        [XmlElement(Order=0)] public float Min { get; set; }
        [XmlElement(Order=1)] public float Max { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class DurationRange
    {
        /// <summary>
        /// Kept as a string with the xsd duration type, so values such as PT10S stay in lexical
        /// form and are not parsed into TimeSpan.
        /// </summary>
        [XmlElement(DataType="duration", Order=0)] public string Min { get; set; }
        [XmlElement(DataType="duration", Order=1)] public string Max { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IntRectangle
    {
        /// <summary>
        /// All four members are attributes, so an IntRectangle serializes as one empty element, for
        /// example with x 0, y 0, width 640 and height 480.
        /// </summary>
        [XmlAttribute] public int x { get; set; }
        [XmlAttribute] public int y { get; set; }
        [XmlAttribute] public int width { get; set; }
        [XmlAttribute] public int height { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IntRectangleRange
    {
        /// <summary>
        /// Each axis and each size has its own IntRange; a null range is left out of the output.
        /// </summary>
        [XmlElement(Order=0)] public IntRange XRange { get; set; }
        [XmlElement(Order=1)] public IntRange YRange { get; set; }
        [XmlElement(Order=2)] public IntRange WidthRange { get; set; }
        [XmlElement(Order=3)] public IntRange HeightRange { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoResolution
    {
        [XmlElement(Order=0)] public int Width { get; set; }
        [XmlElement(Order=1)] public int Height { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IPAddress
    {
        [XmlElement(Order=0)] public IPType Type { get; set; }
        /// <summary>
        /// DataType token makes the serializer treat the text as xsd:token; only an IPv4 member
        /// exists, whatever Type holds.
        /// </summary>
        [XmlElement(DataType="token", Order=1)] public string IPv4Address { get; set; }
    }

    /// <summary>
    /// Enum members serialize by their names, IPv4 and IPv6.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum IPType { IPv4, IPv6 }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NetworkHost { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class BinaryData
    {
        /// <summary>
        /// base64Binary makes the bytes travel as base64 text; a null array leaves the element out.
        /// </summary>
        [XmlElement(DataType="base64Binary", Order=0)] public byte[] Data { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AttachmentData { }
}
