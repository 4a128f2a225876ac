/*
 * Hosts the virtual camera's ONVIF SOAP services in a WCF ServiceHost, announces them through
 * WS-Discovery, adds username authentication to every endpoint, and exposes the request queues
 * that the pipe sender drains. The constructor builds the reusable pieces once: the SOAP 1.2 HTTP
 * binding, the discovery behaviors with their scopes and contract types, and the list of actions
 * passed to the authentication behavior. Pipe commands feed camera settings and presets into the
 * single NetworkVideoTransmitter service object. OpenOnvifHost builds a fresh host around that
 * object on each open. The bOpen flag tracks whether a host counts as open and gates both opening
 * and closing.
 */
using Microsoft.ServiceModel.Samples.CustomToken;
using OnvifServer.ManagedClasses;
using OnvifServer.VirtualOnvifCamera;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Discovery;
using System.Xml;
using System.Diagnostics;

namespace OnvifServer
{
    public class Server
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so the session start line is written once per process however many Server
        /// instances are built.
        /// </summary>
        private static bool bLoggerSetup = false;
        /// <summary>
        /// The one service instance passed to every ServiceHost; presets, camera settings and
        /// request queues live on it, so they carry over when the host is closed and reopened.
        /// </summary>
        private NetworkVideoTransmitter serviceObject = new NetworkVideoTransmitter();
        /// <summary>
        /// SOAP action URIs passed as PreAuthActions to each endpoint's AuthenticationBehaviour;
        /// the constructor fills it with ten device, media and PTZ query actions.
        /// </summary>
        private List<string> PreAuthActions;

        //Variables for ServiceHost
        private Binding serviceBinding;
        /// <summary>
        /// Created once and added to each new host, so the same instances are reused across
        /// reopens.
        /// </summary>
        private ServiceDiscoveryBehavior serviceDiscoveryBehavior;
        /// <summary>
        /// Carries the scopes and contract type names advertised for the device endpoint only.
        /// </summary>
        private EndpointDiscoveryBehavior onvifDescoveryBehaviour;
        private ServiceHost onvifHost;

        public delegate void SendMessage(Type t, object o);
        private SendMessage sendObjectCallback;

        /// <summary>
        /// True from the start of an open attempt until that attempt fails or the host is closed;
        /// CloseOnvifHost acts only while it is set.
        /// </summary>
        private bool bOpen;

        public Server()
        {
            setupLogger();
            serviceBinding = createBinding();
            serviceDiscoveryBehavior = new ServiceDiscoveryBehavior();
            // Announcements go out over UDP with the April 2005 WS-Discovery version, the same
            // version as the probe endpoint added in ConfigureDiscovery.
            serviceDiscoveryBehavior.AnnouncementEndpoints.Add(new UdpAnnouncementEndpoint(DiscoveryVersion.WSDiscoveryApril2005));
            onvifDescoveryBehaviour = new EndpointDiscoveryBehavior();
            onvifDescoveryBehaviour.Scopes.Add(new Uri("onvif://www.onvif.org/type/video_encoder"));
            onvifDescoveryBehaviour.Scopes.Add(new Uri("onvif://www.onvif.org/type/ptz"));
            onvifDescoveryBehaviour.Scopes.Add(new Uri("onvif://www.onvif.org/hardware/" + hardwareDescription()));
            onvifDescoveryBehaviour.Scopes.Add(new Uri("onvif://www.onvif.org/Profile/Streaming"));
            onvifDescoveryBehaviour.ContractTypeNames.Add(new XmlQualifiedName("NetworkVideoTransmitter", "http://www.onvif.org/ver10/network/wsdl"));
            onvifDescoveryBehaviour.ContractTypeNames.Add(new XmlQualifiedName("Device", "http://www.onvif.org/ver10/device/wsdl"));
            onvifDescoveryBehaviour.Enabled = true;
            PreAuthActions = new List<string>(10);
            PreAuthActions.Add("http://www.onvif.org/ver10/device/wsdl/GetDeviceInformation");
            PreAuthActions.Add("http://www.onvif.org/ver10/device/wsdl/GetCapabilities");
            PreAuthActions.Add("http://www.onvif.org/ver10/device/wsdl/GetServices");
            PreAuthActions.Add("http://www.onvif.org/ver10/device/wsdl/GetWsdlUrl");
            PreAuthActions.Add("http://www.onvif.org/ver10/device/wsdl/GetServiceCapabilities");
            PreAuthActions.Add("http://www.onvif.org/ver10/device/wsdl/GetHostname");
            PreAuthActions.Add("http://www.onvif.org/ver10/device/wsdl/GetSystemDateAndTime");
            PreAuthActions.Add("http://www.onvif.org/ver10/device/wsdl/GetEndpointReference");
            PreAuthActions.Add("http://www.onvif.org/ver10/media/wsdl/GetServiceCapabilities");
            PreAuthActions.Add("http://www.onvif.org/ver20/ptz/wsdl/GetServiceCapabilities");

        }


