/*
 * Declares the XML data types carried by the media service messages, with XmlSerializer attributes
 * fixing each member's name, namespace, and position. Media-service capability types are placed in
 * the media WSDL namespace, and profiles, configurations, sources, and options are placed in the
 * shared schema namespace. Optional attributes follow the XSpecified pattern: a value is written
 * only when its companion Specified flag is true, and reading the attribute sets that flag.
 * Element members carry explicit Order values that fix their sequence within the parent. Many
 * configuration and source types derive from ConfigurationEntity or DeviceEntity.
 */
using System;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    // ---- media service (trt) types
    [Serializable, XmlType(TypeName="Capabilities", Namespace="http://www.onvif.org/ver10/media/wsdl")]
    public partial class Capabilities2
    {
        /// <summary>
        /// Order 0 and 1 put ProfileCapabilities before StreamingCapabilities. The bool flags below
        /// are attributes, so they sit on the element itself and take no part in the element order.
        /// </summary>
        [XmlElement(Order=0)] public ProfileCapabilities1 ProfileCapabilities { get; set; }
        [XmlElement(Order=1)] public StreamingCapabilities StreamingCapabilities { get; set; }
        /// <summary>
        /// Written only when SnapshotUriSpecified is true. If the flag stays false, the attribute
        /// is omitted even when SnapshotUri is true, so setting one without the other has no
        /// visible effect.
        /// </summary>
        [XmlAttribute] public bool SnapshotUri { get; set; }
        /// <summary>
        /// XmlIgnore keeps the flag out of the XML. XmlSerializer still pairs it with SnapshotUri
        /// by the XSpecified naming rule and sets it to true when the attribute is present in
        /// parsed input.
        /// </summary>
        [XmlIgnore] public bool SnapshotUriSpecified { get; set; }
        [XmlAttribute] public bool Rotation { get; set; }
        [XmlIgnore] public bool RotationSpecified { get; set; }
        [XmlAttribute] public bool VideoSourceMode { get; set; }
        [XmlIgnore] public bool VideoSourceModeSpecified { get; set; }
        [XmlAttribute] public bool OSD { get; set; }
        [XmlIgnore] public bool OSDSpecified { get; set; }
        /// <summary>
        /// Each remaining flag pairs with its own Specified property. A missing attribute reads as
        /// false with Specified false, which code can tell apart from an explicit false.
        /// </summary>
        [XmlAttribute] public bool EXICompression { get; set; }
        [XmlIgnore] public bool EXICompressionSpecified { get; set; }
    }

    [Serializable, XmlType(TypeName="ProfileCapabilities", Namespace="http://www.onvif.org/ver10/media/wsdl")]
    public partial class ProfileCapabilities1
    {
        /// <summary>
        /// Example: MaximumNumberOfProfiles = 4 with the Specified flag true writes
        /// MaximumNumberOfProfiles="4". With the flag false, the attribute is left out and a reader
        /// sees 0.
        /// </summary>
        [XmlAttribute] public int MaximumNumberOfProfiles { get; set; }
        [XmlIgnore] public bool MaximumNumberOfProfilesSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/media/wsdl")]
    public partial class StreamingCapabilities
    {
        /// <summary>
        /// The RTP transport flags work like the capability flags above: each one is written only
        /// when its Specified partner is set.
        /// </summary>
        [XmlAttribute] public bool RTPMulticast { get; set; }
        [XmlIgnore] public bool RTPMulticastSpecified { get; set; }
        [XmlAttribute] public bool RTP_TCP { get; set; }
        [XmlIgnore] public bool RTP_TCPSpecified { get; set; }
        [XmlAttribute] public bool RTP_RTSP_TCP { get; set; }
        [XmlIgnore] public bool RTP_RTSP_TCPSpecified { get; set; }
        [XmlAttribute] public bool NonAggregateControl { get; set; }
        [XmlIgnore] public bool NonAggregateControlSpecified { get; set; }
        [XmlAttribute] public bool NoRTSPStreaming { get; set; }
        [XmlIgnore] public bool NoRTSPStreamingSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/media/wsdl")]
    public partial class VideoSourceMode { }

    // ---- profiles and configurations (tt)
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Profile
    {
        /// <summary>
        /// Name comes first, then the seven configuration slots in a fixed order. A null
        /// configuration property is omitted rather than written as an empty element.
        /// </summary>
        [XmlElement(Order=0)] public string Name { get; set; }
        [XmlElement(Order=1)] public VideoSourceConfiguration VideoSourceConfiguration { get; set; }
        [XmlElement(Order=2)] public AudioSourceConfiguration AudioSourceConfiguration { get; set; }
        [XmlElement(Order=3)] public VideoEncoderConfiguration VideoEncoderConfiguration { get; set; }
        [XmlElement(Order=4)] public AudioEncoderConfiguration AudioEncoderConfiguration { get; set; }
        [XmlElement(Order=5)] public VideoAnalyticsConfiguration VideoAnalyticsConfiguration { get; set; }
        /// <summary>
        /// PTZConfiguration is the same type the PTZ contract returns from GetConfiguration.
        /// </summary>
        [XmlElement(Order=6)] public PTZConfiguration PTZConfiguration { get; set; }
        [XmlElement(Order=7)] public MetadataConfiguration MetadataConfiguration { get; set; }
        /// <summary>
        /// token is written as an XML attribute on the Profile element, not as a child element.
        /// </summary>
        [XmlAttribute] public string token { get; set; }
        /// <summary>
        /// The @ escape is required because fixed is a C# keyword. The XML attribute name is plain
        /// fixed, and it is written only when fixedSpecified is true.
        /// </summary>
        [XmlAttribute] public bool @fixed { get; set; }
        [XmlIgnore] public bool fixedSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoSourceConfiguration : ConfigurationEntity
    {
        /// <summary>
        /// XmlSerializer writes base-class members first, so SourceToken and Bounds follow whatever
        /// ConfigurationEntity contributes.
        /// </summary>
        [XmlElement(Order=0)] public string SourceToken { get; set; }
        [XmlElement(Order=1)] public IntRectangle Bounds { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoEncoderConfiguration : ConfigurationEntity
    {
        /// <summary>
        /// Encoding is a non-nullable enum, so it is always written. When never set, it is JPEG,
        /// the first member.
        /// </summary>
        [XmlElement(Order=0)] public VideoEncoding Encoding { get; set; }
        [XmlElement(Order=1)] public VideoResolution Resolution { get; set; }
        /// <summary>
        /// Quality has no Specified partner, so it is always written, as 0 if never set.
        /// </summary>
        [XmlElement(Order=2)] public float Quality { get; set; }
        [XmlElement(Order=3)] public VideoRateControl RateControl { get; set; }
        /// <summary>
        /// MPEG4 and H264 are separate optional children; each one is omitted when null, whatever
        /// Encoding says.
        /// </summary>
        [XmlElement(Order=4)] public Mpeg4Configuration MPEG4 { get; set; }
        [XmlElement(Order=5)] public H264Configuration H264 { get; set; }
        [XmlElement(Order=6)] public MulticastConfiguration Multicast { get; set; }
        /// <summary>
        /// DataType duration types the string as xs:duration, held as text such as PT60S for sixty
        /// seconds.
        /// </summary>
        [XmlElement(DataType="duration", Order=7)] public string SessionTimeout { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioSourceConfiguration : ConfigurationEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioEncoderConfiguration : ConfigurationEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoAnalyticsConfiguration : ConfigurationEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MetadataConfiguration : ConfigurationEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioOutputConfiguration : ConfigurationEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioDecoderConfiguration : ConfigurationEntity { }

    /// <summary>
    /// XmlSerializer writes the member name as element text, for example H264. Input text that
    /// matches no member makes deserialization fail.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum VideoEncoding { JPEG, MPEG4, H264 }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoRateControl
    {
        /// <summary>
        /// All three limits are plain ints without Specified partners, so each is always present,
        /// as 0 when unset.
        /// </summary>
        [XmlElement(Order=0)] public int FrameRateLimit { get; set; }
        [XmlElement(Order=1)] public int EncodingInterval { get; set; }
        [XmlElement(Order=2)] public int BitrateLimit { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Mpeg4Configuration
    {
        /// <summary>
        /// GovLength precedes Mpeg4Profile, matching the layout of H264Configuration below.
        /// </summary>
        [XmlElement(Order=0)] public int GovLength { get; set; }
        [XmlElement(Order=1)] public Mpeg4Profile Mpeg4Profile { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class H264Configuration
    {
        [XmlElement(Order=0)] public int GovLength { get; set; }
        [XmlElement(Order=1)] public H264Profile H264Profile { get; set; }
    }

    /// <summary>
    /// Written as text by member name. The declaration order also gives numeric values 0 to 3.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum H264Profile { Baseline, Main, Extended, High }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MulticastConfiguration
    {
        /// <summary>
        /// Port, TTL, and AutoStart are value types and are always written, after Address.
        /// </summary>
        [XmlElement(Order=0)] public IPAddress Address { get; set; }
        [XmlElement(Order=1)] public int Port { get; set; }
        [XmlElement(Order=2)] public int TTL { get; set; }
        [XmlElement(Order=3)] public bool AutoStart { get; set; }
    }

    // ---- sources and outputs
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoSource : DeviceEntity
    {
        /// <summary>
        /// Framerate precedes Resolution, and both come after DeviceEntity's members.
        /// </summary>
        [XmlElement(Order=0)] public float Framerate { get; set; }
        [XmlElement(Order=1)] public VideoResolution Resolution { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioSource : DeviceEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioOutput : DeviceEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class OSDConfiguration : DeviceEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class OSDConfigurationOptions { }

    // ---- options
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoSourceConfigurationOptions
    {
        [XmlElement(Order=0)] public IntRectangleRange BoundsRange { get; set; }
        /// <summary>
        /// XmlElement on the array writes each token as a repeated VideoSourceTokensAvailable
        /// element with no wrapper; a null or empty array writes none.
        /// </summary>
        [XmlElement("VideoSourceTokensAvailable", Order=1)] public string[] VideoSourceTokensAvailable { get; set; }
        [XmlElement(Order=2)] public VideoSourceConfigurationOptionsExtension Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoSourceConfigurationOptionsExtension
    {
        /// <summary>
        /// Order values start at 1 here. Only their relative order matters, so Rotate precedes
        /// Extension.
        /// </summary>
        [XmlElement(Order=1)] public RotateOptions Rotate { get; set; }
        [XmlElement(Order=2)] public VideoSourceConfigurationOptionsExtension2 Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoSourceConfigurationOptionsExtension2 { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class RotateOptions
    {
        /// <summary>
        /// Unlike the XmlElement arrays in this file, XmlArray adds a container. Degrees 0, 90, and
        /// 180 give one DegreeList element holding three Items elements.
        /// </summary>
        [XmlArray(Order=1), XmlArrayItem("Items", IsNullable=false)] public int[] DegreeList { get; set; }
        [XmlElement(Order=2)] public RotateOptionsExtension Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class RotateOptionsExtension { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoEncoderConfigurationOptions
    {
        /// <summary>
        /// Orders 0, 2, and 3 leave a gap at 1. XmlSerializer sorts by value, so the written order
        /// is QualityRange, MPEG4, H264.
        /// </summary>
        [XmlElement(Order=0)] public IntRange QualityRange { get; set; }
        [XmlElement(Order=2)] public Mpeg4Options MPEG4 { get; set; }
        [XmlElement(Order=3)] public H264Options H264 { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class H264Options
    {
        /// <summary>
        /// Each resolution is repeated directly under the H264 element, ahead of the three ranges.
        /// </summary>
        [XmlElement("ResolutionsAvailable", Order=0)] public VideoResolution[] ResolutionsAvailable { get; set; }
        [XmlElement(Order=1)] public IntRange GovLengthRange { get; set; }
        [XmlElement(Order=2)] public IntRange FrameRateRange { get; set; }
        [XmlElement(Order=3)] public IntRange EncodingIntervalRange { get; set; }
        /// <summary>
        /// Each supported profile is its own H264ProfilesSupported element, whose text is the enum
        /// member name.
        /// </summary>
        [XmlElement("H264ProfilesSupported", Order=4)] public H264Profile[] H264ProfilesSupported { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Mpeg4Options
    {
        /// <summary>
        /// Mirrors H264Options, with Mpeg4Profile values in place of H264Profile.
        /// </summary>
        [XmlElement("ResolutionsAvailable", Order=0)] public VideoResolution[] ResolutionsAvailable { get; set; }
        [XmlElement(Order=1)] public IntRange GovLengthRange { get; set; }
        [XmlElement(Order=2)] public IntRange FrameRateRange { get; set; }
        [XmlElement(Order=3)] public IntRange EncodingIntervalRange { get; set; }
        [XmlElement("Mpeg4ProfilesSupported", Order=4)] public Mpeg4Profile[] Mpeg4ProfilesSupported { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioSourceConfigurationOptions { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioEncoderConfigurationOptions { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MetadataConfigurationOptions { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioOutputConfigurationOptions { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class AudioDecoderConfigurationOptions { }

    // ---- streaming
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class StreamSetup { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MediaUri
    {
        /// <summary>
        /// anyURI types the string for the schema; it is held and written as text.
        /// </summary>
        [XmlElement(DataType="anyURI", Order=0)] public string Uri { get; set; }
        /// <summary>
        /// Both invalidation flags are always written and are false unless set.
        /// </summary>
        [XmlElement(Order=1)] public bool InvalidAfterConnect { get; set; }
        [XmlElement(Order=2)] public bool InvalidAfterReboot { get; set; }
        /// <summary>
        /// A duration string, in the same form as SessionTimeout.
        /// </summary>
        [XmlElement(DataType="duration", Order=3)] public string Timeout { get; set; }
    }
}
