using System.ServiceModel;

namespace OnvifServer.VirtualOnvifCamera
{
    /// <summary>
    /// The contracts Server hosts, one per ONVIF service endpoint. Each takes the operations of its
    /// ONVIF port type and adds DoNothing.
    /// </summary>
    [ServiceContract(Namespace = "http://www.onvif.org/ver10/device/wsdl")]
    public interface IVirtualOnvifDevice : ServiceReference.Device
    {
        [OperationContract]
        void DoNothing();
    }

    [ServiceContract(Namespace = "http://www.onvif.org/ver20/ptz/wsdl")]
    public interface IVirtualOnvifPTZ : ServiceReference.PTZ
    {
        [OperationContract]
        void DoNothing();
    }

    [ServiceContract(Namespace = "http://www.onvif.org/ver10/media/wsdl")]
    public interface IVirtualOnvifMedia : ServiceReference.Media
    {
        [OperationContract]
        void DoNothing();
    }

    [ServiceContract(Namespace = "http://www.onvif.org/ver10/events/wsdl")]
    public interface ICSEventPortType : ServiceReference.EventPortType
    {
        [OperationContract]
        void DoNothing();
    }
}