        private static void setupLogger()
        {
            if(!bLoggerSetup){
                logger.Info("Session started");
                bLoggerSetup = true;
            }
        }

        public bool open()
        {
            logger.Info("Opening service host");
            return OpenOnvifHost();
        }

        /// <summary>
        /// Every setting is logged before it is passed on, so the log shows the values even if
        /// Initialize throws.
        /// </summary>
        public void setOnvifParams(ManagedClasses.OnvifParams onvifParams)
        {
            logger.Info("Setting onvif params");
            logger.Info("CameraName: " + onvifParams.cameraName);
            logger.Info("StreamingIp: " + onvifParams.streamingIp);
            logger.Info("StreamingPort: " + onvifParams.videoStreamingPort);
            logger.Info("OnvifPort: " + onvifParams.onvifPort);
            logger.Info("Interface: " + onvifParams.userSelectedNetworkInterface);
            logger.Info("StreamType: " + onvifParams.streamType);
            serviceObject.Initialize(onvifParams);
        }

        public void setCameraParams(ManagedClasses.CameraParams cameraParams)
        {
            logger.Info("Setting camera params");
            logger.Info("Width: " + cameraParams.width);
            logger.Info("Height: " + cameraParams.height);
            logger.Info("GovLength: " + cameraParams.govLength);
            logger.Info("FrameRate: " + cameraParams.frameRate);
            logger.Info("BitrateLimit: " + cameraParams.bitrateLimit);
            serviceObject.setMediaProfile(cameraParams);
        }

        public void close()
        {
            logger.Info("Closing service host");
            CloseOnvifHost();
        }

        /// <summary>
        /// Clearing runs after the logging loop, so a null list throws before anything is cleared
        /// and the old presets stay.
        /// </summary>
        public void setSystemPresets(List<PTZPreset> presets)
        {
            logger.Info("Setting system presets");
            foreach (PTZPreset preset in presets)
            {
                logger.Info("Name: " + preset.name);
            }

            serviceObject.clearSystemPresets();
            serviceObject.addSystemPresets(presets);
        }

        /// <summary>
        /// The incoming list replaces the old user presets, and the maximum is set before they are
        /// added; a null list throws in the logging loop and leaves the old presets in place.
        /// </summary>
        public void setUserPresets(List<PTZPreset> presets, int nMaxPresets)
        {
            logger.Info("Setting user presets");
            foreach (PTZPreset preset in presets)
            {
                logger.Info("Name: " + preset.name);
            }

            serviceObject.clearUserPresets();
            serviceObject.setMaxUserPresets(nMaxPresets);
            serviceObject.addUserPresets(presets);
        }

        public void SetSendMessageCallback(SendMessage callback)
        {
            sendObjectCallback = callback;
        }

        /// <summary>
        /// Non-blocking: returns false and leaves request at its default when the queue is empty.
        /// PipeMessageSender calls this first, then the getter for the kind it got.
        /// </summary>
        public bool getRequest(out ONVIFREQUEST request)
        {
            return serviceObject.requestQueue.TryDequeue(out request);
        }

        /// <summary>
        /// Each payload getter reads its own queue, separate from the queue of kinds in getRequest.
        /// </summary>
        public bool getAbsolutePTZRequest(out PTZRequest request)
        {
            return serviceObject.absolutePTZRequestQueue.TryDequeue(out request);
        }

        public bool getContinuousPTZRequest(out PTZRequest request)
        {
            return serviceObject.continuousPTZRequestQueue.TryDequeue(out request);
        }

        public bool getRelativePTZRequest(out PTZRequest request)
        {
            return serviceObject.relativePTZRequestQueue.TryDequeue(out request);
        }

