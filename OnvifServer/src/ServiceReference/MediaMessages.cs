/*
 * Declares the wrapped SOAP message contracts for the media service operations. Each request class
 * becomes the operation's wrapper element in the media WSDL namespace, and each response class
 * holds what the reply carries. Request classes have either no body members, which gives an empty
 * wrapper, or a single token string. Populated responses expose one public array field, or an
 * options object plus extension elements. Under XmlSerializer, array items are written as repeated
 * sibling elements named by XmlElement, so a null or empty array both give a wrapper with no
 * children. Each populated response has a parameterless constructor for deserialization and a
 * one-argument constructor for code that builds a reply.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    [MessageContract(WrapperName="GetVideoSources", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoSourcesRequest { }
    [MessageContract(WrapperName="GetVideoSourcesResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoSourcesResponse
    {
        /// <summary>
        /// Order=0 makes this the first and only body part inside the GetVideoSourcesResponse
        /// wrapper. XmlElement on an array writes each item as its own VideoSources element
        /// directly under the wrapper, with no container element around the list.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("VideoSources")]
        public VideoSource[] VideoSources;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. Declaring the one-argument
        /// constructor below removes the implicit one, so this one is declared explicitly. The
        /// field stays null until it is assigned.
        /// </summary>
        public GetVideoSourcesResponse() { }

        /// <summary>
        /// Lets a service method build the reply in one expression from an array it already holds.
        /// </summary>
        public GetVideoSourcesResponse(VideoSource[] VideoSources)
        {
            // Stores the caller's array reference without copying it. Changes the caller makes to
            // that array before the reply is written appear in the message.
            this.VideoSources = VideoSources;
        }
    }

    [MessageContract(WrapperName="GetAudioSources", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioSourcesRequest { }
    [MessageContract(WrapperName="GetAudioSourcesResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioSourcesResponse
    {
        /// <summary>
        /// Uses the same single-part layout as the video source reply, with each AudioSource
        /// written as a sibling AudioSources element. Null and empty arrays both yield a wrapper
        /// with no children.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("AudioSources")]
        public AudioSource[] AudioSources;

        /// <summary>
        /// Kept for deserialization, because the one-argument constructor suppresses the
        /// compiler-generated default.
        /// </summary>
        public GetAudioSourcesResponse() { }

        public GetAudioSourcesResponse(AudioSource[] AudioSources)
        {
            // This is a reference assignment only; the array is not cloned.
            this.AudioSources = AudioSources;
        }
    }

    [MessageContract(WrapperName="GetAudioOutputs", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioOutputsRequest { }
    [MessageContract(WrapperName="GetAudioOutputsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioOutputsResponse
    {
        /// <summary>
        /// Each AudioOutput becomes its own AudioOutputs element under the wrapper, in array order.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("AudioOutputs")]
        public AudioOutput[] AudioOutputs;

        public GetAudioOutputsResponse() { }

        /// <summary>
        /// Example: an array of two outputs gives a response wrapper with two AudioOutputs
        /// children.
        /// </summary>
        public GetAudioOutputsResponse(AudioOutput[] AudioOutputs)
        {
            this.AudioOutputs = AudioOutputs;
        }
    }

    [MessageContract(WrapperName="GetProfiles", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetProfilesRequest { }
    [MessageContract(WrapperName="GetProfilesResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetProfilesResponse
    {
        /// <summary>
        /// Profiles are returned as repeated Profiles elements. Each Profile nests its own
        /// configuration elements, so this one array carries every profile's full content.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Profiles")]
        public Profile[] Profiles;

        /// <summary>
        /// Needed for the same reason as the other parameterless constructors: a type with a
        /// one-argument constructor would otherwise have none.
        /// </summary>
        public GetProfilesResponse() { }

        /// <summary>
        /// Example: passing an array with two profiles yields two Profiles children; passing null
        /// yields an empty GetProfilesResponse element.
        /// </summary>
        public GetProfilesResponse(Profile[] Profiles)
        {
            this.Profiles = Profiles;
        }
    }

    [MessageContract(WrapperName="GetVideoSourceConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoSourceConfigurationsRequest { }
    [MessageContract(WrapperName="GetVideoSourceConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoSourceConfigurationsResponse
    {
        /// <summary>
        /// The element name is Configurations, not the item type name, so three
        /// VideoSourceConfiguration objects appear as three Configurations elements. Every
        /// configuration-list reply below uses the same element name and differs only in item type
        /// and wrapper name.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Configurations")]
        public VideoSourceConfiguration[] Configurations;

        public GetVideoSourceConfigurationsResponse() { }

        public GetVideoSourceConfigurationsResponse(VideoSourceConfiguration[] Configurations)
        {
            // Same uncopied reference assignment as the other list responses.
            this.Configurations = Configurations;
        }
    }

    [MessageContract(WrapperName="GetVideoEncoderConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoEncoderConfigurationsRequest { }
    [MessageContract(WrapperName="GetVideoEncoderConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoEncoderConfigurationsResponse
    {
        /// <summary>
        /// Items are VideoEncoderConfiguration objects, whose own nested elements carry their own
        /// Order values. This field only decides the outer repeated Configurations elements.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Configurations")]
        public VideoEncoderConfiguration[] Configurations;

        public GetVideoEncoderConfigurationsResponse() { }

        public GetVideoEncoderConfigurationsResponse(VideoEncoderConfiguration[] Configurations)
        {
            this.Configurations = Configurations;
        }
    }

    [MessageContract(WrapperName="GetAudioSourceConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioSourceConfigurationsRequest { }
    [MessageContract(WrapperName="GetAudioSourceConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioSourceConfigurationsResponse
    {
        /// <summary>
        /// Audio source configurations use the same repeated Configurations layout inside their own
        /// wrapper.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Configurations")]
        public AudioSourceConfiguration[] Configurations;

        public GetAudioSourceConfigurationsResponse() { }

        public GetAudioSourceConfigurationsResponse(AudioSourceConfiguration[] Configurations)
        {
            this.Configurations = Configurations;
        }
    }

    [MessageContract(WrapperName="GetAudioEncoderConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioEncoderConfigurationsRequest { }
    [MessageContract(WrapperName="GetAudioEncoderConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioEncoderConfigurationsResponse
    {
        /// <summary>
        /// The audio encoder list is serialized exactly like the other configuration lists; only
        /// the wrapper name tells them apart on the wire.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Configurations")]
        public AudioEncoderConfiguration[] Configurations;

        public GetAudioEncoderConfigurationsResponse() { }

        public GetAudioEncoderConfigurationsResponse(AudioEncoderConfiguration[] Configurations)
        {
            this.Configurations = Configurations;
        }
    }

    [MessageContract(WrapperName="GetVideoAnalyticsConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoAnalyticsConfigurationsRequest { }
    [MessageContract(WrapperName="GetVideoAnalyticsConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoAnalyticsConfigurationsResponse
    {
        /// <summary>
        /// Each VideoAnalyticsConfiguration is written as a Configurations element in the media
        /// namespace set by MessageBodyMember.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Configurations")]
        public VideoAnalyticsConfiguration[] Configurations;

        public GetVideoAnalyticsConfigurationsResponse() { }

        public GetVideoAnalyticsConfigurationsResponse(VideoAnalyticsConfiguration[] Configurations)
        {
            this.Configurations = Configurations;
        }
    }

    [MessageContract(WrapperName="GetMetadataConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetMetadataConfigurationsRequest { }
    [MessageContract(WrapperName="GetMetadataConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetMetadataConfigurationsResponse
    {
        /// <summary>
        /// Metadata configurations follow the same single-part, repeated-element pattern.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Configurations")]
        public MetadataConfiguration[] Configurations;

        public GetMetadataConfigurationsResponse() { }

        public GetMetadataConfigurationsResponse(MetadataConfiguration[] Configurations)
        {
            this.Configurations = Configurations;
        }
    }

    [MessageContract(WrapperName="GetAudioOutputConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioOutputConfigurationsRequest { }
    [MessageContract(WrapperName="GetAudioOutputConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioOutputConfigurationsResponse
    {
        /// <summary>
        /// Audio output configurations use the same pattern; a reply with none is just the empty
        /// wrapper.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Configurations")]
        public AudioOutputConfiguration[] Configurations;

        public GetAudioOutputConfigurationsResponse() { }

        public GetAudioOutputConfigurationsResponse(AudioOutputConfiguration[] Configurations)
        {
            this.Configurations = Configurations;
        }
    }

    [MessageContract(WrapperName="GetAudioDecoderConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioDecoderConfigurationsRequest { }
    [MessageContract(WrapperName="GetAudioDecoderConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetAudioDecoderConfigurationsResponse
    {
        /// <summary>
        /// This is the last configuration-list reply in the group, and it uses the same
        /// Configurations element name as the others.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("Configurations")]
        public AudioDecoderConfiguration[] Configurations;

        public GetAudioDecoderConfigurationsResponse() { }

        public GetAudioDecoderConfigurationsResponse(AudioDecoderConfiguration[] Configurations)
        {
            this.Configurations = Configurations;
        }
    }

    [MessageContract(WrapperName="GetCompatibleVideoEncoderConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleVideoEncoderConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleVideoEncoderConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleVideoEncoderConfigurationsResponse { }

    [MessageContract(WrapperName="GetCompatibleVideoSourceConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleVideoSourceConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleVideoSourceConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleVideoSourceConfigurationsResponse { }

    [MessageContract(WrapperName="GetCompatibleAudioEncoderConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleAudioEncoderConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleAudioEncoderConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleAudioEncoderConfigurationsResponse { }

    [MessageContract(WrapperName="GetCompatibleAudioSourceConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleAudioSourceConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleAudioSourceConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleAudioSourceConfigurationsResponse { }

    [MessageContract(WrapperName="GetCompatibleVideoAnalyticsConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleVideoAnalyticsConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleVideoAnalyticsConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleVideoAnalyticsConfigurationsResponse { }

    [MessageContract(WrapperName="GetCompatibleMetadataConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleMetadataConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleMetadataConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleMetadataConfigurationsResponse { }

    [MessageContract(WrapperName="GetCompatibleAudioOutputConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleAudioOutputConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleAudioOutputConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleAudioOutputConfigurationsResponse { }

    [MessageContract(WrapperName="GetCompatibleAudioDecoderConfigurations", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleAudioDecoderConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleAudioDecoderConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetCompatibleAudioDecoderConfigurationsResponse { }

    [MessageContract(WrapperName="GetVideoSourceModes", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoSourceModesRequest
    {
        /// <summary>
        /// This request has a body, unlike the earlier ones. With no XmlElement attribute, the
        /// element name is the member name, VideoSourceToken, in the media namespace.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        public string VideoSourceToken;
    }

    [MessageContract(WrapperName="GetVideoSourceModesResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetVideoSourceModesResponse
    {
        /// <summary>
        /// Each mode is written as a VideoSourceModes element under the wrapper, in array order.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("VideoSourceModes")]
        public VideoSourceMode[] VideoSourceModes;

        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public GetVideoSourceModesResponse() { }

        public GetVideoSourceModesResponse(VideoSourceMode[] VideoSourceModes)
        {
            // Stores the array reference as given.
            this.VideoSourceModes = VideoSourceModes;
        }
    }

    [MessageContract(WrapperName="GetOSDs", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetOSDsRequest
    {
        /// <summary>
        /// The only body part of the request. It is written as a ConfigurationToken element inside
        /// the GetOSDs wrapper.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        public string ConfigurationToken;
    }

    [MessageContract(WrapperName="GetOSDsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetOSDsResponse
    {
        /// <summary>
        /// OSDConfiguration items are written as repeated OSDs elements; null or empty gives an
        /// empty reply wrapper.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        [XmlElement("OSDs")]
        public OSDConfiguration[] OSDs;

        public GetOSDsResponse() { }

        public GetOSDsResponse(OSDConfiguration[] OSDs)
        {
            // The caller's array becomes the reply content without being copied.
            this.OSDs = OSDs;
        }
    }

    [MessageContract(WrapperName="GetOSD", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetOSDRequest { }
    [MessageContract(WrapperName="GetOSDResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetOSDResponse { }

    [MessageContract(WrapperName="GetOSDOptions", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetOSDOptionsRequest { }
    [MessageContract(WrapperName="GetOSDOptionsResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class GetOSDOptionsResponse
    {
        /// <summary>
        /// Order=0 puts OSDOptions first, and Order=1 on Any places the extension elements after it
        /// inside the same wrapper.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=0)]
        public OSDConfigurationOptions OSDOptions;
        /// <summary>
        /// XmlAnyElement marks this part as a holder for arbitrary XML elements. They are kept as
        /// XmlElement nodes rather than mapped to a typed class.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver10/media/wsdl", Order=1)]
        [XmlAnyElement]
        public System.Xml.XmlElement[] Any;

        /// <summary>
        /// Parameterless constructor for deserialization; both parts stay null until set.
        /// </summary>
        public GetOSDOptionsResponse() { }

        /// <summary>
        /// Sets both parts together; neither argument is checked for null.
        /// </summary>
        public GetOSDOptionsResponse(OSDConfigurationOptions OSDOptions, System.Xml.XmlElement[] Any)
        {
            this.OSDOptions = OSDOptions;
            this.Any = Any;
        }
    }

    [MessageContract(WrapperName="SetOSD", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class SetOSDRequest { }
    [MessageContract(WrapperName="SetOSDResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class SetOSDResponse { }

    [MessageContract(WrapperName="CreateOSD", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class CreateOSDRequest { }
    [MessageContract(WrapperName="CreateOSDResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class CreateOSDResponse { }

    [MessageContract(WrapperName="DeleteOSD", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class DeleteOSDRequest { }
    [MessageContract(WrapperName="DeleteOSDResponse", WrapperNamespace="http://www.onvif.org/ver10/media/wsdl", IsWrapped=true)]
    public partial class DeleteOSDResponse { }
}
