/*
 * Plain holder for ONVIF server settings: ports, network interface index, streaming address,
 * camera name and credentials, with no logic of its own.
 */
namespace OnvifServer.ManagedClasses
{
    public class OnvifParams
    {
        public int onvifPort;
        public int videoStreamingPort;
        public int userSelectedNetworkInterface;
        public string streamingIp;
        public string streamType;
        public string cameraName;
        public string username;
        public string password;
        public string iv;
    }
}
