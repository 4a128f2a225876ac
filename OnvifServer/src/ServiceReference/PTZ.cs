/*
 * Declares the WCF service contract for the PTZ service; an implementing class supplies the
 * behaviour. Each method maps one SOAP action in the PTZ WSDL namespace to an operation. Every
 * operation uses XmlSerializer for both messages and fault details, so the XmlSerializer
 * attributes on the data types decide the wire format. Methods taking a Request class use message
 * contracts that lay out the whole body; the others use plain parameters that WCF wraps by name.
 * None is marked one-way, so void operations still send a reply.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    /// <summary>
    /// ConfigurationName is the name configuration files use to refer to this contract. The
    /// Namespace applies to the operation wrappers and parameter elements.
    /// </summary>
    [ServiceContract(Namespace="http://www.onvif.org/ver20/ptz/wsdl", ConfigurationName="ServiceReference.PTZ")]
    public interface PTZ
    {
        /// <summary>
        /// WCF dispatches an incoming message here when its SOAP action equals Action. ReplyAction
        /// "*" leaves the reply action unfixed, and every operation below repeats this pattern.
        /// MessageParameter names the returned element Capabilities.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Capabilities")]
        Capabilities GetServiceCapabilities();

        /// <summary>
        /// Both sides are message contracts, so the GetNodesRequest and GetNodesResponse classes,
        /// not this signature, lay out the body.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetNodes", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetNodesResponse GetNodes(GetNodesRequest request);

        /// <summary>
        /// A single token parameter goes in, and the node comes back inside a PTZNode element.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetNode", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="PTZNode")]
        PTZNode GetNode(string NodeToken);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="PTZConfiguration")]
        PTZConfiguration GetConfiguration(string PTZConfigurationToken);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetConfigurationsResponse GetConfigurations(GetConfigurationsRequest request);

        /// <summary>
        /// The two parameters become two child elements of the request wrapper in declaration
        /// order; the void result gives an empty reply.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/SetConfiguration", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetConfiguration(PTZConfiguration PTZConfiguration, bool ForcePersistence);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="PTZConfigurationOptions")]
        PTZConfigurationOptions GetConfigurationOptions(string ConfigurationToken);

        /// <summary>
        /// Returns a plain string written as an AuxiliaryResponse element.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/SendAuxiliaryCommand", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="AuxiliaryResponse")]
        string SendAuxiliaryCommand(string ProfileToken, string AuxiliaryData);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetPresets", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetPresetsResponse GetPresets(GetPresetsRequest request);

        /// <summary>
        /// ref makes PresetToken both a request element and a reply element. The caller's value is
        /// read on input, and whatever the implementation leaves in it is returned.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/SetPreset", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetPreset(string ProfileToken, string PresetName, ref string PresetToken);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/RemovePreset", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemovePreset(string ProfileToken, string PresetToken);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GotoPreset", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void GotoPreset(string ProfileToken, string PresetToken, PTZSpeed Speed);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GotoHomePosition", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void GotoHomePosition(string ProfileToken, PTZSpeed Speed);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/SetHomePosition", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void SetHomePosition(string ProfileToken);

        /// <summary>
        /// ContinuousMove uses a message-contract pair like GetNodes, while RelativeMove and
        /// AbsoluteMove below take bare parameters.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/ContinuousMove", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        ContinuousMoveResponse ContinuousMove(ContinuousMoveRequest request);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/RelativeMove", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RelativeMove(string ProfileToken, PTZVector Translation, PTZSpeed Speed);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/AbsoluteMove", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void AbsoluteMove(string ProfileToken, PTZVector Position, PTZSpeed Speed);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetStatus", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="PTZStatus")]
        PTZStatus GetStatus(string ProfileToken);

        /// <summary>
        /// PanTilt and Zoom are separate booleans, each written as its own element after
        /// ProfileToken.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/Stop", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void Stop(string ProfileToken, bool PanTilt, bool Zoom);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetPresetTours", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetPresetToursResponse GetPresetTours(GetPresetToursRequest request);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetPresetTour", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="PresetTour")]
        PresetTour GetPresetTour(string ProfileToken, string PresetTourToken);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetPresetTourOptions", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Options")]
        PTZPresetTourOptions GetPresetTourOptions(string ProfileToken, string PresetTourToken);

        /// <summary>
        /// The returned string is written as a PresetTourToken element in the reply.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/CreatePresetTour", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="PresetTourToken")]
        string CreatePresetTour(string ProfileToken);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/ModifyPresetTour", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void ModifyPresetTour(string ProfileToken, PresetTour PresetTour);

        /// <summary>
        /// Operation is passed as a PTZPresetTourOperation value, serialized by XmlSerializer like
        /// the other parameters.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/OperatePresetTour", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void OperatePresetTour(string ProfileToken, string PresetTourToken, PTZPresetTourOperation Operation);

        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/RemovePresetTour", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        void RemovePresetTour(string ProfileToken, string PresetTourToken);

        /// <summary>
        /// The final operation also uses a message-contract pair; its Request and Response classes
        /// define the body layout.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver20/ptz/wsdl/GetCompatibleConfigurations", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetCompatibleConfigurationsResponse GetCompatibleConfigurations(GetCompatibleConfigurationsRequest request);
    }
}
