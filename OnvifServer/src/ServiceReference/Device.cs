/*
 * Declares the service contract through which WCF dispatches device-management SOAP requests: each
 * operation pairs an incoming Action URI with a method whose signature fixes the XML shape of the
 * request and the reply. Two styles sit side by side. Some operations take and return
 * message-contract classes, whose wrapper and element names are set in those classes. The rest
 * take plain parameters, whose names become element names inside a wrapper named after the
 * operation. Every operation here uses XmlSerializer with fault support, so the XML attributes on
 * the schema types, not data-contract rules, decide the wire format.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    /// <summary>
    /// The namespace given here is the default for the wrappers and parameter elements of the
    /// plain-parameter operations. It has to agree with the namespace clients put on those
    /// elements, or the arguments will not be read into the method parameters. ConfigurationName is
    /// the contract name that an endpoint in application configuration refers to. Changing it means
    /// changing those endpoint entries too, while renaming the interface alone does not.
    /// </summary>
    [ServiceContract(Namespace="http://www.onvif.org/ver10/device/wsdl", ConfigurationName="ServiceReference.Device")]
    public interface Device
    {
        /// <summary>
        /// The dispatcher selects this method by matching the request's SOAP action against Action,
        /// and the wildcard ReplyAction leaves the reply without a fixed action.
        /// XmlSerializerFormat with SupportFaults sends both replies and faults through
        /// XmlSerializer. Every operation below repeats these same three settings. An operation
        /// added without XmlSerializerFormat would fall back to the data-contract serializer and
        /// ignore the XML attributes on its types.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetServices", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetServicesResponse GetServices(GetServicesRequest request);

        /// <summary>
        /// With no parameters, the request body is just an empty operation wrapper.
        /// MessageParameter names the return element Capabilities; without it, the element would
        /// take the default name built from the operation name plus Result, and clients expecting
        /// Capabilities would not find it.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Capabilities")]
        DeviceServiceCapabilities GetServiceCapabilities();

        /// <summary>
        /// The reply holds five strings: the return value, written as Manufacturer, followed by the
        /// out parameters in declaration order, each named after its parameter. Reordering or
        /// renaming the out parameters therefore changes the reply XML. C# requires an
        /// implementation to assign every out parameter before it returns, even when it has nothing
        /// to give.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDeviceInformation", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Manufacturer")]
        string GetDeviceInformation(out string Model, out string FirmwareVersion, out string SerialNumber, out string HardwareId);

        /// <summary>
        /// Each parameter name is also the name of the element read from inside the
        /// SetSystemDateAndTime wrapper, so renaming one changes what the service expects. If the
        /// client leaves out an element, that parameter stays at its type's default, for example
        /// false for DaylightSavings. The void return still produces an empty reply because the
        /// operation is not one-way, so the client waits for completion or a fault.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetSystemDateAndTime", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetSystemDateAndTime(SetDateTimeType DateTimeType, bool DaylightSavings, TimeZone TimeZone, DateTime UTCDateTime);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemDateAndTime", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="SystemDateAndTime")]
        SystemDateTime GetSystemDateAndTime();

        /// <summary>
        /// XmlSerializer reads and writes FactoryDefault by the enum member's XML name, not its
        /// numeric value, so renaming a member changes which input is accepted.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetSystemFactoryDefault", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetSystemFactoryDefault(FactoryDefaultType FactoryDefault);

        /// <summary>
        /// The firmware travels inside the request body as an AttachmentData element named
        /// Firmware, and the string result comes back in a Message element.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/UpgradeSystemFirmware", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Message")]
        string UpgradeSystemFirmware(AttachmentData Firmware);

        /// <summary>
        /// This operation uses the same Message return element as UpgradeSystemFirmware but has an
        /// empty request wrapper, so a client receives either that string or a fault.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SystemReboot", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Message")]
        string SystemReboot();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/RestoreSystem", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        RestoreSystemResponse RestoreSystem(RestoreSystemRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemBackup", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetSystemBackupResponse GetSystemBackup(GetSystemBackupRequest request);

        /// <summary>
        /// A single LogType element makes up the whole request. The SystemLog object comes back
        /// under an element of that same name, chosen by MessageParameter rather than the default
        /// result name.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemLog", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="SystemLog")]
        SystemLog GetSystemLog(SystemLogType LogType);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemSupportInformation", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="SupportInformation")]
        SupportInformation GetSystemSupportInformation();

        /// <summary>
        /// The scope operations from here through RemoveScopes pass whole message-contract objects.
        /// Their XML layout, including wrapper and element names, comes from the request and
        /// response classes rather than from parameter names on this interface.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetScopes", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetScopesResponse GetScopes(GetScopesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetScopes", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetScopesResponse SetScopes(SetScopesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/AddScopes", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        AddScopesResponse AddScopes(AddScopesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/RemoveScopes", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        RemoveScopesResponse RemoveScopes(RemoveScopesRequest request);

        /// <summary>
        /// The getter writes its result under the element name DiscoveryMode, and the setter below
        /// reads an element named after its parameter, also DiscoveryMode, so the same element
        /// serves both directions. The remote pair that follows uses the same type under the
        /// RemoteDiscoveryMode name instead.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDiscoveryMode", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="DiscoveryMode")]
        DiscoveryMode GetDiscoveryMode();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetDiscoveryMode", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetDiscoveryMode(DiscoveryMode DiscoveryMode);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetRemoteDiscoveryMode", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="RemoteDiscoveryMode")]
        DiscoveryMode GetRemoteDiscoveryMode();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetRemoteDiscoveryMode", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetRemoteDiscoveryMode(DiscoveryMode RemoteDiscoveryMode);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDPAddresses", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetDPAddressesResponse GetDPAddresses(GetDPAddressesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetDPAddresses", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetDPAddressesResponse SetDPAddresses(SetDPAddressesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetEndpointReference", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetEndpointReferenceResponse GetEndpointReference(GetEndpointReferenceRequest request);

        /// <summary>
        /// GetRemoteUser and SetRemoteUser follow the discovery-mode pattern: the getter returns a
        /// RemoteUser element and the setter reads an element of the same name.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetRemoteUser", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="RemoteUser")]
        RemoteUser GetRemoteUser();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetRemoteUser", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetRemoteUser(RemoteUser RemoteUser);

        /// <summary>
        /// The user-list operations pass message-contract objects; GetUsers and CreateUsers share
        /// the User element name, which is defined in those classes.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetUsers", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetUsersResponse GetUsers(GetUsersRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/CreateUsers", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        CreateUsersResponse CreateUsers(CreateUsersRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/DeleteUsers", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        DeleteUsersResponse DeleteUsers(DeleteUsersRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetUser", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetUserResponse SetUser(SetUserRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetWsdlUrl", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetWsdlUrlResponse GetWsdlUrl(GetWsdlUrlRequest request);

        /// <summary>
        /// The request carries zero or more Category elements and the reply a single Capabilities
        /// element of type Capabilities1, both laid out by the message-contract classes.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetCapabilities", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCapabilitiesResponse GetCapabilities(GetCapabilitiesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetHostname", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="HostnameInformation")]
        HostnameInformation GetHostname();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetHostname", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetHostnameResponse SetHostname(SetHostnameRequest request);

        /// <summary>
        /// FromDHCP is read from one bool element. The bool result is written under the element
        /// name RebootNeeded rather than the default result name.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetHostnameFromDHCP", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="RebootNeeded")]
        bool SetHostnameFromDHCP(bool FromDHCP);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDNS", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="DNSInformation")]
        DNSInformation GetDNS();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetDNS", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetDNSResponse SetDNS(SetDNSRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetNTP", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="NTPInformation")]
        NTPInformation GetNTP();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetNTP", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetNTPResponse SetNTP(SetNTPRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDynamicDNS", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="DynamicDNSInformation")]
        DynamicDNSInformation GetDynamicDNS();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetDynamicDNS", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetDynamicDNSResponse SetDynamicDNS(SetDynamicDNSRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkInterfaces", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetNetworkInterfacesResponse GetNetworkInterfaces(GetNetworkInterfacesRequest request);

        /// <summary>
        /// InterfaceToken is read as a plain string element and is followed by NetworkInterface, in
        /// parameter order. The bool result uses the same RebootNeeded element name as
        /// SetHostnameFromDHCP, so clients can read both replies the same way.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkInterfaces", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="RebootNeeded")]
        bool SetNetworkInterfaces(string InterfaceToken, NetworkInterfaceSetConfiguration NetworkInterface);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkProtocols", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetNetworkProtocolsResponse GetNetworkProtocols(GetNetworkProtocolsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkProtocols", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetNetworkProtocolsResponse SetNetworkProtocols(SetNetworkProtocolsRequest request);

        /// <summary>
        /// The gateway is returned under the NetworkGateway name, but the matching setter takes a
        /// message-contract object rather than a bare NetworkGateway parameter.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkDefaultGateway", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="NetworkGateway")]
        NetworkGateway GetNetworkDefaultGateway();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkDefaultGateway", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetNetworkDefaultGatewayResponse SetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetZeroConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="ZeroConfiguration")]
        NetworkZeroConfiguration GetZeroConfiguration();

        /// <summary>
        /// The two plain parameters, InterfaceToken then Enabled, become two sibling elements
        /// inside the wrapper, and the void return yields an empty reply.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetZeroConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetZeroConfiguration(string InterfaceToken, bool Enabled);

        /// <summary>
        /// The getter returns the filter under the IPAddressFilter element name, which is also the
        /// parameter name of the three methods below.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetIPAddressFilter", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="IPAddressFilter")]
        IPAddressFilter GetIPAddressFilter();

        /// <summary>
        /// SetIPAddressFilter, AddIPAddressFilter and RemoveIPAddressFilter take the same
        /// IPAddressFilter type under the same element name. Their request bodies differ only in
        /// wrapper name and Action, so a filter object serialized for one fits the others
        /// unchanged.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetIPAddressFilter", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetIPAddressFilter(IPAddressFilter IPAddressFilter);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/AddIPAddressFilter", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddIPAddressFilter(IPAddressFilter IPAddressFilter);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/RemoveIPAddressFilter", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveIPAddressFilter(IPAddressFilter IPAddressFilter);

        /// <summary>
        /// The policy travels as a BinaryData element named PolicyFile, the same name
        /// SetAccessPolicy reads, so a fetched policy can be sent back as it is.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetAccessPolicy", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="PolicyFile")]
        BinaryData GetAccessPolicy();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetAccessPolicy", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetAccessPolicy(BinaryData PolicyFile);

        /// <summary>
        /// The certificate operations from here through LoadCertificates all exchange
        /// message-contract objects rather than plain parameters.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/CreateCertificate", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        CreateCertificateResponse CreateCertificate(CreateCertificateRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetCertificates", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCertificatesResponse GetCertificates(GetCertificatesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetCertificatesStatus", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCertificatesStatusResponse GetCertificatesStatus(GetCertificatesStatusRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetCertificatesStatus", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetCertificatesStatusResponse SetCertificatesStatus(SetCertificatesStatusRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/DeleteCertificates", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        DeleteCertificatesResponse DeleteCertificates(DeleteCertificatesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetPkcs10Request", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetPkcs10RequestResponse GetPkcs10Request(GetPkcs10RequestRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/LoadCertificates", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        LoadCertificatesResponse LoadCertificates(LoadCertificatesRequest request);

        /// <summary>
        /// The getter and the setter share one bool element named Enabled; a setter request that
        /// omits it leaves the parameter false.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetClientCertificateMode", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Enabled")]
        bool GetClientCertificateMode();

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetClientCertificateMode", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetClientCertificateMode(bool Enabled);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetRelayOutputs", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetRelayOutputsResponse GetRelayOutputs(GetRelayOutputsRequest request);

        /// <summary>
        /// RelayOutputToken comes first, then the settings or the logical state, as sibling
        /// elements in parameter order; both setters send back an empty reply.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetRelayOutputSettings", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetRelayOutputSettings(string RelayOutputToken, RelayOutputSettings Properties);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetRelayOutputState", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetRelayOutputState(string RelayOutputToken, RelayLogicalState LogicalState);

        /// <summary>
        /// Both the command and its result are plain strings: the command is read from
        /// AuxiliaryCommand and the result is written as AuxiliaryCommandResponse.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SendAuxiliaryCommand", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="AuxiliaryCommandResponse")]
        string SendAuxiliaryCommand(string AuxiliaryCommand);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetCACertificates", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCACertificatesResponse GetCACertificates(GetCACertificatesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/LoadCertificateWithPrivateKey", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        LoadCertificateWithPrivateKeyResponse LoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetCertificateInformation", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCertificateInformationResponse GetCertificateInformation(GetCertificateInformationRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/LoadCACertificates", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        LoadCACertificatesResponse LoadCACertificates(LoadCACertificatesRequest request);

        /// <summary>
        /// Create and Set read the same Dot1XConfiguration element, so one object serializes
        /// identically for both, and only the Action tells them apart.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/CreateDot1XConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void CreateDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetDot1XConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration);

        /// <summary>
        /// Takes the token as a string element and returns the configuration under the
        /// Dot1XConfiguration name that the two methods above read.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDot1XConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Dot1XConfiguration")]
        Dot1XConfiguration GetDot1XConfiguration(string Dot1XConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDot1XConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetDot1XConfigurationsResponse GetDot1XConfigurations(GetDot1XConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/DeleteDot1XConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        DeleteDot1XConfigurationResponse DeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDot11Capabilities", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetDot11CapabilitiesResponse GetDot11Capabilities(GetDot11CapabilitiesRequest request);

        /// <summary>
        /// Takes InterfaceToken in and returns one Dot11Status object under the Status element
        /// name.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetDot11Status", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Status")]
        Dot11Status GetDot11Status(string InterfaceToken);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/ScanAvailableDot11Networks", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        ScanAvailableDot11NetworksResponse ScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemUris", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetSystemUrisResponse GetSystemUris(GetSystemUrisRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/StartFirmwareUpgrade", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        StartFirmwareUpgradeResponse StartFirmwareUpgrade(StartFirmwareUpgradeRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/StartSystemRestore", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        StartSystemRestoreResponse StartSystemRestore(StartSystemRestoreRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetStorageConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetStorageConfigurationsResponse GetStorageConfigurations(GetStorageConfigurationsRequest request);

        /// <summary>
        /// The new configuration's token comes back as a Token string element.
        /// GetStorageConfiguration and DeleteStorageConfiguration both read a parameter of that
        /// same name, so a client can pass the returned value straight into them.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/CreateStorageConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Token")]
        string CreateStorageConfiguration(StorageConfigurationData StorageConfiguration);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/GetStorageConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="StorageConfiguration")]
        StorageConfiguration GetStorageConfiguration(string Token);

        /// <summary>
        /// Unlike CreateStorageConfiguration, which takes StorageConfigurationData, this setter
        /// takes the full StorageConfiguration type that GetStorageConfiguration returns.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/SetStorageConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetStorageConfiguration(StorageConfiguration StorageConfiguration);

        [OperationContract(Action="http://www.onvif.org/ver10/device/wsdl/DeleteStorageConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void DeleteStorageConfiguration(string Token);
    }
}
