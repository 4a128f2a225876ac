/*
 * Checks that an ONVIF camera can be reached and collects its H.264 stream addresses. connect
 * opens a device channel to read the media service address, then opens a media channel to list
 * profiles. It keeps only H.264 profiles, sorts them largest frame first and fetches one RTSP URI
 * per profile. Each channel is built with its own username-token binding and aborted in a finally
 * block. Any failure returns false, and StreamInfos is replaced only when every step succeeds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using Microsoft.ServiceModel.Samples.CustomToken;
using NLog;
using PridaDex.ONVIF;
using System.Linq;
using Solrovio.Model;
using System.Xml.Linq;

namespace PridaDex {
    class OnvifClient {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        public List<StreamInfo> StreamInfos { get; set; }

        /// <summary>
        /// Create and initialize a binding that uses a UsernameSecurityToken to authenticate.
        /// </summary>
        /// <remarks>Caller is responsible for closing the binding object.</remarks>
        Binding createBinding() {
            HttpTransportBindingElement httpTransport = new HttpTransportBindingElement();

            var transportSecurity = new TransportSecurityBindingElement();
            transportSecurity.EndpointSupportingTokenParameters.SignedEncrypted.Add(
                new UsernameTokenParameters());

            // NOTE: Sometimes will try to connect to HTTP endpoint, so enable the insecure bit
            transportSecurity.AllowInsecureTransport = true;
            // No timestamp header is added to the security section of outgoing messages.
            transportSecurity.IncludeTimestamp = false;

            var encoding = new TextMessageEncodingBindingElement(
                MessageVersion.Soap12,
                Encoding.UTF8);

            return new CustomBinding(
                transportSecurity, encoding, httpTransport);
        }

        private static TChannel GetChannel<TChannel>(Binding binding, string serviceAddressText, string serverUsername, string serverPassword) {
            var serviceAddress = new EndpointAddress(serviceAddressText);

            var factory = new ChannelFactory<TChannel>(binding, serviceAddress);

            var credentials = new UsernameClientCredentials(new UsernameInfo(serverUsername, serverPassword));

            // The default credentials behaviour is removed first so that the endpoint carries only
            // the username-token credentials added next.
            factory.Endpoint.Behaviors.Remove(typeof(ClientCredentials));
            factory.Endpoint.Behaviors.Add(credentials);
            return factory.CreateChannel();
        }

        /// <summary>
        /// Verify the connection to the device through the ONVIF connection.
        /// </summary>
        /// <returns>true if the connection was successfully.</returns>
        public bool connect(String deviceURL,String user,String pass) {
            String mediaURL = "";

            if (deviceURL.StartsWith("http://")) { 
                // Use user/pass to connect to device
                Device deviceProxy = GetChannel<Device>(createBinding(), deviceURL, user, pass);


                try {
                    // Once connection ok, read Media URL
                    var res = deviceProxy.GetCapabilities(new GetCapabilitiesRequest());
                    // If the device reports no media capability, this line throws, and the catch
                    // below turns that into false.
                    mediaURL = res.Capabilities.Media.XAddr;
                } catch (Exception e) {

                    m_logger.Debug("Something wrong with Device: " + e.Message);
                    return false;
                } finally {
                    ((IClientChannel)deviceProxy).Abort();
                }
            } else {
                return false;
            }

            // An empty media address means no media service was found, so the method stops with
            // false.
            if (mediaURL != "") {
                // Connect to media URL 
                Media mediaProxy = GetChannel<Media>(createBinding(), mediaURL, user, pass);

                try {
                    // Once connection ok, read profiles
                    var res = mediaProxy.GetProfiles(new GetProfilesRequest());

                    // Filter profile with H264 config and is not null
                    List<PridaDex.ONVIF.Profile> profiles = res.Profiles.Where(x => x.VideoEncoderConfiguration != null && x.VideoEncoderConfiguration.Encoding == PridaDex.ONVIF.VideoEncoding.H264).ToList();

                    // When the device has no H.264 profile, the method returns false and leaves
                    // any earlier StreamInfos in place.
                    if (profiles.Count>0)
                    {
                        // The same request, RTP unicast over RTSP, is used for every profile.
                        var streamSetup = new StreamSetup()
                        {
                            Stream = StreamType.RTPUnicast,
                            Transport = new Transport()
                            {
                                Protocol = TransportProtocol.RTSP
                            }
                        };
                        // Profiles are sorted by pixel count, so 1920x1080 (2073600) comes before
                        // 1280x720 (921600). Profiles with equal area keep the device's order.
                        List<PridaDex.ONVIF.Profile> orderedProfile = profiles.OrderByDescending(x => x.VideoEncoderConfiguration.Resolution.Width * x.VideoEncoderConfiguration.Resolution.Height).ToList<PridaDex.ONVIF.Profile>();
                        List<StreamInfo> streams = new List<StreamInfo>();
                        foreach (PridaDex.ONVIF.Profile profile in orderedProfile) {
                            String streamUri = mediaProxy.GetStreamUri(streamSetup, profile.token).Uri;
                            // The index is the profile's position in the sorted list, so 0 is the
                            // largest stream.
                            streams.Add(new StreamInfo(profile, streamUri, streams.Count));
                        }
                        // Assigned only after every GetStreamUri call has returned, so a failure
                        // partway through leaves the old list unchanged.
                        StreamInfos = streams;
                        
                    }
                    else
                    {
                        return false;
                    }
                } catch (Exception e) {
                    m_logger.Debug("Something wrong with Media: " + e.Message);
                    return false;
                } finally {
                    ((IClientChannel)mediaProxy).Abort();
                }
            } else {
                return false;
            }
            return true;
        }
    }
}
