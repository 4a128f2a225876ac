/*
 * Declares the WCF contract for the ONVIF events service and the message types it exchanges, all
 * serialized with XmlSerializer. A host dispatches each incoming SOAP message to one of the three
 * operations by matching its Action header. It then binds the body either to a wrapped
 * message-contract class or to the Capabilities3 attributes. Each optional Capabilities3 value is
 * paired with a Specified flag that decides whether it is written at all.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    [ServiceContract(Namespace="http://www.onvif.org/ver10/events/wsdl", ConfigurationName="ServiceReference.EventPortType")]
    public interface EventPortType
    {
        /// <summary>
        /// An asterisk ReplyAction tells WCF not to stamp a specific action on the reply.
        /// MessageParameter names the returned element Capabilities instead of the default
        /// GetServiceCapabilitiesResult.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/GetServiceCapabilitiesRequest", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        [return: MessageParameter(Name="Capabilities")]
        Capabilities3 GetServiceCapabilities();

        /// <summary>
        /// IsWrapped on the request and response message contracts makes the body root elements
        /// CreatePullPointSubscription and CreatePullPointSubscriptionResponse in the events
        /// namespace.
        /// </summary>
        [OperationContract(Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRequest", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        CreatePullPointSubscriptionResponse CreatePullPointSubscription(CreatePullPointSubscriptionRequest request);

        [OperationContract(Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/GetEventPropertiesRequest", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        GetEventPropertiesResponse GetEventProperties(GetEventPropertiesRequest request);
    }

    [MessageContract(WrapperName="CreatePullPointSubscription", WrapperNamespace="http://www.onvif.org/ver10/events/wsdl", IsWrapped=true)]
    public partial class CreatePullPointSubscriptionRequest { }
    [MessageContract(WrapperName="CreatePullPointSubscriptionResponse", WrapperNamespace="http://www.onvif.org/ver10/events/wsdl", IsWrapped=true)]
    public partial class CreatePullPointSubscriptionResponse { }

    [MessageContract(WrapperName="GetEventProperties", WrapperNamespace="http://www.onvif.org/ver10/events/wsdl", IsWrapped=true)]
    public partial class GetEventPropertiesRequest { }
    [MessageContract(WrapperName="GetEventPropertiesResponse", WrapperNamespace="http://www.onvif.org/ver10/events/wsdl", IsWrapped=true)]
    public partial class GetEventPropertiesResponse { }

    [System.Serializable, XmlType(TypeName="Capabilities", Namespace="http://www.onvif.org/ver10/events/wsdl")]
    public partial class Capabilities3
    {
        /// <summary>
        /// XmlSerializer writes this attribute only while WSSubscriptionPolicySupportSpecified is
        /// true, and sets that flag when a read message carries it; with the flag false, even a
        /// true value is left out of the XML.
        /// </summary>
        [XmlAttribute] public bool WSSubscriptionPolicySupport { get; set; }
        [XmlIgnore] public bool WSSubscriptionPolicySupportSpecified { get; set; }
        [XmlAttribute] public bool WSPullPointSupport { get; set; }
        [XmlIgnore] public bool WSPullPointSupportSpecified { get; set; }
        [XmlAttribute] public bool WSPausableSubscriptionManagerInterfaceSupport { get; set; }
        [XmlIgnore] public bool WSPausableSubscriptionManagerInterfaceSupportSpecified { get; set; }
        /// <summary>
        /// Since an int defaults to 0, an absent attribute and an explicit 0 look identical here;
        /// only MaxNotificationProducersSpecified tells them apart after reading.
        /// </summary>
        [XmlAttribute] public int MaxNotificationProducers { get; set; }
        [XmlIgnore] public bool MaxNotificationProducersSpecified { get; set; }
        [XmlAttribute] public int MaxPullPoints { get; set; }
        [XmlIgnore] public bool MaxPullPointsSpecified { get; set; }
        [XmlAttribute] public bool PersistentNotificationStorage { get; set; }
        [XmlIgnore] public bool PersistentNotificationStorageSpecified { get; set; }
    }
}
