using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServer.ServiceReference
{
    // WS-Notification message wrappers and faults used by the NotificationProducer, PausableSubscriptionManager
    // and NotificationConsumer contracts; nothing hosts these contracts, so they carry no body members.
    [MessageContract(WrapperName="Subscribe", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class SubscribeRequest { }
    [MessageContract(WrapperName="SubscribeResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class SubscribeResponse1 { }
    [MessageContract(WrapperName="GetCurrentMessage", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class GetCurrentMessageRequest { }
    [MessageContract(WrapperName="GetCurrentMessageResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class GetCurrentMessageResponse1 { }
    [MessageContract(WrapperName="Renew", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class RenewRequest { }
    [MessageContract(WrapperName="RenewResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class RenewResponse1 { }
    [MessageContract(WrapperName="PauseSubscription", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class PauseSubscriptionRequest { }
    [MessageContract(WrapperName="PauseSubscriptionResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class PauseSubscriptionResponse1 { }
    [MessageContract(WrapperName="ResumeSubscription", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class ResumeSubscriptionRequest { }
    [MessageContract(WrapperName="ResumeSubscriptionResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class ResumeSubscriptionResponse1 { }
    [MessageContract(WrapperName="Unsubscribe", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class UnsubscribeRequest { }
    [MessageContract(WrapperName="UnsubscribeResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class UnsubscribeResponse1 { }
    [MessageContract(WrapperName="Notify", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class Notify1 { }

    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class InvalidFilterFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class InvalidMessageContentExpressionFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class InvalidProducerPropertiesExpressionFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class InvalidTopicExpressionFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class MultipleTopicsSpecifiedFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class NoCurrentMessageOnTopicFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class NotifyMessageNotSupportedFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class PauseFailedFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class ResumeFailedFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class SubscribeCreationFailedFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class TopicExpressionDialectUnknownFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class TopicNotSupportedFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class UnableToDestroySubscriptionFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class UnacceptableInitialTerminationTimeFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class UnacceptableTerminationTimeFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class UnrecognizedPolicyRequestFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public partial class UnsupportedPolicyRequestFaultType { }
    [Serializable, XmlType(Namespace="http://docs.oasis-open.org/wsrf/r-2")]
    public partial class ResourceUnknownFaultType { }
}