        public bool getStopPTZRequest(out StopPTZRequest request)
        {
            return serviceObject.stopPTZRequestQueue.TryDequeue(out request);
        }

        public bool getGotoPresetRequest(out GotoPresetRequest request)
        {
            return serviceObject.gotoPresetRequestQueue.TryDequeue(out request);
        }

        public bool getSetPresetRequest(out SetPresetRequest request)
        {
            return serviceObject.setPresetRequestQueue.TryDequeue(out request);
        }

        public bool getRemovePresetRequest(out RemovePresetRequest request)
        {
            return serviceObject.removePresetRequestQueue.TryDequeue(out request);
        }

        public void setPresetToken(string token)
        {
            // The token is stored before the event is signalled, so code released by the signal
            // already finds it.
            serviceObject.m_presetToken = token;
            serviceObject.m_presetTokenEvent.Set();
        }

        private static Binding createBinding()
        {
            // Keep-alive is off, so each request uses a new HTTP connection; exact host name
            // comparison means the host name in a request URL must match the base address.
            HttpTransportBindingElement httpTransport = new HttpTransportBindingElement();
            httpTransport.KeepAliveEnabled = false;
            httpTransport.HostNameComparisonMode = HostNameComparisonMode.Exact;
            TextMessageEncodingBindingElement textMessageEncoding = new TextMessageEncodingBindingElement(MessageVersion.Soap12, Encoding.UTF8);
            // The encoding element comes before the transport, which WCF requires to be last in a
            // custom binding.
            return new CustomBinding(new BindingElement[] { textMessageEncoding, httpTransport });
        }

