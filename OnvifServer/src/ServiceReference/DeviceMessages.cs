/*
 * Defines the message-contract classes that fix the SOAP body for the device operations that pass
 * whole message objects. Each class is wrapped in an element named by WrapperName in the device
 * namespace. Each field marked as a body member becomes a child element, placed by its Order.
 * Arrays tagged XmlElement are written as repeated sibling elements with no container, while the
 * single array tagged XmlArrayItem gets a container holding item children. Several responses pair
 * a parameterless constructor with one that sets every body field in a single call, and classes
 * without fields still produce an empty wrapper element.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    [MessageContract(WrapperName="GetServices", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetServicesRequest
    {
        /// <summary>
        /// IncludeCapability is read from a child element of the GetServices wrapper; a request
        /// that leaves that element out keeps the field at false, the C# default for bool.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        public bool IncludeCapability;
    }

    [MessageContract(WrapperName="GetServicesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetServicesResponse
    {
        /// <summary>
        /// XmlElement("Service") writes each array entry as its own Service element directly under
        /// the response wrapper, with no enclosing list element. A null array and an empty one both
        /// write no Service elements, so the two look the same on the wire.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("Service")]
        public Service[] Service;

        /// <summary>
        /// C# stops supplying an implicit parameterless constructor once another constructor is
        /// declared, so this one keeps an empty GetServicesResponse constructible; the same pairing
        /// recurs in the response classes below.
        /// </summary>
        public GetServicesResponse() { }

        /// <summary>
        /// Keeps the caller's array reference without copying it, so changes made to that array
        /// before the reply is serialized show up in the reply.
        /// </summary>
        public GetServicesResponse(Service[] Service)
        {
            this.Service = Service;
        }
    }

    [MessageContract(WrapperName="RestoreSystem", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class RestoreSystemRequest { }
    [MessageContract(WrapperName="RestoreSystemResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class RestoreSystemResponse { }

    [MessageContract(WrapperName="GetSystemBackup", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetSystemBackupRequest { }
    [MessageContract(WrapperName="GetSystemBackupResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetSystemBackupResponse { }

    [MessageContract(WrapperName="GetScopes", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetScopesRequest { }
    [MessageContract(WrapperName="GetScopesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetScopesResponse
    {
        /// <summary>
        /// Each Scope object becomes a Scopes element directly under GetScopesResponse; the
        /// XmlElement name, not the entry type, decides the tag.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("Scopes")]
        public Scope[] Scopes;

        /// <summary>
        /// With this constructor declared, the class can also be built without passing an array.
        /// </summary>
        public GetScopesResponse() { }

        /// <summary>
        /// Assigns the array reference as given; null is accepted and yields no Scopes elements.
        /// </summary>
        public GetScopesResponse(Scope[] Scopes)
        {
            this.Scopes = Scopes;
        }
    }

    [MessageContract(WrapperName="SetScopes", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetScopesRequest
    {
        /// <summary>
        /// The request reuses the Scopes element name but carries plain strings, so each entry is
        /// the text of one Scopes element, whereas GetScopesResponse carries Scope objects under
        /// that same name.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("Scopes")]
        public string[] Scopes;
    }

    [MessageContract(WrapperName="SetScopesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetScopesResponse { }

    [MessageContract(WrapperName="AddScopes", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class AddScopesRequest
    {
        /// <summary>
        /// Entries go out as ScopeItem elements, not Scopes, so an AddScopes body differs from a
        /// SetScopes body even though both fields hold string arrays.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("ScopeItem")]
        public string[] ScopeItem;
    }

    [MessageContract(WrapperName="AddScopesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class AddScopesResponse { }

    [MessageContract(WrapperName="RemoveScopes", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class RemoveScopesRequest { }
    [MessageContract(WrapperName="RemoveScopesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class RemoveScopesResponse { }

    [MessageContract(WrapperName="GetDPAddresses", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetDPAddressesRequest { }
    [MessageContract(WrapperName="GetDPAddressesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetDPAddressesResponse
    {
        /// <summary>
        /// Each NetworkHost in the array becomes one DPAddress element directly under the response
        /// wrapper, in array order.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("DPAddress")]
        public NetworkHost[] DPAddress;

        public GetDPAddressesResponse() { }

        /// <summary>
        /// Stores the given array as it is; the NetworkHost array built by the caller is neither
        /// copied nor checked.
        /// </summary>
        public GetDPAddressesResponse(NetworkHost[] DPAddress)
        {
            this.DPAddress = DPAddress;
        }
    }

    [MessageContract(WrapperName="SetDPAddresses", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetDPAddressesRequest { }
    [MessageContract(WrapperName="SetDPAddressesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetDPAddressesResponse { }

    [MessageContract(WrapperName="GetEndpointReference", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetEndpointReferenceRequest { }
    [MessageContract(WrapperName="GetEndpointReferenceResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetEndpointReferenceResponse
    {
        /// <summary>
        /// Order=0 puts GUID first in the body, ahead of the elements held in Any, and the string
        /// is written as the text of a GUID element.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        public string GUID;
        /// <summary>
        /// XmlAnyElement lets this field hold arbitrary XML: each XmlElement in the array is
        /// written unchanged with its own name and namespace, and Order=1 places all of them after
        /// GUID. These elements are not matched against any schema type.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=1)]
        [XmlAnyElement]
        public System.Xml.XmlElement[] Any;

        /// <summary>
        /// Leaves GUID and Any null until they are assigned.
        /// </summary>
        public GetEndpointReferenceResponse() { }

        /// <summary>
        /// The arguments follow body order, GUID then Any. Both references are stored as given, so
        /// a null Any writes no extra elements.
        /// </summary>
        public GetEndpointReferenceResponse(string GUID, System.Xml.XmlElement[] Any)
        {
            this.GUID = GUID;
            this.Any = Any;
        }
    }

    [MessageContract(WrapperName="GetUsers", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetUsersRequest { }
    [MessageContract(WrapperName="GetUsersResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetUsersResponse
    {
        /// <summary>
        /// Each User object is written as a User element. The same name and type appear in
        /// CreateUsersRequest, so fetched users fit a create request.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("User")]
        public User[] User;

        public GetUsersResponse() { }

        /// <summary>
        /// Stores the array reference directly, like the other response constructors.
        /// </summary>
        public GetUsersResponse(User[] User)
        {
            this.User = User;
        }
    }

    [MessageContract(WrapperName="CreateUsers", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class CreateUsersRequest
    {
        /// <summary>
        /// A create request is a list of User elements inside the CreateUsers wrapper. No
        /// constructor is declared, so callers set this field after construction.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("User")]
        public User[] User;
    }

    [MessageContract(WrapperName="CreateUsersResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class CreateUsersResponse { }

    [MessageContract(WrapperName="DeleteUsers", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class DeleteUsersRequest { }
    [MessageContract(WrapperName="DeleteUsersResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class DeleteUsersResponse { }

    [MessageContract(WrapperName="SetUser", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetUserRequest { }
    [MessageContract(WrapperName="SetUserResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetUserResponse { }

    [MessageContract(WrapperName="GetWsdlUrl", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetWsdlUrlRequest { }
    [MessageContract(WrapperName="GetWsdlUrlResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetWsdlUrlResponse
    {
        /// <summary>
        /// The whole response body here is a single WsdlUrl string element, set either directly or
        /// through the constructor below.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        public string WsdlUrl;

        public GetWsdlUrlResponse() { }

        public GetWsdlUrlResponse(string WsdlUrl)
        {
            this.WsdlUrl = WsdlUrl;
        }
    }

    [MessageContract(WrapperName="GetCapabilities", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCapabilitiesRequest
    {
        /// <summary>
        /// The request may hold zero, one or several Category elements, each holding one
        /// CapabilityCategory value. When none are present, code reading Category has to cope with
        /// a null or empty array.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("Category")]
        public CapabilityCategory[] Category;
    }

    [MessageContract(WrapperName="GetCapabilitiesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCapabilitiesResponse
    {
        /// <summary>
        /// A single Capabilities element carries the Capabilities1 object, and XmlSerializer lays
        /// out its nested content from that type.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        public Capabilities1 Capabilities;

        public GetCapabilitiesResponse() { }

        /// <summary>
        /// Takes one Capabilities1 object and stores the reference; the response class builds no
        /// capabilities itself.
        /// </summary>
        public GetCapabilitiesResponse(Capabilities1 Capabilities)
        {
            this.Capabilities = Capabilities;
        }
    }

    [MessageContract(WrapperName="SetHostname", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetHostnameRequest { }
    [MessageContract(WrapperName="SetHostnameResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetHostnameResponse { }

    [MessageContract(WrapperName="SetDNS", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetDNSRequest { }
    [MessageContract(WrapperName="SetDNSResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetDNSResponse { }

    [MessageContract(WrapperName="SetNTP", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetNTPRequest { }
    [MessageContract(WrapperName="SetNTPResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetNTPResponse { }

    [MessageContract(WrapperName="SetDynamicDNS", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetDynamicDNSRequest { }
    [MessageContract(WrapperName="SetDynamicDNSResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetDynamicDNSResponse { }

    [MessageContract(WrapperName="GetNetworkInterfaces", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetNetworkInterfacesRequest { }
    [MessageContract(WrapperName="GetNetworkInterfacesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetNetworkInterfacesResponse
    {
        /// <summary>
        /// Each NetworkInterface becomes one NetworkInterfaces element; the plural tag appears once
        /// per entry and is not a container around the list.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("NetworkInterfaces")]
        public NetworkInterface[] NetworkInterfaces;

        public GetNetworkInterfacesResponse() { }

        /// <summary>
        /// Assigns the caller's array directly; passing null is allowed and writes no
        /// NetworkInterfaces elements.
        /// </summary>
        public GetNetworkInterfacesResponse(NetworkInterface[] NetworkInterfaces)
        {
            this.NetworkInterfaces = NetworkInterfaces;
        }
    }

    [MessageContract(WrapperName="GetNetworkProtocols", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetNetworkProtocolsRequest { }
    [MessageContract(WrapperName="GetNetworkProtocolsResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetNetworkProtocolsResponse
    {
        /// <summary>
        /// As with NetworkInterfaces, each NetworkProtocol entry is its own NetworkProtocols
        /// element, so a client reading the reply sees repeated plural tags.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("NetworkProtocols")]
        public NetworkProtocol[] NetworkProtocols;

        public GetNetworkProtocolsResponse() { }

        /// <summary>
        /// Uses the same reference-storing pattern; the array order given here becomes the order of
        /// the NetworkProtocols elements in the reply.
        /// </summary>
        public GetNetworkProtocolsResponse(NetworkProtocol[] NetworkProtocols)
        {
            this.NetworkProtocols = NetworkProtocols;
        }
    }

    [MessageContract(WrapperName="SetNetworkProtocols", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetNetworkProtocolsRequest { }
    [MessageContract(WrapperName="SetNetworkProtocolsResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetNetworkProtocolsResponse { }

    [MessageContract(WrapperName="SetNetworkDefaultGateway", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetNetworkDefaultGatewayRequest { }
    [MessageContract(WrapperName="SetNetworkDefaultGatewayResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetNetworkDefaultGatewayResponse { }

    [MessageContract(WrapperName="CreateCertificate", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class CreateCertificateRequest { }
    [MessageContract(WrapperName="CreateCertificateResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class CreateCertificateResponse { }

    [MessageContract(WrapperName="GetCertificates", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCertificatesRequest { }
    [MessageContract(WrapperName="GetCertificatesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCertificatesResponse { }

    [MessageContract(WrapperName="GetCertificatesStatus", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCertificatesStatusRequest { }
    [MessageContract(WrapperName="GetCertificatesStatusResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCertificatesStatusResponse
    {
        /// <summary>
        /// Each CertificateStatus object becomes one CertificateStatus element directly under the
        /// response wrapper, in array order.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("CertificateStatus")]
        public CertificateStatus[] CertificateStatus;

        public GetCertificatesStatusResponse() { }

        /// <summary>
        /// Stores the array reference without copying; the entries are written in array order.
        /// </summary>
        public GetCertificatesStatusResponse(CertificateStatus[] CertificateStatus)
        {
            this.CertificateStatus = CertificateStatus;
        }
    }

    [MessageContract(WrapperName="SetCertificatesStatus", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetCertificatesStatusRequest { }
    [MessageContract(WrapperName="SetCertificatesStatusResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class SetCertificatesStatusResponse { }

    [MessageContract(WrapperName="DeleteCertificates", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class DeleteCertificatesRequest { }
    [MessageContract(WrapperName="DeleteCertificatesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class DeleteCertificatesResponse { }

    [MessageContract(WrapperName="GetPkcs10Request", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetPkcs10RequestRequest { }
    [MessageContract(WrapperName="GetPkcs10RequestResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetPkcs10RequestResponse
    {
        /// <summary>
        /// The body element holds BinaryData. With only the implicit constructor, the field starts
        /// null until code assigns it.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        public BinaryData Pkcs10Request;
    }

    [MessageContract(WrapperName="LoadCertificates", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class LoadCertificatesRequest { }
    [MessageContract(WrapperName="LoadCertificatesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class LoadCertificatesResponse { }

    [MessageContract(WrapperName="GetRelayOutputs", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetRelayOutputsRequest { }
    [MessageContract(WrapperName="GetRelayOutputsResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetRelayOutputsResponse
    {
        /// <summary>
        /// Each RelayOutput becomes one RelayOutputs element, repeated directly under the wrapper.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("RelayOutputs")]
        public RelayOutput[] RelayOutputs;

        public GetRelayOutputsResponse() { }

        public GetRelayOutputsResponse(RelayOutput[] RelayOutputs)
        {
            this.RelayOutputs = RelayOutputs;
        }
    }

    [MessageContract(WrapperName="GetCACertificates", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCACertificatesRequest { }
    [MessageContract(WrapperName="GetCACertificatesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCACertificatesResponse
    {
        /// <summary>
        /// The entries are written as repeated CACertificate elements of type Certificate; the tag
        /// comes from XmlElement, not from the entry type.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("CACertificate")]
        public Certificate[] CACertificate;

        public GetCACertificatesResponse() { }

        /// <summary>
        /// Stores the certificate array reference, and its order becomes the order of the
        /// CACertificate elements.
        /// </summary>
        public GetCACertificatesResponse(Certificate[] CACertificate)
        {
            this.CACertificate = CACertificate;
        }
    }

    [MessageContract(WrapperName="LoadCertificateWithPrivateKey", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class LoadCertificateWithPrivateKeyRequest { }
    [MessageContract(WrapperName="LoadCertificateWithPrivateKeyResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class LoadCertificateWithPrivateKeyResponse { }

    [MessageContract(WrapperName="GetCertificateInformation", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCertificateInformationRequest { }
    [MessageContract(WrapperName="GetCertificateInformationResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetCertificateInformationResponse
    {
        /// <summary>
        /// Holds one CertificateInformation object as a single element; with only the implicit
        /// constructor, callers assign it directly.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        public CertificateInformation CertificateInformation;
    }

    [MessageContract(WrapperName="LoadCACertificates", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class LoadCACertificatesRequest { }
    [MessageContract(WrapperName="LoadCACertificatesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class LoadCACertificatesResponse { }

    [MessageContract(WrapperName="GetDot1XConfigurations", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetDot1XConfigurationsRequest { }
    [MessageContract(WrapperName="GetDot1XConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetDot1XConfigurationsResponse
    {
        /// <summary>
        /// Each entry is written as a Dot1XConfiguration element, the same name under which
        /// GetDot1XConfiguration returns a single configuration, so one object type serves both
        /// replies.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlElement("Dot1XConfiguration")]
        public Dot1XConfiguration[] Dot1XConfiguration;
    }

    [MessageContract(WrapperName="DeleteDot1XConfiguration", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class DeleteDot1XConfigurationRequest { }
    [MessageContract(WrapperName="DeleteDot1XConfigurationResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class DeleteDot1XConfigurationResponse { }

    [MessageContract(WrapperName="GetDot11Capabilities", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetDot11CapabilitiesRequest { }
    [MessageContract(WrapperName="GetDot11CapabilitiesResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetDot11CapabilitiesResponse
    {
        /// <summary>
        /// Capabilities here holds a Dot11Capabilities object. GetCapabilitiesResponse uses the
        /// same element name for a different type, which works because each sits inside its own
        /// wrapper.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        public Dot11Capabilities Capabilities;
    }

    [MessageContract(WrapperName="ScanAvailableDot11Networks", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class ScanAvailableDot11NetworksRequest { }
    [MessageContract(WrapperName="ScanAvailableDot11NetworksResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class ScanAvailableDot11NetworksResponse { }

    [MessageContract(WrapperName="GetSystemUris", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetSystemUrisRequest { }
    [MessageContract(WrapperName="GetSystemUrisResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetSystemUrisResponse
    {
        /// <summary>
        /// Unlike the other arrays in these classes, this one uses XmlArrayItem. The entries sit
        /// inside a container element for the field, and each is written as a SystemLog element in
        /// the schema namespace rather than the device namespace. IsNullable=false leaves null
        /// entries out instead of writing them as nil elements.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/device/wsdl", Order=0)]
        [XmlArrayItem("SystemLog", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
        public SystemLogUri[] SystemLogUris;
    }

    [MessageContract(WrapperName="StartFirmwareUpgrade", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class StartFirmwareUpgradeRequest { }
    [MessageContract(WrapperName="StartFirmwareUpgradeResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class StartFirmwareUpgradeResponse { }

    [MessageContract(WrapperName="StartSystemRestore", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class StartSystemRestoreRequest { }
    [MessageContract(WrapperName="StartSystemRestoreResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class StartSystemRestoreResponse { }

    [MessageContract(WrapperName="GetStorageConfigurations", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetStorageConfigurationsRequest { }
    [MessageContract(WrapperName="GetStorageConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/device/wsdl", IsWrapped=true)]
    public partial class GetStorageConfigurationsResponse { }
}
