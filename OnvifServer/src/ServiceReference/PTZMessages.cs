using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    [MessageContract(WrapperName="GetNodes", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetNodesRequest { }
    [MessageContract(WrapperName="GetNodesResponse", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetNodesResponse
    {
        /// <summary>
        /// The body is a single GetNodesResponse wrapper in the PTZ namespace. XmlElement writes
        /// one PTZNode element per item directly inside it, so a null or empty array leaves the
        /// wrapper empty.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        [XmlElement("PTZNode")]
        public PTZNode[] PTZNode;

        /// <summary>
        /// Declaring the array constructor removes C#'s implicit parameterless one, so it is
        /// restated here to keep the parameterless form available.
        /// </summary>
        public GetNodesResponse() { }

        public GetNodesResponse(PTZNode[] PTZNode)
        {
            this.PTZNode = PTZNode;
        }
    }

    [MessageContract(WrapperName="GetConfigurations", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetConfigurationsRequest { }
    [MessageContract(WrapperName="GetConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetConfigurationsResponse
    {
        /// <summary>
        /// Each configuration becomes its own PTZConfiguration element inside the wrapper, with no
        /// inner list element.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        [XmlElement("PTZConfiguration")]
        public PTZConfiguration[] PTZConfiguration;

        public GetConfigurationsResponse() { }

        public GetConfigurationsResponse(PTZConfiguration[] PTZConfiguration)
        {
            this.PTZConfiguration = PTZConfiguration;
        }
    }

    [MessageContract(WrapperName="GetPresets", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetPresetsRequest
    {
        /// <summary>
        /// The field name ProfileToken becomes the element name inside the GetPresets wrapper.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        public string ProfileToken;

        public GetPresetsRequest() { }

        public GetPresetsRequest(string ProfileToken)
        {
            this.ProfileToken = ProfileToken;
        }
    }

    [MessageContract(WrapperName="GetPresetsResponse", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetPresetsResponse
    {
        [MessageBodyMember(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        [XmlElement("Preset")]
        public PTZPreset[] Preset;

        public GetPresetsResponse() { }

        public GetPresetsResponse(PTZPreset[] Preset)
        {
            this.Preset = Preset;
        }
    }

    [MessageContract(WrapperName="ContinuousMove", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class ContinuousMoveRequest
    {
        /// <summary>
        /// Body members are written in Order sequence. Velocity is the only member, so it is the
        /// sole child of ContinuousMove.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=1)]
        public PTZSpeed Velocity;
    }

    [MessageContract(WrapperName="ContinuousMoveResponse", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class ContinuousMoveResponse { }

    [MessageContract(WrapperName="GetPresetTours", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetPresetToursRequest
    {
        [MessageBodyMember(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        public string ProfileToken;
    }

    [MessageContract(WrapperName="GetPresetToursResponse", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetPresetToursResponse
    {
        /// <summary>
        /// No constructors are declared here, so only the implicit parameterless one exists, and
        /// PresetTour is assigned directly.
        /// </summary>
        [MessageBodyMember(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        [XmlElement("PresetTour")]
        public PresetTour[] PresetTour;
    }

    [MessageContract(WrapperName="GetCompatibleConfigurations", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetCompatibleConfigurationsRequest { }
    [MessageContract(WrapperName="GetCompatibleConfigurationsResponse", WrapperNamespace="http://www.onvif.org/ver20/ptz/wsdl", IsWrapped=true)]
    public partial class GetCompatibleConfigurationsResponse { }
}