        public void CloseOnvifHost()
        {
            // Nothing happens unless a host was created and is marked open; in states other than
            // Opened or Faulted the host is left as it is but is still marked closed.
            if (onvifHost != null && bOpen)
            {
                try
                {
                    if (onvifHost.State == System.ServiceModel.CommunicationState.Opened)
                    {
                        logger.Info("Attempting to close onvif service host");
                        // A graceful close waits up to five seconds; if it times out or fails, the
                        // catch aborts the host.
                        onvifHost.Close(new TimeSpan(0, 0, 5));
                        logger.Info("Onvif service host closed");
                    }
                    else if (onvifHost.State == System.ServiceModel.CommunicationState.Faulted)
                    {
                        logger.Error("Aborting onvif host from faulted state.");
                        onvifHost.Abort();
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Server: {0}", e.Message);
                    onvifHost.Abort();
                }
                bOpen = false;
            }
            else
            {
                logger.Debug("Onvif service not open or null");
                return;
            }


            return;
        }

        private void onvifHost_Faulted(object sender, EventArgs e)
        {
            logger.Fatal("Onvif service host entered a faulted state");
            // If the host is still marked open, CloseOnvifHost sees the Faulted state and takes
            // its Abort branch.
            CloseOnvifHost();
            bOpen = false;
        }

        public bool OpenOnvifHost()
        {
            // Calling again while open logs an error and returns true without building a new host.
            if (!bOpen)
            {
                // Set before the attempt and cleared on each failure path, so the return value
                // reports whether this call or an earlier one left a host open.
                bOpen = true;
                if (serviceObject.m_camera != null)
                {
                    // The base URI comes from the camera's device settings; each endpoint address
                    // in ConfigureEndpoints is relative to it.
                    onvifHost = new ServiceHost(serviceObject, new Uri(serviceObject.m_camera.Device.m_http_ip_port_onvif));
                    onvifHost.Faulted += new EventHandler(onvifHost_Faulted);
                    // Endpoints and discovery must be added before ConfigureSecurity, which adds
                    // authentication to every endpoint in the description, the UDP discovery
                    // endpoint included.
                    ConfigureScopes();
                    ConfigureEndpoints();
                    ConfigureDiscovery();
                    ConfigureSecurity(serviceObject.username, serviceObject.password);
                    try
                    {
                        logger.Info("Attempting to open onvif service host");
                        // A failure here is logged and clears bOpen, so a later call tries again
                        // with a new host.
                        onvifHost.Open();
                        logger.Info("Onvif host opened.");
                    }
                    catch (AddressAccessDeniedException e)
                    {
                        logger.Error(e, "Windows Access Control List does not allow the current user to use the HTTP Service. Using the program from an administrator account will solve this issue.");
                        bOpen = false;
                    }
                    catch (Exception e)
                    {
                        logger.Error(e, "Failed to open Onvif service host.");
                        bOpen = false;
                    }
                }
                else
                {
                    logger.Error("ServiceObject camera not initialized");
                    bOpen = false;
                }
            }
            else
            {
                logger.Error("Already open");
            }
            // Logs the outcome; the warning needs the camera, so it is skipped when opening failed
            // for lack of one.
            if (bOpen)
            {
                logger.Info("ONVIF Service open in: " + serviceObject.m_camera.Device.m_http_ip_port_onvif.ToString());
            }
            else if (serviceObject.m_camera != null)
            {
                logger.Warn("Could not open ONVIF Service in: " + serviceObject.m_camera.Device.m_http_ip_port_onvif.ToString());
            }

            return bOpen;
        }

        private void ConfigureScopes()
        {
            // The name scope of an earlier open is replaced, not kept beside the new one.
            foreach (Uri scope in onvifDescoveryBehaviour.Scopes.Where(s => s.AbsoluteUri.StartsWith("onvif://www.onvif.org/name/")).ToList())
            {
                onvifDescoveryBehaviour.Scopes.Remove(scope);
            }
            onvifDescoveryBehaviour.Scopes.Add(new Uri("onvif://www.onvif.org/name/" + serviceObject.cameraName));
        }

        private void ConfigureEndpoints()
        {
            // Four endpoints share one binding under the host's base URI, each at the relative
            // path the string generator supplies.
            ServiceEndpoint ep = onvifHost.AddServiceEndpoint(
               typeof(IVirtualOnvifDevice), 
               serviceBinding,
               VirtualOnvifStringGenerator.deviceService);

            ServiceEndpoint ptzEp = onvifHost.AddServiceEndpoint(
               typeof(IVirtualOnvifPTZ), 
               serviceBinding,
               VirtualOnvifStringGenerator.ptzService);
               // Discovery is switched off for the PTZ, media and event endpoints, so only the
               // device endpoint is announced and answers probes.
               ptzEp.EndpointBehaviors.Add(new EndpointDiscoveryBehavior{Enabled = false});

            ServiceEndpoint mediaEp = onvifHost.AddServiceEndpoint(
               typeof(IVirtualOnvifMedia), 
               serviceBinding,
               VirtualOnvifStringGenerator.mediaService);
               mediaEp.EndpointBehaviors.Add(new EndpointDiscoveryBehavior{Enabled = false});

            ServiceEndpoint eventEp = onvifHost.AddServiceEndpoint(
               typeof(ICSEventPortType), 
               serviceBinding,
               VirtualOnvifStringGenerator.eventService);
               eventEp.EndpointBehaviors.Add(new EndpointDiscoveryBehavior { Enabled = false });

            // The shared behavior with the name and hardware scopes goes on the device endpoint
            // only.
            ep.EndpointBehaviors.Add(onvifDescoveryBehaviour);
            // A process-wide setting: HTTP requests made with HttpWebRequest from this process no
            // longer send an Expect: 100-continue header.
            ServicePointManager.Expect100Continue = false;
        }

        private void ConfigureDiscovery()
        {
            // The service behavior sends the UDP announcements set up in the constructor, and the
            // UDP discovery endpoint lets the host answer probes.
            onvifHost.Description.Behaviors.Add(serviceDiscoveryBehavior);
            onvifHost.Description.Endpoints.Add(new UdpDiscoveryEndpoint(DiscoveryVersion.WSDiscoveryApril2005));
        }

        private void ConfigureSecurity(string username, string password)
        {
            foreach (ServiceEndpoint endpoint in onvifHost.Description.Endpoints)
            {
                // A new provider is built for each endpoint from the credentials on the service
                // object at open time, so changed credentials take effect only on the next open.
                endpoint.EndpointBehaviors.Add(new AuthenticationBehaviour
                {
                    PreAuthActions = this.PreAuthActions,
                    UsernamePasswordProvider = new Microsoft.ServiceModel.Samples.CustomToken.UsernamePasswordProvider(username, password)
                });
            }
        }

        private string hardwareDescription()
        {
            var hwDescription = "BVS-";
            Assembly assem = Assembly.GetExecutingAssembly();
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(assem.Location);
            hwDescription += info.FileVersion;
            return hwDescription.Replace(".", "-");
        }
    }
}
