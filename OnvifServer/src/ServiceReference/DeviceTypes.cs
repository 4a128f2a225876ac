/*
 * Declares the data contracts that XmlSerializer maps to and from ONVIF device-management SOAP
 * payloads: capability sets, network settings, system and date/time records, discovery scopes,
 * users and relay types. Types sit in one of two XML namespaces. The device WSDL namespace holds
 * Service, DeviceServiceCapabilities and its parts, whose capability flags are attributes. The
 * common schema namespace holds the GetCapabilities tree and the rest, whose flags are mostly
 * child elements. Where a schema type name repeats, the C# class gets a trailing 1 and XmlType
 * restores the XML name. Optional scalars use the serializer's XxxSpecified convention, Order
 * values fix element sequence, and no type holds logic or shared state.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    // ---- device service (tds) types
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/device/wsdl")]
    public partial class Service
    {
        /// <summary>
        /// Order fixes the child sequence as Namespace, XAddr, Capabilities, Version, then any
        /// extra elements. Once one element member of a class carries Order, XmlSerializer requires
        /// it on every element member of that class, or it throws InvalidOperationException when
        /// the serializer is built.
        /// </summary>
        [XmlElement(DataType="anyURI", Order=0)] public string Namespace { get; set; }
        [XmlElement(DataType="anyURI", Order=1)] public string XAddr { get; set; }
        /// <summary>
        /// Capabilities is a raw XmlElement, so whatever subtree is assigned is written verbatim
        /// and read back untyped rather than parsed into DeviceServiceCapabilities.
        /// </summary>
        [XmlElement(Order=2)] public XmlElement Capabilities { get; set; }
        [XmlElement(Order=3)] public OnvifVersion Version { get; set; }
        /// <summary>
        /// On read, Any collects child elements that match no named member. On write, they are
        /// emitted after Version, so unknown extensions survive a round trip.
        /// </summary>
        [XmlAnyElement(Order=4)] public XmlElement[] Any { get; set; }
        /// <summary>
        /// AnyAttr does the same for attributes on the Service element that no property claims.
        /// </summary>
        [XmlAnyAttribute] public XmlAttribute[] AnyAttr { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/device/wsdl")]
    public partial class DeviceServiceCapabilities
    {
        /// <summary>
        /// Each of the four sections is a reference, and XmlSerializer skips a null element
        /// reference, so only the sections that were assigned appear in the output.
        /// </summary>
        [XmlElement(Order=0)] public NetworkCapabilities Network { get; set; }
        [XmlElement(Order=1)] public SecurityCapabilities Security { get; set; }
        [XmlElement(Order=2)] public SystemCapabilities System { get; set; }
        [XmlElement(Order=3)] public MiscCapabilities Misc { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/device/wsdl")]
    public partial class NetworkCapabilities
    {
        /// <summary>
        /// Every flag here is an XML attribute paired with an XmlIgnore'd XxxSpecified bool. The
        /// serializer writes the attribute only when its Specified flag is true, and sets that flag
        /// when it reads the attribute. Example: IPFilter = true with IPFilterSpecified left false
        /// writes no IPFilter attribute. Setting both writes IPFilter="true".
        /// </summary>
        [XmlAttribute] public bool IPFilter { get; set; }
        /// <summary>
        /// The Specified flag never appears in XML and defaults to false, so a new
        /// NetworkCapabilities serializes with no attributes at all.
        /// </summary>
        [XmlIgnore] public bool IPFilterSpecified { get; set; }
        [XmlAttribute] public bool ZeroConfiguration { get; set; }
        [XmlIgnore] public bool ZeroConfigurationSpecified { get; set; }
        [XmlAttribute] public bool IPVersion6 { get; set; }
        [XmlIgnore] public bool IPVersion6Specified { get; set; }
        [XmlAttribute] public bool DynDNS { get; set; }
        [XmlIgnore] public bool DynDNSSpecified { get; set; }
        [XmlAttribute] public bool Dot11Configuration { get; set; }
        [XmlIgnore] public bool Dot11ConfigurationSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/device/wsdl")]
    public partial class SecurityCapabilities
    {
        /// <summary>
        /// The explicit name gives the attribute TLS1.0, a name a C# identifier cannot hold. TLS10
        /// is only the CLR-side name, and the same holds for TLS1.1, TLS1.2 and X.509Token below.
        /// </summary>
        [XmlAttribute("TLS1.0")] public bool TLS10 { get; set; }
        [XmlIgnore] public bool TLS10Specified { get; set; }
        [XmlAttribute("TLS1.1")] public bool TLS11 { get; set; }
        [XmlIgnore] public bool TLS11Specified { get; set; }
        [XmlAttribute("TLS1.2")] public bool TLS12 { get; set; }
        [XmlIgnore] public bool TLS12Specified { get; set; }
        [XmlAttribute] public bool OnboardKeyGeneration { get; set; }
        [XmlIgnore] public bool OnboardKeyGenerationSpecified { get; set; }
        [XmlAttribute] public bool AccessPolicyConfig { get; set; }
        [XmlIgnore] public bool AccessPolicyConfigSpecified { get; set; }
        [XmlAttribute] public bool DefaultAccessPolicy { get; set; }
        [XmlIgnore] public bool DefaultAccessPolicySpecified { get; set; }
        [XmlAttribute] public bool Dot1X { get; set; }
        [XmlIgnore] public bool Dot1XSpecified { get; set; }
        [XmlAttribute] public bool RemoteUserHandling { get; set; }
        [XmlIgnore] public bool RemoteUserHandlingSpecified { get; set; }
        [XmlAttribute("X.509Token")] public bool X509Token { get; set; }
        [XmlIgnore] public bool X509TokenSpecified { get; set; }
        [XmlAttribute] public bool SAMLToken { get; set; }
        [XmlIgnore] public bool SAMLTokenSpecified { get; set; }
        [XmlAttribute] public bool KerberosToken { get; set; }
        [XmlIgnore] public bool KerberosTokenSpecified { get; set; }
        [XmlAttribute] public bool UsernameToken { get; set; }
        [XmlIgnore] public bool UsernameTokenSpecified { get; set; }
        [XmlAttribute] public bool HttpDigest { get; set; }
        [XmlIgnore] public bool HttpDigestSpecified { get; set; }
        [XmlAttribute] public bool RELToken { get; set; }
        [XmlIgnore] public bool RELTokenSpecified { get; set; }
        /// <summary>
        /// An int[] attribute is written as one space-separated list, so {1, 13} becomes "1 13". It
        /// has no Specified pair, and a null array leaves the attribute out.
        /// </summary>
        [XmlAttribute] public int[] SupportedEAPMethods { get; set; }
        /// <summary>
        /// Limits also use Specified, so zero and absent stay distinct. MaxUsers = 0 with
        /// MaxUsersSpecified true writes MaxUsers="0", while a false flag omits the attribute.
        /// </summary>
        [XmlAttribute] public int MaxUsers { get; set; }
        [XmlIgnore] public bool MaxUsersSpecified { get; set; }
        [XmlAttribute] public int MaxUserNameLength { get; set; }
        [XmlIgnore] public bool MaxUserNameLengthSpecified { get; set; }
        [XmlAttribute] public int MaxPasswordLength { get; set; }
        [XmlIgnore] public bool MaxPasswordLengthSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/device/wsdl")]
    public partial class SystemCapabilities
    {
        /// <summary>
        /// The attribute/Specified pairing matches NetworkCapabilities. The Http-prefixed flags sit
        /// on this same element, whereas the schema-namespace SystemCapabilities1 places them in an
        /// Extension child.
        /// </summary>
        [XmlAttribute] public bool DiscoveryResolve { get; set; }
        [XmlIgnore] public bool DiscoveryResolveSpecified { get; set; }
        [XmlAttribute] public bool DiscoveryBye { get; set; }
        [XmlIgnore] public bool DiscoveryByeSpecified { get; set; }
        [XmlAttribute] public bool RemoteDiscovery { get; set; }
        [XmlIgnore] public bool RemoteDiscoverySpecified { get; set; }
        [XmlAttribute] public bool SystemBackup { get; set; }
        [XmlIgnore] public bool SystemBackupSpecified { get; set; }
        [XmlAttribute] public bool SystemLogging { get; set; }
        [XmlIgnore] public bool SystemLoggingSpecified { get; set; }
        [XmlAttribute] public bool FirmwareUpgrade { get; set; }
        [XmlIgnore] public bool FirmwareUpgradeSpecified { get; set; }
        [XmlAttribute] public bool HttpFirmwareUpgrade { get; set; }
        [XmlIgnore] public bool HttpFirmwareUpgradeSpecified { get; set; }
        [XmlAttribute] public bool HttpSystemBackup { get; set; }
        [XmlIgnore] public bool HttpSystemBackupSpecified { get; set; }
        [XmlAttribute] public bool HttpSystemLogging { get; set; }
        [XmlIgnore] public bool HttpSystemLoggingSpecified { get; set; }
        [XmlAttribute] public bool HttpSupportInformation { get; set; }
        [XmlIgnore] public bool HttpSupportInformationSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/device/wsdl")]
    public partial class MiscCapabilities
    {
        /// <summary>
        /// A string[] attribute is also written as a space-separated list, so an entry that
        /// contains a space comes back as two entries when the XML is read.
        /// </summary>
        [XmlAttribute] public string[] AuxiliaryCommands { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/device/wsdl")]
    public partial class StorageConfiguration : DeviceEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/device/wsdl")]
    public partial class StorageConfigurationData { }

    // ---- tt:Capabilities (GetCapabilities)
    [Serializable, XmlType(TypeName="Capabilities", Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Capabilities1
    {
        /// <summary>
        /// XmlType gives this class the schema type name Capabilities. Order only sorts, so the
        /// jump from 2 to 4 emits nothing between Events and Media.
        /// </summary>
        [XmlElement(Order=1)] public DeviceCapabilities Device { get; set; }
        [XmlElement(Order=2)] public EventCapabilities Events { get; set; }
        [XmlElement(Order=4)] public MediaCapabilities Media { get; set; }
        [XmlElement(Order=5)] public PTZCapabilities PTZ { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class DeviceCapabilities
    {
        /// <summary>
        /// Sections use the schema-namespace classes with the 1 suffix, and XAddr is always the
        /// first child.
        /// </summary>
        [XmlElement(DataType="anyURI", Order=0)] public string XAddr { get; set; }
        [XmlElement(Order=1)] public NetworkCapabilities1 Network { get; set; }
        [XmlElement(Order=2)] public SystemCapabilities1 System { get; set; }
        [XmlElement(Order=3)] public IOCapabilities IO { get; set; }
        [XmlElement(Order=4)] public SecurityCapabilities1 Security { get; set; }
        /// <summary>
        /// DeviceCapabilitiesExtension declares no members here, so a non-null Extension writes an
        /// empty element and a null one writes nothing.
        /// </summary>
        [XmlElement(Order=5)] public DeviceCapabilitiesExtension Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class DeviceCapabilitiesExtension { }

    [Serializable, XmlType(TypeName="NetworkCapabilities", Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NetworkCapabilities1
    {
        /// <summary>
        /// These are the same network flags as NetworkCapabilities, but as child elements in schema
        /// order. Each Specified flag still decides whether its element is written.
        /// Dot11Configuration moves into the Extension child.
        /// </summary>
        [XmlElement(Order=0)] public bool IPFilter { get; set; }
        [XmlIgnore] public bool IPFilterSpecified { get; set; }
        [XmlElement(Order=1)] public bool ZeroConfiguration { get; set; }
        [XmlIgnore] public bool ZeroConfigurationSpecified { get; set; }
        [XmlElement(Order=2)] public bool IPVersion6 { get; set; }
        [XmlIgnore] public bool IPVersion6Specified { get; set; }
        [XmlElement(Order=3)] public bool DynDNS { get; set; }
        [XmlIgnore] public bool DynDNSSpecified { get; set; }
        [XmlElement(Order=4)] public NetworkCapabilitiesExtension Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NetworkCapabilitiesExtension
    {
        /// <summary>
        /// Numbering starts at 1 rather than 0, which is harmless because Order values are only
        /// compared with each other.
        /// </summary>
        [XmlElement(Order=1)] public bool Dot11Configuration { get; set; }
        [XmlIgnore] public bool Dot11ConfigurationSpecified { get; set; }
    }

    [Serializable, XmlType(TypeName="SystemCapabilities", Namespace="http://www.onvif.org/ver10/schema")]
    public partial class SystemCapabilities1
    {
        /// <summary>
        /// These bools have no Specified pair, so each is always written, false included. A freshly
        /// built SystemCapabilities1 emits six false elements plus whichever of SupportedVersions
        /// and Extension are non-null.
        /// </summary>
        [XmlElement(Order=0)] public bool DiscoveryResolve { get; set; }
        [XmlElement(Order=1)] public bool DiscoveryBye { get; set; }
        [XmlElement(Order=2)] public bool RemoteDiscovery { get; set; }
        [XmlElement(Order=3)] public bool SystemBackup { get; set; }
        [XmlElement(Order=4)] public bool SystemLogging { get; set; }
        [XmlElement(Order=5)] public bool FirmwareUpgrade { get; set; }
        /// <summary>
        /// An array under XmlElement has no wrapper: each OnvifVersion becomes its own sibling
        /// SupportedVersions element. Two entries give two SupportedVersions elements, each holding
        /// Major and Minor.
        /// </summary>
        [XmlElement("SupportedVersions", Order=6)] public OnvifVersion[] SupportedVersions { get; set; }
        [XmlElement(Order=7)] public SystemCapabilitiesExtension Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class SystemCapabilitiesExtension
    {
        /// <summary>
        /// All four Http flags are always written whenever the Extension object itself is non-null.
        /// </summary>
        [XmlElement(Order=1)] public bool HttpFirmwareUpgrade { get; set; }
        [XmlElement(Order=2)] public bool HttpSystemBackup { get; set; }
        [XmlElement(Order=3)] public bool HttpSystemLogging { get; set; }
        [XmlElement(Order=4)] public bool HttpSupportInformation { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class OnvifVersion
    {
        /// <summary>
        /// Both Service.Version and SystemCapabilities1.SupportedVersions use this type. Version
        /// 2.6 is written as Major 2 followed by Minor 6.
        /// </summary>
        [XmlElement(Order=0)] public int Major { get; set; }
        [XmlElement(Order=1)] public int Minor { get; set; }
    }

    [Serializable, XmlType(TypeName="SecurityCapabilities", Namespace="http://www.onvif.org/ver10/schema")]
    public partial class SecurityCapabilities1
    {
        /// <summary>
        /// TLS1.1 and TLS1.2 lead here, while TLS1.0 lives in Extension. None of the eight bools
        /// has a Specified pair, so all are always written.
        /// </summary>
        [XmlElement("TLS1.1", Order=0)] public bool TLS11 { get; set; }
        [XmlElement("TLS1.2", Order=1)] public bool TLS12 { get; set; }
        [XmlElement(Order=2)] public bool OnboardKeyGeneration { get; set; }
        [XmlElement(Order=3)] public bool AccessPolicyConfig { get; set; }
        [XmlElement("X.509Token", Order=4)] public bool X509Token { get; set; }
        [XmlElement(Order=5)] public bool SAMLToken { get; set; }
        [XmlElement(Order=6)] public bool KerberosToken { get; set; }
        [XmlElement(Order=7)] public bool RELToken { get; set; }
        /// <summary>
        /// Order jumps from 7 to 9, which changes nothing in the output because only relative order
        /// counts.
        /// </summary>
        [XmlElement(Order=9)] public SecurityCapabilitiesExtension Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class SecurityCapabilitiesExtension
    {
        /// <summary>
        /// TLS1.0 is written, even as false, whenever SecurityCapabilities1.Extension is set.
        /// </summary>
        [XmlElement("TLS1.0", Order=0)] public bool TLS10 { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IOCapabilities
    {
        /// <summary>
        /// The connector counts use Specified. InputConnectors = 0 with InputConnectorsSpecified
        /// true writes a 0 element, while a false flag omits it.
        /// </summary>
        [XmlElement(Order=0)] public int InputConnectors { get; set; }
        [XmlIgnore] public bool InputConnectorsSpecified { get; set; }
        [XmlElement(Order=1)] public int RelayOutputs { get; set; }
        [XmlIgnore] public bool RelayOutputsSpecified { get; set; }
        [XmlElement(Order=2)] public IOCapabilitiesExtension Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IOCapabilitiesExtension
    {
        [XmlElement(Order=1)] public bool Auxiliary { get; set; }
        [XmlIgnore] public bool AuxiliarySpecified { get; set; }
        /// <summary>
        /// Unlike the attribute list in MiscCapabilities, each command here is a separate repeated
        /// element. A value containing spaces therefore reads back as one entry.
        /// </summary>
        [XmlElement("AuxiliaryCommands", Order=2)] public string[] AuxiliaryCommands { get; set; }
        [XmlElement(Order=3)] public IOCapabilitiesExtension2 Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IOCapabilitiesExtension2 { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MediaCapabilities
    {
        /// <summary>
        /// Order runs 0, 1, 3, so StreamingCapabilities is followed directly by Extension.
        /// </summary>
        [XmlElement(DataType="anyURI", Order=0)] public string XAddr { get; set; }
        [XmlElement(Order=1)] public RealTimeStreamingCapabilities StreamingCapabilities { get; set; }
        [XmlElement(Order=3)] public MediaCapabilitiesExtension Extension { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class RealTimeStreamingCapabilities
    {
        /// <summary>
        /// All three transport flags are optional through their Specified pairs, so a new object
        /// writes an empty StreamingCapabilities element.
        /// </summary>
        [XmlElement(Order=0)] public bool RTPMulticast { get; set; }
        [XmlIgnore] public bool RTPMulticastSpecified { get; set; }
        [XmlElement(Order=1)] public bool RTP_TCP { get; set; }
        [XmlIgnore] public bool RTP_TCPSpecified { get; set; }
        [XmlElement(Order=2)] public bool RTP_RTSP_TCP { get; set; }
        [XmlIgnore] public bool RTP_RTSP_TCPSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class MediaCapabilitiesExtension
    {
        [XmlElement(Order=0)] public ProfileCapabilities ProfileCapabilities { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class ProfileCapabilities
    {
        /// <summary>
        /// This count has no Specified pair, so it is always written when ProfileCapabilities is
        /// set, and it defaults to 0.
        /// </summary>
        [XmlElement(Order=0)] public int MaximumNumberOfProfiles { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PTZCapabilities
    {
        /// <summary>
        /// XAddr is the only member, and a null string omits the element.
        /// </summary>
        [XmlElement(DataType="anyURI", Order=0)] public string XAddr { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class EventCapabilities
    {
        /// <summary>
        /// The three support flags have no Specified pairs, so each is written even when false.
        /// </summary>
        [XmlElement(DataType="anyURI", Order=0)] public string XAddr { get; set; }
        [XmlElement(Order=1)] public bool WSSubscriptionPolicySupport { get; set; }
        [XmlElement(Order=2)] public bool WSPullPointSupport { get; set; }
        [XmlElement(Order=3)] public bool WSPausableSubscriptionManagerInterfaceSupport { get; set; }
    }

    /// <summary>
    /// The serializer writes enum members by their names, so All, Analytics and so on appear
    /// verbatim. An unset field holds the zero value, All.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum CapabilityCategory { All, Analytics, Device, Events, Imaging, Media, PTZ }

    // ---- network
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class HostnameInformation
    {
        [XmlElement(Order=0)] public bool FromDHCP { get; set; }
        /// <summary>
        /// DataType token maps the string to xs:token.
        /// </summary>
        [XmlElement(DataType="token", Order=1)] public string Name { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NTPInformation
    {
        /// <summary>
        /// Only FromDHCP is declared, so the element carries a single child.
        /// </summary>
        [XmlElement(Order=0)] public bool FromDHCP { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class DNSInformation
    {
        /// <summary>
        /// Order runs 0, 2, 3. The two arrays are written as flat repeated DNSFromDHCP and
        /// DNSManual elements with no wrapper, and a null array writes none.
        /// </summary>
        [XmlElement(Order=0)] public bool FromDHCP { get; set; }
        [XmlElement("DNSFromDHCP", Order=2)] public IPAddress[] DNSFromDHCP { get; set; }
        [XmlElement("DNSManual", Order=3)] public IPAddress[] DNSManual { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class DynamicDNSInformation
    {
        /// <summary>
        /// The enum's zero value is NoUpdate, so an unset Type serializes as NoUpdate.
        /// </summary>
        [XmlElement(Order=0)] public DynamicDNSType Type { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum DynamicDNSType { NoUpdate, ClientUpdates, ServerUpdates }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class PrefixedIPv4Address
    {
        /// <summary>
        /// The address and its prefix are separate elements. A /24 network is written with
        /// PrefixLength 24 beside the Address token.
        /// </summary>
        [XmlElement(DataType="token", Order=0)] public string Address { get; set; }
        [XmlElement(Order=1)] public int PrefixLength { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NetworkInterface : DeviceEntity
    {
        /// <summary>
        /// NetworkInterface derives from DeviceEntity. Enabled uses Order 0 and IPv4 uses Order 3,
        /// so they are written in that order.
        /// </summary>
        [XmlElement(Order=0)] public bool Enabled { get; set; }
        [XmlElement(Order=3)] public IPv4NetworkInterface IPv4 { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IPv4NetworkInterface
    {
        [XmlElement(Order=0)] public bool Enabled { get; set; }
        /// <summary>
        /// A null Config omits the element while Enabled is still written.
        /// </summary>
        [XmlElement(Order=1)] public IPv4Configuration Config { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IPv4Configuration
    {
        /// <summary>
        /// Manual entries are written as flat repeated elements ahead of DHCP. The DHCP flag is
        /// always written, false included.
        /// </summary>
        [XmlElement("Manual", Order=0)] public PrefixedIPv4Address[] Manual { get; set; }
        [XmlElement(Order=3)] public bool DHCP { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NetworkZeroConfiguration
    {
        [XmlElement(Order=0)] public string InterfaceToken { get; set; }
        [XmlElement(Order=1)] public bool Enabled { get; set; }
        /// <summary>
        /// Addresses uses the token DataType and is written as flat repeated elements, while
        /// InterfaceToken is a plain string.
        /// </summary>
        [XmlElement("Addresses", DataType="token", Order=2)] public string[] Addresses { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NetworkProtocol
    {
        [XmlElement(Order=0)] public NetworkProtocolType Name { get; set; }
        [XmlElement(Order=1)] public bool Enabled { get; set; }
        /// <summary>
        /// Ports are written as repeated Port elements, so ports 80 and 8080 give two sibling Port
        /// elements.
        /// </summary>
        [XmlElement("Port", Order=2)] public int[] Port { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NetworkGateway
    {
        /// <summary>
        /// IPv4 and IPv6 gateways are each written as flat repeated elements, IPv4 first.
        /// </summary>
        [XmlElement("IPv4Address", DataType="token", Order=0)] public string[] IPv4Address { get; set; }
        [XmlElement("IPv6Address", DataType="token", Order=1)] public string[] IPv6Address { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class IPAddressFilter { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class NetworkInterfaceSetConfiguration { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Dot11Capabilities
    {
        /// <summary>
        /// All five Wi-Fi capability bools are always written.
        /// </summary>
        [XmlElement(Order=0)] public bool TKIP { get; set; }
        [XmlElement(Order=1)] public bool ScanAvailableNetworks { get; set; }
        [XmlElement(Order=2)] public bool MultipleConfiguration { get; set; }
        [XmlElement(Order=3)] public bool AdHocStationMode { get; set; }
        [XmlElement(Order=4)] public bool WEP { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Dot11Status
    {
        /// <summary>
        /// hexBinary writes the byte array as hex text, two digits per byte, so a 4-byte SSID
        /// becomes 8 hex characters.
        /// </summary>
        [XmlElement(DataType="hexBinary", Order=0)] public byte[] SSID { get; set; }
        [XmlElement(Order=1)] public string BSSID { get; set; }
        /// <summary>
        /// An unset enum holds its zero member, CCMP, so without PairCipherSpecified an unknown
        /// cipher would look like CCMP. The flag keeps absent distinct from CCMP, and GroupCipher
        /// and SignalStrength follow the same rule.
        /// </summary>
        [XmlElement(Order=2)] public Dot11Cipher PairCipher { get; set; }
        [XmlIgnore] public bool PairCipherSpecified { get; set; }
        [XmlElement(Order=3)] public Dot11Cipher GroupCipher { get; set; }
        [XmlIgnore] public bool GroupCipherSpecified { get; set; }
        [XmlElement(Order=4)] public Dot11SignalStrength SignalStrength { get; set; }
        [XmlIgnore] public bool SignalStrengthSpecified { get; set; }
        [XmlElement(Order=5)] public string ActiveConfigAlias { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum Dot11Cipher { CCMP, TKIP, Any, Extended }

    /// <summary>
    /// XmlEnum maps VeryBad and VeryGood to the text "Very Bad" and "Very Good", spaces included.
    /// On read, text that matches no member makes the serializer throw InvalidOperationException.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum Dot11SignalStrength { None, [XmlEnum("Very Bad")] VeryBad, Bad, Good, [XmlEnum("Very Good")] VeryGood, Extended }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Dot11AvailableNetworks { }

    // ---- system
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class SystemLogUri { }

    /// <summary>
    /// Members are written as System and Access. An unset value is System.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum SystemLogType { System, Access }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class SystemLog
    {
        /// <summary>
        /// String is a property name here. Its Order starts at 1, and it is written only when
        /// non-null.
        /// </summary>
        [XmlElement(Order=1)] public string String { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class SupportInformation
    {
        /// <summary>
        /// This follows the same layout as SystemLog: one optional String element at Order 1.
        /// </summary>
        [XmlElement(Order=1)] public string String { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class BackupFile { }

    /// <summary>
    /// Used by SystemDateTime.DateTimeType. The zero value Manual is what an unset field serializes
    /// as.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum SetDateTimeType { Manual, NTP }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class TimeZone
    {
        /// <summary>
        /// This class shares its name with System.TimeZone. Inside this namespace, an unqualified
        /// TimeZone binds to this class ahead of the using System import.
        /// </summary>
        [XmlElement(DataType="token", Order=0)] public string TZ { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class DateTime
    {
        /// <summary>
        /// DateTime likewise shadows System.DateTime within this namespace, so
        /// SystemDateTime.UTCDateTime is this Time-then-Date pair. Code here that needs the
        /// framework type must write System.DateTime.
        /// </summary>
        [XmlElement(Order=0)] public Time Time { get; set; }
        [XmlElement(Order=1)] public Date Date { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Date
    {
        /// <summary>
        /// Plain ints with no range checks: a Month of 13 is written exactly as given.
        /// </summary>
        [XmlElement(Order=0)] public int Year { get; set; }
        [XmlElement(Order=1)] public int Month { get; set; }
        [XmlElement(Order=2)] public int Day { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Time
    {
        /// <summary>
        /// Likewise unchecked, so Hour 24 or Second 60 pass through serialization unchanged.
        /// </summary>
        [XmlElement(Order=0)] public int Hour { get; set; }
        [XmlElement(Order=1)] public int Minute { get; set; }
        [XmlElement(Order=2)] public int Second { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class SystemDateTime
    {
        /// <summary>
        /// Order runs 0, 1, 3. DateTimeType and DaylightSavings are always written, while
        /// UTCDateTime appears only when non-null.
        /// </summary>
        [XmlElement(Order=0)] public SetDateTimeType DateTimeType { get; set; }
        [XmlElement(Order=1)] public bool DaylightSavings { get; set; }
        [XmlElement(Order=3)] public DateTime UTCDateTime { get; set; }
    }

    /// <summary>
    /// Members are written as Hard and Soft. An unset value is Hard.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum FactoryDefaultType { Hard, Soft }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Scope
    {
        /// <summary>
        /// ScopeDef has no Specified pair, so it is always written and defaults to Fixed. ScopeItem
        /// is typed as anyURI.
        /// </summary>
        [XmlElement(Order=0)] public ScopeDefinition ScopeDef { get; set; }
        [XmlElement(DataType="anyURI", Order=1)] public string ScopeItem { get; set; }
    }

    /// <summary>
    /// The zero member Fixed is what an unset ScopeDef holds.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum ScopeDefinition { Fixed, Configurable }

    /// <summary>
    /// Written as Discoverable or NonDiscoverable. An unset value is Discoverable.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum DiscoveryMode { Discoverable, NonDiscoverable }

    // ---- security
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class User
    {
        /// <summary>
        /// Password is a plain string element, written whenever non-null. AnyAttr keeps
        /// unrecognised attributes on User across a round trip.
        /// </summary>
        [XmlElement(Order=0)] public string Username { get; set; }
        [XmlElement(Order=1)] public string Password { get; set; }
        [XmlElement(Order=2)] public UserLevel UserLevel { get; set; }
        [XmlElement(Order=3)] public UserExtension Extension { get; set; }
        [XmlAnyAttribute] public XmlAttribute[] AnyAttr { get; set; }
    }

    /// <summary>
    /// Administrator is the zero member, so a User built without setting UserLevel serializes as
    /// Administrator.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum UserLevel { Administrator, Operator, User, Anonymous, Extended }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class UserExtension
    {
        /// <summary>
        /// On read, Any holds every child element of the extension. On write, each element is
        /// emitted as is.
        /// </summary>
        [XmlAnyElement(Order=0)] public XmlElement[] Any { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class RemoteUser
    {
        [XmlElement(Order=0)] public string Username { get; set; }
        [XmlElement(Order=1)] public string Password { get; set; }
        /// <summary>
        /// UseDerivedPassword has no Specified pair, so it is always written. Any and AnyAttr carry
        /// unrecognised content through.
        /// </summary>
        [XmlElement(Order=2)] public bool UseDerivedPassword { get; set; }
        [XmlAnyElement(Order=3)] public XmlElement[] Any { get; set; }
        [XmlAnyAttribute] public XmlAttribute[] AnyAttr { get; set; }
    }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Dot1XConfiguration { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Certificate { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class CertificateStatus { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class CertificateInformation { }

    // ---- I/O
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class RelayOutput : DeviceEntity { }

    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class RelayOutputSettings { }

    /// <summary>
    /// Member names are lowercase, and the serializer writes them verbatim as active and inactive.
    /// </summary>
    [Serializable, XmlType(Namespace="http://www.onvif.org/ver10/schema")]
    public enum RelayLogicalState { active, inactive }
}
