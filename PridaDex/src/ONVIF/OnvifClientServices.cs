/*
 * Declares the WCF contracts and XML-serialized types used to talk to an ONVIF device over SOAP
 * with XmlSerializer. The device service's GetCapabilities reply carries the media capabilities,
 * whose XAddr is the media service address in ONVIF. The media service's GetProfiles lists
 * profiles with their token and video encoder settings, and GetStreamUri takes one profile's token
 * plus a stream setup and returns the stream URI. Every data type carries the ONVIF schema
 * namespace, so the element names and namespaces must match the device's XML for fields to be
 * filled.
 */
namespace PridaDex.ONVIF {
    using System.ServiceModel;
    using System.Xml.Serialization;

    // The parts of the ONVIF device and media services that OnvifClient calls, in the style of a
    // generated service reference (names, namespaces and actions as in devicemgmt.wsdl, media.wsdl
    // and onvif.xsd).

    [ServiceContract(Namespace="http://www.onvif.org/ver10/device/wsdl", ConfigurationName="PridaDex.ONVIF.Device")]
    [XmlSerializerFormat(SupportFaults=true)]
    public interface Device {

        /// <summary>
        /// The Action header must be the ONVIF action URI, which the device uses to pick the
        /// operation.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetCapabilities", ReplyAction="*")]
        GetCapabilitiesResponse GetCapabilities(GetCapabilitiesRequest request);
    }

    [ServiceContract(Namespace="http://www.onvif.org/ver10/media/wsdl", ConfigurationName="PridaDex.ONVIF.Media")]
    [XmlSerializerFormat(SupportFaults=true)]
    public interface Media {

        /// <summary>
        /// GetProfilesRequest has no body members, so the request body is just an empty GetProfiles
        /// wrapper element.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetProfiles", ReplyAction="*")]
        GetProfilesResponse GetProfiles(GetProfilesRequest request);

        /// <summary>
        /// A plain operation rather than a message contract: the two parameters become StreamSetup
        /// and ProfileToken elements inside the wrapper, and the return value is read from the
        /// MediaUri element.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetStreamUri", ReplyAction="*")]
        [return: MessageParameter(Name="MediaUri")]
        MediaUri GetStreamUri(StreamSetup StreamSetup, string ProfileToken);
    }

    [MessageContract(WrapperName="GetCapabilities", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCapabilitiesRequest {

        /// <summary>
        /// XmlElement makes each array item its own Category element with no enclosing array
        /// element.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("Category")]
        public CapabilityCategory[] Category;
    }

    [MessageContract(WrapperName="GetCapabilitiesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCapabilitiesResponse {

        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        public Capabilities Capabilities;
    }

    [MessageContract(WrapperName="GetProfiles", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetProfilesRequest {
    }

    [MessageContract(WrapperName="GetProfilesResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetProfilesResponse {

        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Profiles")]
        public Profile[] Profiles;
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Capabilities {
        /// <summary>
        /// Only the media capabilities are mapped; XmlSerializer skips other elements in the reply
        /// by default.
        /// </summary>
        public MediaCapabilities Media { get; set; }
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MediaCapabilities {

        /// <summary>
        /// The anyURI value is kept as a plain string.
        /// </summary>
        [XmlElement(DataType="anyURI")]
        public string XAddr { get; set; }
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Profile {
        public string Name { get; set; }
        public VideoEncoderConfiguration VideoEncoderConfiguration { get; set; }

        /// <summary>
        /// Read from the token attribute of the Profile element; this is the value GetStreamUri
        /// expects as ProfileToken.
        /// </summary>
        [XmlAttribute]
        public string token { get; set; }
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoEncoderConfiguration {
        /// <summary>
        /// XmlSerializer throws when the element text matches none of the VideoEncoding names.
        /// </summary>
        public VideoEncoding Encoding { get; set; }
        public VideoResolution Resolution { get; set; }
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum VideoEncoding {
        JPEG,
        MPEG4,
        H264,
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoResolution {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class StreamSetup {
        public StreamType Stream { get; set; }
        public Transport Transport { get; set; }
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum StreamType {
        /// <summary>
        /// XmlEnum maps each member to the hyphenated value the schema uses.
        /// </summary>
        [XmlEnum("RTP-Unicast")]
        RTPUnicast,
        [XmlEnum("RTP-Multicast")]
        RTPMulticast,
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Transport {
        public TransportProtocol Protocol { get; set; }
        /// <summary>
        /// A nested Transport; when it is null, XmlSerializer writes no Tunnel element.
        /// </summary>
        public Transport Tunnel { get; set; }
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum TransportProtocol {
        UDP,
        TCP,
        RTSP,
        HTTP,
    }

    [XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MediaUri {

        [XmlElement(DataType="anyURI")]
        public string Uri { get; set; }
    }
}
