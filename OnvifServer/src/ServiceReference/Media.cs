/*
 * Declares the WCF service contract for the ONVIF media service, covering profile management,
 * attaching and detaching configurations of each kind to a profile, reading and updating those
 * configurations and their options, stream and snapshot URIs, multicast control, video source
 * modes and on-screen display items. Every operation uses XmlSerializer with fault support and a
 * fixed SOAP Action, so the wire format is set by these attributes and by parameter names. Two
 * styles coexist: the plural Get calls, the GetCompatible calls and all OSD calls take one request
 * object, while the rest take plain parameters that WCF wraps in an element named after the
 * operation.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    /// <summary>
    /// Namespace is the XML namespace of every operation wrapper and parameter element, and
    /// ConfigurationName is the contract name a configuration file must use to refer to this
    /// interface; changing either changes what clients and config must match.
    /// </summary>
    [ServiceContract(Namespace="http://www.onvif.org/ver10/media/wsdl", ConfigurationName="ServiceReference.Media")]
    public interface Media
    {
        /// <summary>
        /// Shares its method name with the events contract's GetServiceCapabilities, but the two
        /// stay apart because each contract has its own namespace and Action; MessageParameter
        /// names the returned element Capabilities instead of GetServiceCapabilitiesResult.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Capabilities")]
        Capabilities2 GetServiceCapabilities();

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdlGetVideoSources/", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetVideoSourcesResponse GetVideoSources(GetVideoSourcesRequest request);

        /// <summary>
        /// Takes a single request object, so the body layout comes from GetAudioSourcesRequest and
        /// GetAudioSourcesResponse rather than from parameter names; the same holds for
        /// GetAudioOutputs below and the other request-object operations.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSources", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetAudioSourcesResponse GetAudioSources(GetAudioSourcesRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputs", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetAudioOutputsResponse GetAudioOutputs(GetAudioOutputsRequest request);

        /// <summary>
        /// Name and Token become child elements named exactly Name and Token inside a CreateProfile
        /// wrapper, in that order, so renaming or reordering the parameters changes the request XML
        /// the service expects.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/CreateProfile", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Profile")]
        Profile CreateProfile(string Name, string Token);

        /// <summary>
        /// The single ProfileToken parameter is the whole request; the result travels as a Profile
        /// element, the same name CreateProfile uses for its result.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdlGetProfile/", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Profile")]
        Profile GetProfile(string ProfileToken);

        /// <summary>
        /// Unlike GetProfile, this takes a request object and returns a response object, so no
        /// MessageParameter is needed to name its result.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetProfiles", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetProfilesResponse GetProfiles(GetProfilesRequest request);

        /// <summary>
        /// Each Add operation pairs a profile with a configuration by token; although it returns
        /// void, it is not one-way, so WCF still sends an empty response message back to the
        /// caller.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddVideoEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddVideoEncoderConfiguration(string ProfileToken, string ConfigurationToken);

        /// <summary>
        /// Only ProfileToken travels in the request, so an implementation can locate what to detach
        /// solely from the profile and the configuration kind this operation stands for.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemoveVideoEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveVideoEncoderConfiguration(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddVideoSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddVideoSourceConfiguration(string ProfileToken, string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemoveVideoSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveVideoSourceConfiguration(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddAudioEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddAudioEncoderConfiguration(string ProfileToken, string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveAudioEncoderConfiguration(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddAudioSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddAudioSourceConfiguration(string ProfileToken, string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveAudioSourceConfiguration(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddPTZConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddPTZConfiguration(string ProfileToken, string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemovePTZConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemovePTZConfiguration(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddVideoAnalyticsConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddVideoAnalyticsConfiguration(string ProfileToken, string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemoveVideoAnalyticsConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveVideoAnalyticsConfiguration(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddMetadataConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddMetadataConfiguration(string ProfileToken, string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemoveMetadataConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveMetadataConfiguration(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddAudioOutputConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddAudioOutputConfiguration(string ProfileToken, string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioOutputConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveAudioOutputConfiguration(string ProfileToken);

        /// <summary>
        /// Every Add/Remove pair in this contract follows the same shape, two tokens in and one
        /// token out; a new configuration kind added here should keep both halves consistent.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/AddAudioDecoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AddAudioDecoderConfiguration(string ProfileToken, string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioDecoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemoveAudioDecoderConfiguration(string ProfileToken);

        /// <summary>
        /// Returns void over a request-reply exchange, so a caller sees success as an empty reply
        /// and failure only as a SOAP fault, which SupportFaults lets XmlSerializer read and write.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/DeleteProfile", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void DeleteProfile(string ProfileToken);

        /// <summary>
        /// The eight plural configuration getters each have their own request and response type, so
        /// each can change its body shape without touching the others.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetVideoSourceConfigurationsResponse GetVideoSourceConfigurations(GetVideoSourceConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetVideoEncoderConfigurationsResponse GetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdlGetAudioSourceConfigurations/", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetAudioSourceConfigurationsResponse GetAudioSourceConfigurations(GetAudioSourceConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetAudioEncoderConfigurationsResponse GetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoAnalyticsConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetVideoAnalyticsConfigurationsResponse GetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetMetadataConfigurationsResponse GetMetadataConfigurations(GetMetadataConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetAudioOutputConfigurationsResponse GetAudioOutputConfigurations(GetAudioOutputConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetAudioDecoderConfigurationsResponse GetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request);

        /// <summary>
        /// Looks up one configuration by token; all eight single-configuration getters name their
        /// result Configuration, so on the wire only the Action and the element's type tell them
        /// apart.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Configuration")]
        VideoSourceConfiguration GetVideoSourceConfiguration(string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Configuration")]
        VideoEncoderConfiguration GetVideoEncoderConfiguration(string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Configuration")]
        AudioSourceConfiguration GetAudioSourceConfiguration(string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Configuration")]
        AudioEncoderConfiguration GetAudioEncoderConfiguration(string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoAnalyticsConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Configuration")]
        VideoAnalyticsConfiguration GetVideoAnalyticsConfiguration(string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Configuration")]
        MetadataConfiguration GetMetadataConfiguration(string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Configuration")]
        AudioOutputConfiguration GetAudioOutputConfiguration(string ConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Configuration")]
        AudioDecoderConfiguration GetAudioDecoderConfiguration(string ConfigurationToken);

        /// <summary>
        /// Eight GetCompatible operations follow, one per configuration kind, each with its own
        /// request type, response type and Action.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoEncoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleVideoEncoderConfigurationsResponse GetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoSourceConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleVideoSourceConfigurationsResponse GetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioEncoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleAudioEncoderConfigurationsResponse GetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioSourceConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleAudioSourceConfigurationsResponse GetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoAnalyticsConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleVideoAnalyticsConfigurationsResponse GetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleMetadataConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleMetadataConfigurationsResponse GetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioOutputConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleAudioOutputConfigurationsResponse GetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioDecoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleAudioDecoderConfigurationsResponse GetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request);

        /// <summary>
        /// The whole configuration object is written as a Configuration element, followed by
        /// ForcePersistence as an xs:boolean element; the parameter names are the element names.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetVideoSourceConfiguration(VideoSourceConfiguration Configuration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetVideoEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetVideoEncoderConfiguration(VideoEncoderConfiguration Configuration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetAudioSourceConfiguration(AudioSourceConfiguration Configuration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetAudioEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetAudioEncoderConfiguration(AudioEncoderConfiguration Configuration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetVideoAnalyticsConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetVideoAnalyticsConfiguration(VideoAnalyticsConfiguration Configuration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetMetadataConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetMetadataConfiguration(MetadataConfiguration Configuration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetAudioOutputConfiguration(AudioOutputConfiguration Configuration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetAudioDecoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetAudioDecoderConfiguration(AudioDecoderConfiguration Configuration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdlGetVideoSourceConfigurationOptions/", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Options")]
        VideoSourceConfigurationOptions GetVideoSourceConfigurationOptions(string ConfigurationToken, string ProfileToken);

        /// <summary>
        /// ConfigurationToken precedes ProfileToken in the request wrapper, matching parameter
        /// order; all seven options getters name their result Options through MessageParameter.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Options")]
        VideoEncoderConfigurationOptions GetVideoEncoderConfigurationOptions(string ConfigurationToken, string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Options")]
        AudioSourceConfigurationOptions GetAudioSourceConfigurationOptions(string ConfigurationToken, string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Options")]
        AudioEncoderConfigurationOptions GetAudioEncoderConfigurationOptions(string ConfigurationToken, string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Options")]
        MetadataConfigurationOptions GetMetadataConfigurationOptions(string ConfigurationToken, string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Options")]
        AudioOutputConfigurationOptions GetAudioOutputConfigurationOptions(string ConfigurationToken, string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Options")]
        AudioDecoderConfigurationOptions GetAudioDecoderConfigurationOptions(string ConfigurationToken, string ProfileToken);

        /// <summary>
        /// Only ConfigurationToken is sent in the request; the reply carries TotalNumber first and
        /// then the out parameters in declared order. For example, returning 3 with JPEG 1, H264 2
        /// and MPEG4 0 yields TotalNumber 3, JPEG 1, H264 2, MPEG4 0 as sibling elements.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetGuaranteedNumberOfVideoEncoderInstances", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="TotalNumber")]
        int GetGuaranteedNumberOfVideoEncoderInstances(out int JPEG, out int H264, out int MPEG4, string ConfigurationToken);

        /// <summary>
        /// StreamSetup shares its name with its type, so the first request element is named
        /// StreamSetup and ProfileToken follows it; the result is written as a MediaUri element,
        /// the same name GetSnapshotUri uses.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetStreamUri", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="MediaUri")]
        MediaUri GetStreamUri(StreamSetup StreamSetup, string ProfileToken);

        /// <summary>
        /// Start and Stop each take only the profile token and return an empty reply; any failure
        /// must reach the caller as a SOAP fault.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/StartMulticastStreaming", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void StartMulticastStreaming(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/StopMulticastStreaming", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void StopMulticastStreaming(string ProfileToken);

        /// <summary>
        /// Takes only the profile token, so the request cannot name a particular stream beyond that
        /// profile.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetSynchronizationPoint", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetSynchronizationPoint(string ProfileToken);

        /// <summary>
        /// Shares the MediaUri result element and type with GetStreamUri but needs no StreamSetup,
        /// only the profile token.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetSnapshotUri", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="MediaUri")]
        MediaUri GetSnapshotUri(string ProfileToken);

        /// <summary>
        /// Uses a request object like the other plural getters, and its response type defines how
        /// the list of modes is laid out.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceModes", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetVideoSourceModesResponse GetVideoSourceModes(GetVideoSourceModesRequest request);

        /// <summary>
        /// MessageParameter makes the bool result travel as a Reboot element instead of WCF's
        /// default SetVideoSourceModeResult; removing that attribute changes the response XML
        /// clients read.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetVideoSourceMode", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Reboot")]
        bool SetVideoSourceMode(string VideoSourceToken, string VideoSourceModeToken);

        /// <summary>
        /// All six OSD operations take request objects and return response objects, including
        /// create, set and delete, so none of them returns void.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetOSDs", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetOSDsResponse GetOSDs(GetOSDsRequest request);

        /// <summary>
        /// Fetches a single OSD through GetOSDRequest rather than a bare token parameter, unlike
        /// the single-configuration getters above.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetOSD", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetOSDResponse GetOSD(GetOSDRequest request);

        /// <summary>
        /// The options request and response types define what the caller may send and get back,
        /// independent of the GetOSD types.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/GetOSDOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetOSDOptionsResponse GetOSDOptions(GetOSDOptionsRequest request);

        /// <summary>
        /// Returns a SetOSDResponse object, so the reply has a typed wrapper even where it may hold
        /// no data.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/SetOSD", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        SetOSDResponse SetOSD(SetOSDRequest request);

        /// <summary>
        /// Creation goes through CreateOSDRequest, and whatever the reply reports is carried in
        /// CreateOSDResponse.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/CreateOSD", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        CreateOSDResponse CreateOSD(CreateOSDRequest request);

        /// <summary>
        /// Deletion also returns a typed DeleteOSDResponse, which keeps it consistent with the
        /// other five OSD operations.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/media/wsdl/DeleteOSD", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        DeleteOSDResponse DeleteOSD(DeleteOSDRequest request);
    }
}
