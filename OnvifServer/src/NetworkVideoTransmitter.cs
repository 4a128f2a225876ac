using Solrovio.Helper;
using Microsoft.ServiceModel.Samples.CustomToken;
using NLog;
using static OnvifServer.Authentication.Faulter;
using OnvifServer.ManagedClasses;
using OnvifServer.ServiceReference;
using OnvifServer.SOAP;
using OnvifServer.VirtualOnvifCamera;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security.Tokens;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace OnvifServer
{
	//---------------------------------------------------WSDL implementation
	[DispatchByBodyBehavior]
	[ServiceBehavior(AddressFilterMode = AddressFilterMode.Any, 
		AutomaticSessionShutdown = true,
		UseSynchronizationContext = false,
		InstanceContextMode = InstanceContextMode.Single,
		ValidateMustUnderstand = false)]
	public class NetworkVideoTransmitter :
		IVirtualOnvifDevice,
		ServiceReference.Device,
		IVirtualOnvifPTZ,
		ServiceReference.PTZ,
		IVirtualOnvifMedia,
		ServiceReference.Media,
		ICSEventPortType,
		ServiceReference.EventPortType
	{
		[XmlIgnore]
		private static Logger logger = LogManager.GetCurrentClassLogger();
		[XmlIgnore]
		public VirtualOnvifCamera.VirtualOnvifCamera m_camera;
		[XmlIgnore]
		public string videoStreamingIPstr;//rtsp://127.0.0.1:556/h264

		[XmlIgnore]
		public string videoStreamingIPLowQualitystr;//rtsp://127.0.0.1:556/h264

		public string onvifPort = "";
		public string videoStreamingPort = "";
		public string streamingIp = "";
		public string cameraName = "";
		public int userSelectedNetworkInterface;
		public bool security;

		//Custom PTZ control
		public string m_presetToken;
		public AutoResetEvent m_presetTokenEvent = new AutoResetEvent(false);

		//RTSP stuff
		public string username = "";
		public string password = "";		

		//PTZ
		[XmlIgnore]
		public string ptzDefaultNode;
		[XmlIgnore]
		public string ptzDefaultConfigurationToken;

		[XmlIgnore]
		public ConcurrentQueue<PTZRequest> absolutePTZRequestQueue = new ConcurrentQueue<PTZRequest>();

		[XmlIgnore]
		public ConcurrentQueue<PTZRequest> relativePTZRequestQueue = new ConcurrentQueue<PTZRequest>();

		[XmlIgnore]
		public ConcurrentQueue<PTZRequest> continuousPTZRequestQueue = new ConcurrentQueue<PTZRequest>();

		[XmlIgnore]
		public ConcurrentQueue<StopPTZRequest> stopPTZRequestQueue = new ConcurrentQueue<StopPTZRequest>();

		[XmlIgnore]
		public ConcurrentQueue<GotoPresetRequest> gotoPresetRequestQueue = new ConcurrentQueue<GotoPresetRequest>();

		[XmlIgnore]
		public ConcurrentQueue<SetPresetRequest> setPresetRequestQueue = new ConcurrentQueue<SetPresetRequest>();

		[XmlIgnore]
		public ConcurrentQueue<RemovePresetRequest> removePresetRequestQueue = new ConcurrentQueue<RemovePresetRequest>();

		[XmlIgnore]
		public ConcurrentQueue<ONVIFREQUEST> requestQueue = new ConcurrentQueue<ONVIFREQUEST>();

		public NetworkVideoTransmitter()
		{
		}

		public void Initialize(OnvifParams onvifParams)
		{
			videoStreamingPort = onvifParams.videoStreamingPort.ToString();
			onvifPort = onvifParams.onvifPort.ToString();
			cameraName = onvifParams.cameraName;
			streamingIp = onvifParams.streamingIp;
			userSelectedNetworkInterface = onvifParams.userSelectedNetworkInterface;
			username = onvifParams.username;
			password = Encryptor.Decrypt(onvifParams.password, Encryptor.GetBytes(onvifParams.iv));
			m_camera = new VirtualOnvifCamera.VirtualOnvifCamera(onvifPort, cameraName, userSelectedNetworkInterface, streamingIp, username, password);
			ptzDefaultNode = m_camera.PTZ.addNode(20, false);
			ptzDefaultConfigurationToken = m_camera.PTZ.addConfiguration(ptzDefaultNode, 1.0f, 1.0f, "cs_home", "Home");

			absolutePTZRequestQueue = new ConcurrentQueue<PTZRequest>();
			relativePTZRequestQueue = new ConcurrentQueue<PTZRequest>();
			continuousPTZRequestQueue = new ConcurrentQueue<PTZRequest>();
			stopPTZRequestQueue = new ConcurrentQueue<StopPTZRequest>();
			gotoPresetRequestQueue = new ConcurrentQueue<GotoPresetRequest>();
			setPresetRequestQueue = new ConcurrentQueue<SetPresetRequest>();
			removePresetRequestQueue = new ConcurrentQueue<RemovePresetRequest>();
			requestQueue = new ConcurrentQueue<ONVIFREQUEST>();

			videoStreamingIPstr = "rtsp://" +
						m_camera.Device.m_ip + ":" +
						videoStreamingPort + "/h264";

			videoStreamingIPLowQualitystr = "rtsp://" +
						m_camera.Device.m_ip + ":" +
						videoStreamingPort + "/h264_low";

			m_camera.Media.setPTZConfigurations(m_camera.PTZ.configurations);
		}

		public void DoFirstConnection()
		{
			string firmwareVersion, model, serialNumber, hardwareId;
			Device deviceService = GetChannel<Device>(createBinding(),
				m_camera.Device.m_http_ip_port_onvif + "/" + VirtualOnvifStringGenerator.deviceService,
				"admin", "admin");
			try
			{
				deviceService.GetDeviceInformation(out model, out firmwareVersion, out serialNumber, out hardwareId);
			}
			catch (Exception ex)
			{
				logger.Warn( "Something wrong with GetDeviceInformation(): {0}", ex.Message);
			}

			Media mediaService = GetChannel<Media>(createBinding(),
				m_camera.Device.m_http_ip_port_onvif + "/" + VirtualOnvifStringGenerator.mediaService,
				"admin", "admin");
			try
			{
				mediaService.GetProfiles(new GetProfilesRequest());
			}
			catch (Exception ex)
			{
				logger.Warn( "Something wrong with GetProfiles(): {0}", ex.Message);
			}

			PTZ ptzService = GetChannel<PTZ>(createBinding(),
				m_camera.Device.m_http_ip_port_onvif + "/" + VirtualOnvifStringGenerator.ptzService,
				"admin", "admin");

			try
			{
				ptzService.GetNodes(new GetNodesRequest());
			}
			catch (Exception ex)
			{
				logger.Warn( "Something wrong with GetNodes(): {0}", ex.Message);
			}
		}

		private Binding createBinding()
		{
			HttpTransportBindingElement transport = new HttpTransportBindingElement();
			var security = new TransportSecurityBindingElement();
			security.EndpointSupportingTokenParameters.SignedEncrypted.Add(new UsernameTokenParameters());
			security.AllowInsecureTransport = true;
			security.IncludeTimestamp = false;

			var encoding = new TextMessageEncodingBindingElement(MessageVersion.Soap12, Encoding.UTF8);

			return new CustomBinding(security, encoding, transport);
		}

		// Method to create a WCF channel with the appropriate credentials on the ChannelFactory Endpoint
		private static TChannel GetChannel<TChannel>(Binding binding,
													 string serviceAddressText,
													 string serverUsername,
													 string serverPassword)
		{
			// Create the channel factory to the CustomToken service
			EndpointAddress serviceAddress = new EndpointAddress(serviceAddressText);
			ChannelFactory<TChannel> channelFactory = new ChannelFactory<TChannel>(binding, serviceAddress);

			// Create a view of the ClientCredentials specific to this
			// ChannelFactory, where the ClientCredentials must be of the derived type.
			// The ClientCredentials will be used when WCF calls methods on this
			// ChannelFactory.
			UsernameClientCredentials clientCredentials = new UsernameClientCredentials(new UsernameInfo(serverUsername, serverPassword));

			// Ensure this ChannelFactory instance does not load credentials from
			// common places like app.config
			channelFactory.Endpoint.Behaviors.Remove(typeof(ClientCredentials));

			// Add the new custom credentials to the list of credentials this
			// ChannelFactory will load when WCF calls methods
			channelFactory.Endpoint.Behaviors.Add(clientCredentials);

			// Return a channel from this ChannelFactory
			return channelFactory.CreateChannel();
		}

		public void removeUserPreset(string token)
		{
			m_camera.PTZ.removeUserPreset(
				ptzDefaultConfigurationToken,
				token
			);
		}

		public void clearUserPresets()
		{
			m_camera.PTZ.clearUserPresets(
				ptzDefaultConfigurationToken
			);
		}
		public bool canAddUserPreset()
		{
			return m_camera.PTZ.canAddUserPreset(ptzDefaultConfigurationToken);
		}
		public bool addUserPreset(ManagedClasses.PTZPreset preset)
		{
			return m_camera.PTZ.addUserPreset(ptzDefaultConfigurationToken, preset.token, preset.name);
		}
		public void addUserPresets(List<ManagedClasses.PTZPreset> presets)
		{
			foreach (ManagedClasses.PTZPreset preset in presets)
			{
				addUserPreset(preset);
			}
		}
		public void setMaxUserPresets(int nMaxPresets)
		{
			m_camera.PTZ.setMaxUserPresets(
				nMaxPresets
			);
		}

		public void removeSystemPreset(string token)
		{
			m_camera.PTZ.removeSystemPreset(
				ptzDefaultConfigurationToken,
				token
			);
		}

		public void clearSystemPresets()
		{
			m_camera.PTZ.clearSystemPresets(
				ptzDefaultConfigurationToken
			);
		}

		public void addSystemPreset(ManagedClasses.PTZPreset preset)
		{
			m_camera.PTZ.addSystemPreset(ptzDefaultConfigurationToken, preset.token, preset.name);
		}
		public void addSystemPresets(List<ManagedClasses.PTZPreset> presets)
		{
			foreach (ManagedClasses.PTZPreset preset in presets)
			{
				addSystemPreset(preset);
			}
		}
		public void setMediaProfile(CameraParams cameraParams)
		{
			m_camera.Media.clear();

			switch (cameraParams.codingType)
			{
				case CameraParams.CODING.H264:
					m_camera.Media.createProfile(
						videoStreamingIPstr,
						cameraParams.width, cameraParams.height,
						cameraParams.govLength,
						H264Profile.Baseline,
						15,
						cameraParams.bitrateLimit, cameraParams.frameRate,
						cameraParams.frameRate,
						ptzDefaultConfigurationToken);
					break;
				case CameraParams.CODING.MPEG4:
					m_camera.Media.createProfile(
						videoStreamingIPstr,
						cameraParams.width, cameraParams.height,
						cameraParams.govLength,
						Mpeg4Profile.SP,
						15,
						cameraParams.bitrateLimit, cameraParams.frameRate,
						cameraParams.frameRate,
						ptzDefaultConfigurationToken);
					break;
				default:
					break;
			}
		}

		//-------------------------IVirtualOnvifDevice - Special function
		void IVirtualOnvifDevice.DoNothing()
		{
		}

		//-------------------------Device Service Port Type
		GetServicesResponse ServiceReference.Device.GetServices(GetServicesRequest request)
		{
			List<Service> services = m_camera.Device.services.Values.ToList();
			List<Service> newServices = new List<Service>(services.Count);
			foreach (Service service in services)
			{
				Service newService = new Service() { Any = service.Any, AnyAttr = service.AnyAttr, Namespace = service.Namespace, Version = service.Version, XAddr = service.XAddr };
				if (request.IncludeCapability)
				{
					newService.Capabilities = service.Capabilities;
				}
				newServices.Add(newService);
			}

			return new GetServicesResponse(newServices.ToArray());
		}

		DeviceServiceCapabilities ServiceReference.Device.GetServiceCapabilities()
		{
			return m_camera.Device.deviceServiceCapabilities;
		}

		string ServiceReference.Device.GetDeviceInformation(out string Model, out string FirmwareVersion, out string SerialNumber, out string HardwareId)
		{
			Model = m_camera.Device.model;
			FirmwareVersion = m_camera.Device.firmwareVersion;
			SerialNumber = m_camera.Device.serialNumber;
			HardwareId = m_camera.Device.hardwareId;
			return m_camera.Device.manufacturer;
		}

		void ServiceReference.Device.SetSystemDateAndTime(SetDateTimeType DateTimeType, bool DaylightSavings, ServiceReference.TimeZone TimeZone, ServiceReference.DateTime UTCDateTime)
		{
			/**
			* UTCDateTime Note the attribute <UTCDateTime> is supplied to return the UTC DateTime information to
			*   the client. If the DateTimeType is not 'Manual' the DeviceMAY ignore this information.
			*   
			*   <TimeZone>A server implementing this service MAY support this element. The element provides the time zone information
			*   as a string according to the IEEE 1003.1 standard. The client SHOULD leave this element empty in case
			*   the DateTimeType is not 'Manual'. If the server evaluates this element in this case it MUST use the
			*   information supplied in the UTCDateTime parameter to calculate the actual time.
			*       
			*  <DaylightSavings>This Boolean tells the device whether automatically adjust daylight savings.</DaylightSavings>
			*  @param[in] DateTimeType Specifies if the system date and time are set manually or through NTP.
			*  @param[in] TimeZone The new time zone to use. This is an optional parameter that is only valid if the DateTimeType is set to Manual date and time configuration. In case the daylight savings is omitted in the time zone string, the DeviceMAY use the supplied daylight savings parameter to decide whether
			*   daylight savings time is used.
			*  <example>
			*      <example>CST-6:00:00</example>
			*      <description>CST-6:00:00 translates to Mexice CST time zone</description>
			*  </example>
			*  <example>
			*      <example>MEW-03:00:00,M3.2.0,M11.1.0</example>
			*      <description>Translates to Mexico City time plus daylight savings</description>
			* </example>
			*   
			*   <UTCDateTime>This parameter can be set if the time setting type is set to "Manual". It defines the UTC time of the server.</UTCDateTime>
			*   
			* @return <SetSystemDateAndTimeResponse>The response gives no parameters.</SetSystemDateAndTimeResponse>
		   **/
		}

		SystemDateTime ServiceReference.Device.GetSystemDateAndTime()
		{
			System.DateTime realTime = System.DateTime.UtcNow;
			return new SystemDateTime()
			{
				UTCDateTime = new ServiceReference.DateTime()
				{
					Date = new ServiceReference.Date()
					{
						Day = realTime.Day,
						Month = realTime.Month,
						Year = realTime.Year
					},
					Time = new ServiceReference.Time()
					{
						Hour = realTime.Hour,
						Minute = realTime.Minute,
						Second = realTime.Second
					}
				}
			};
		}

		void ServiceReference.Device.SetSystemFactoryDefault(FactoryDefaultType FactoryDefault)
		{
			/**
			*   @param[in] FactoryDefault Method request to perform factory default. Possible values are Hard and Soft.
			* @return Empty response.
			* <description>Method request to perform factory default. Possible values are Hard and Soft.</description>
			**/
		}

		string ServiceReference.Device.UpgradeSystemFirmware(AttachmentData Firmware)
		{
			/**
			* @param[in] Firmware The firmware to upgrade is passed as a XOP optimized binary attachment.
			* @return Upgrade message.
			* <description>The firmware to upgrade is passed as a XOP optimized binary attachment. Returns a message indicating the result of the upgrade.
			*  Please note that the device typically needs to be restarted to finish the upgrade. This should be done manually, unless the response from this request indicates that a reboot is required as described below.
			*  A device may optionally synchronize the firmware upgrade so that other devices in a cluster are upgraded at the same time. After a successful upgrade using SOAP 1.2 the device will send a SOAP 1.2 Fault to the client containing the detail element. The detail element will indicate the reboot type that the device sent to the cluster.
			*  Please note that only cluster aware devices will send such a SOAP Fault. It will not be sent if only one device is upgraded.
			*  The table below lists devices of a cluster of three devices (10.1.1.1, 10.1.1.2 and 10.1.1.3) and the Firmware message and SOAP Fault that is sent if 10.1.1.2 receives an UpgradeSystemFirmware. Please note that if the UpgradeSystemFirmware request is sent with SOAP 1.1 the <detail> element will not be included in the SOAP Fault. The <env:Text> and <env:Value> elements have the same value.</description>
			**/
			return "";
		}

		string ServiceReference.Device.SystemReboot()
		{
			/// @return A message indicating the system is rebooting.
			return "";
		}

		RestoreSystemResponse ServiceReference.Device.RestoreSystem(RestoreSystemRequest request)
		{
			/// @return Empty response.
			return new RestoreSystemResponse();
		}

		GetSystemBackupResponse ServiceReference.Device.GetSystemBackup(ServiceReference.GetSystemBackupRequest request)
		{
			/// @return Backup file in binary form with MIME content type application/octet-stream.
			return new GetSystemBackupResponse();
		}

		SystemLog ServiceReference.Device.GetSystemLog(SystemLogType LogType)
		{
			/// @return System log file as a string.
			return new SystemLog() { String = m_camera.Device.systemLog };
		}

		SupportInformation ServiceReference.Device.GetSystemSupportInformation()
		{
			/// @return System support information as a string.
			return new SupportInformation() { String = m_camera.Device.systemSupportInformation };
		}

		GetScopesResponse ServiceReference.Device.GetScopes(GetScopesRequest request)
		{
			/// @return List of scope parameters of the device.
			return new GetScopesResponse(m_camera.Device.scopes.ToArray());
		}

		SetScopesResponse ServiceReference.Device.SetScopes(SetScopesRequest request)
		{
			/**
			* @param[in] Scopes contains a list of URIs defining the Scopes to set.
			* @return Empty response.
			* <description>
			*   Set the scope parameters of a device without clearing existing scope parameters.
			*   If any NVC sends a SetScopes command with a new Scope to a device, then the new Scope is added in the device's scope list.
			* </description>
			*  <exception>Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			*   <subcode>
			*   <value>Transport error</value>
			*   <description>failed to read / write ONVIF access policy file</description>
			*   </subcode>
			/// * When set scope item is failed because pre-defined scope, returns "ter:OperationProhibited/ter:Security".
			**/

			foreach (string scopeItem in request.Scopes)
			{
				if (m_camera.Device.scopes.FindIndex(element => element.ScopeItem == scopeItem) < 0)
				{
					m_camera.Device.scopes.Add(
						new Scope()
						{
							ScopeItem = scopeItem,
							ScopeDef = ScopeDefinition.Configurable
						});
				}
			}

			return new SetScopesResponse();
		}

		AddScopesResponse ServiceReference.Device.AddScopes(AddScopesRequest request)
		{
			/**
			* @param[in] ScopeItem contains a list of URIs defining the Scopes to add.
			* @return Empty response.
			* <description>
			*   Set the scope parameters of a device without clearing existing scope parameters.
			*   If any NVC sends a SetScopes command with a new Scope to a device, then the new Scope is added in the device's scope list.
			* </description>
			* <exception>Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			*  <subcode>
			*   <value>Transport error</value>
			*   <description>failed to read / write ONVIF access policy file</description>
			*    </subcode>
			**/
			foreach (string item in request.ScopeItem)
			{
				if (m_camera.Device.scopes.FindIndex(element => element.ScopeItem == item) < 0)
				{
					m_camera.Device.scopes.Add(
						new Scope()
						{
							ScopeItem = item,
							ScopeDef = ScopeDefinition.Configurable
						});
				}
			}
			return new AddScopesResponse();
		}

		RemoveScopesResponse ServiceReference.Device.RemoveScopes(RemoveScopesRequest request)
		{
			/**
			* @param[in] ScopeItem contains a list of URIs defining the Scopes to remove.
			* @return A list of Scope parameters that were removed.
			* <description>Deletes scope m_parameters from a device, limited to those specified as configurable.
			 * RemoveScopes has been deprecated in the ONVIF Base Device Test Service Specification version 1.06.</description>
			* <exception>Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			*   <subcode>
			*   <value>Transport error</value>
			*   <description>failed to read / write ONVIF access policy file</description>
			*    </subcode>
			**/
			return new RemoveScopesResponse();
		}

		DiscoveryMode ServiceReference.Device.GetDiscoveryMode()
		{
			/// @return DiscoveryMode information of the device.
			return m_camera.Device.discoveryMode;
		}

		void ServiceReference.Device.SetDiscoveryMode(DiscoveryMode DiscoveryMode)
		{
			/**
			* @param[in] DiscoveryMode The discovery mode of the device. (Discoverable, NonDiscoverable)
			* @return Empty response.
			* <description>Sets the discoverability of a device. If a device is Discoverable in DiscoveryMode, it will respond to a Probe message.
			*              If the device is NonDiscoverable, it will not respond to a Probe message. The default value is Discoverable.</description>
			**/
			m_camera.Device.discoveryMode = DiscoveryMode;
		}

		DiscoveryMode ServiceReference.Device.GetRemoteDiscoveryMode()
		{
			/// @return The RemoteDiscoveryMode setting of the device.
			return m_camera.Device.remoteDiscoveryMode;
		}

		void ServiceReference.Device.SetRemoteDiscoveryMode(DiscoveryMode RemoteDiscoveryMode)
		{
			/**
			* @param[in] RemoteDiscoveryMode The Remote discovery mode of the device. (Discoverable, NonDiscoverable)
			* @return Empty response.
			* <description>Sets the discoverability of a device. If a device is Discoverable in RemoteDiscoveryMode, it will respond to a Probe message.
			 * If the device is NonDiscoverable, it will not respond to a Probe message. The default value is Discoverable.</description>
			**/
			m_camera.Device.remoteDiscoveryMode = RemoteDiscoveryMode;
		}

		GetDPAddressesResponse ServiceReference.Device.GetDPAddresses(GetDPAddressesRequest request)
		{
			/// @return @param[out] DPAddress Lists the DP Address.
			return new GetDPAddressesResponse(m_camera.Device.dpAdresses.ToArray());
		}

		SetDPAddressesResponse ServiceReference.Device.SetDPAddresses(SetDPAddressesRequest request)
		{
			/**
			* @param[in] DPAddress Lists the DP Address.
			* @return Empty response.
			* <description>Set the DP address.(Removed in Ver2.2.2)
			* Set the DP Address.</description>
			**/
			return new SetDPAddressesResponse();
		}

		GetEndpointReferenceResponse ServiceReference.Device.GetEndpointReference(GetEndpointReferenceRequest request)
		{
			/// @return EndpointReference Unique and permanent identifier of the device.
			return new GetEndpointReferenceResponse(m_camera.Device.endpointReference, new XmlElement[] { });
		}

		RemoteUser ServiceReference.Device.GetRemoteUser()
		{
			/// @return GetRemoteUserResponse Remote user settings for endpoint devices. If no RemoteUser has been set, the response will not contain a RemoteUser element.
			/// The password is not included in the response.
			RemoteUser remoteUser = m_camera.Device.remoteUser;
			if (remoteUser == null)
			{
				return null;
			}
			return new RemoteUser()
			{
				Username = remoteUser.Username,
				UseDerivedPassword = remoteUser.UseDerivedPassword,
				Any = remoteUser.Any,
				AnyAttr = remoteUser.AnyAttr
			};
		}

		void ServiceReference.Device.SetRemoteUser(RemoteUser RemoteUser)
		{
			/**
			* @param[in] RemoteUser Sets the user name and password to use on other endpoint devices.
			* @return Empty response.
			* <description>Sets remote user information. The credentials are in the remote user element as shown below. The username and password elements have the same definition as in WS-UsernameToken, the UseDerivedKeys element is used to indicate whether the key derivation should be used against the password for Digest authentication.</description>
			**/
			m_camera.Device.remoteUser = RemoteUser;
		}

		GetUsersResponse ServiceReference.Device.GetUsers(GetUsersRequest request)
		{
			/// @return User username and group of users.
			return new GetUsersResponse(m_camera.Device.users.Values.Select(user => new User()
			{
				Username = user.Username,
				UserLevel = user.UserLevel,
				Extension = user.Extension,
				AnyAttr = user.AnyAttr
			}).ToArray());
		}

		CreateUsersResponse ServiceReference.Device.CreateUsers(CreateUsersRequest request)
		{
			/// @return Empty response
			foreach (User user in request.User)
			{
				m_camera.Device.users.Add(user.Username, user);
			}
			return new CreateUsersResponse();
		}

		DeleteUsersResponse ServiceReference.Device.DeleteUsers(DeleteUsersRequest request)
		{
			/// @return Empty response
			return new DeleteUsersResponse();
		}

		SetUserResponse ServiceReference.Device.SetUser(SetUserRequest request)
		{
			/**
			* @param[in] User Lists the User name and User level.
			* @return Empty response.
			* <description>Due to backward compatibility reasons the service overwrites the user password.
			*  The device MUST allow for multiple users specifying the same Username with different Password.
			*  Before all Devices was required to support only a single password per username.
			*  In a newly specified User form, UserInformationList was added to list user details.</description>
			**/
			return new SetUserResponse();
		}

		GetWsdlUrlResponse ServiceReference.Device.GetWsdlUrl(GetWsdlUrlRequest request)
		{
			/// @return @param[out] WsdlUrl The url to get wsdl file list for interface supported by a device.
			return new GetWsdlUrlResponse(m_camera.Device.wsdlUrl);
		}

		GetCapabilitiesResponse ServiceReference.Device.GetCapabilities(GetCapabilitiesRequest request)
		{
			/// @remark - WCF doesn't need to see result parameter, only 'Capabilities' parameter is transmited to client
			/// @return @param[out] Capabilities The capability response message contains the requested event capabilities using a hierarchical tree structure.
			///   For each category(e.g.device, event, PTZ)
			///   the service capabilities are returned along with the URI of the service(XAddr) and information about
			///                   optional functions of the service.
			Capabilities1 resCapabilities = new Capabilities1();

			if (request.Category == null || request.Category.Length == 0)
				resCapabilities = m_camera.Device.onvifCapabilities;
			else
			{
				foreach (CapabilityCategory cat in request.Category)
				{
					switch (cat)
					{
						case CapabilityCategory.All:
							resCapabilities = m_camera.Device.onvifCapabilities;
							continue;
						case CapabilityCategory.Analytics:
							throw new NoSuchServiceFault();
						case CapabilityCategory.Device:
							resCapabilities.Device = m_camera.Device.onvifCapabilities.Device;
							continue;
						case CapabilityCategory.Events:
							resCapabilities.Events = m_camera.Device.onvifCapabilities.Events;
							continue;
						case CapabilityCategory.Imaging:
							throw new NoSuchServiceFault();
						case CapabilityCategory.Media:
							resCapabilities.Media = m_camera.Device.onvifCapabilities.Media;
							continue;
						case CapabilityCategory.PTZ:
							resCapabilities.PTZ = m_camera.Device.onvifCapabilities.PTZ;
							continue;
					}
				}
			}
			return new GetCapabilitiesResponse(resCapabilities);
		}

		HostnameInformation ServiceReference.Device.GetHostname()
		{
			/// @return @param[out] HostnameInformation Gets device hostname.
			return m_camera.Device.hostnameInformation;
		}

		SetHostnameResponse ServiceReference.Device.SetHostname(SetHostnameRequest request)
		{
			/**
			* @param[in] Name contains the hostname to set.
			* @return Empty Response message.
			* <description>Sets device hostname.</description>
			* <exception>Required element is empty. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			* <subcode>
			*   <value>SettingRequired</value>
			*   <description>name element required</description>
			*   </subcode>
			 * <exception>Parameter out of range. See response codes 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			 * <subcode>
			 *   <value>Transport error</value>
			 *   <description>failed to read / write ONVIF access policy file</description>
			 *  </subcode>
			 **/
			throw new InvalidHostnameFault();
		}

		bool ServiceReference.Device.SetHostnameFromDHCP(bool FromDHCP)
		{
			/**
			* @param[in] FromDHCP - "true" if a device is to get hostname
			 * from DHCP (in this the case DHCP option must be set to 12,
			 * otherwise hostname won't be taken from DHCP) and "false"
			 * if a device is to get hostname from SetHostname method
			 * parameters of this service.
			 * @return true if reboot is required to change hostname.
			 * <description>Sets the endpoint to get hostname either from DHCP or not. When hostname is to be taken from SetHostname service method parameters, its value must be set prior to calling this method.</description>
			 * <exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			 *   <defaultSubcode>
			 *   <value>Transport error</value>
			 *  <description>failed to read / write ONVIF access policy file</description>
			 * </defaultSubcode>
			 **/
			return false;
		}

		DNSInformation ServiceReference.Device.GetDNS()
		{
			/// @return @param[out] DNSInformation DNS configuration
			return m_camera.Device.dnsInformation;
		}

		SetDNSResponse ServiceReference.Device.SetDNS(SetDNSRequest request)
		{
			/**
			* @param[in] FromDHCP "true" if a device is to get its DNS address from DHCP (in this the case DHCP option must be set to 6,
			 * otherwise DNS address won't be taken from DHCP) and "false" if a device is to get DNS address from SearchDomain and
			 * DNSManual elements of this method request.
			 * @param[in] SearchDomain DNS domain (string of form "domain1.domain1.com")
			 * or list of domains (string of form "domain1.domain1.com domain2.com"). This element must be NULL value, if FromDhcp
			 * is set to true.
			 * @param[in] DNSManual Manual DNS address(es). This element must be empty, if FromDhcp
			 * is set to true.
			 * @return Empty Response message.
			 * <description>Sets a device to get its DNS address either from DHCP server or manually.</description>
			 * <exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			 * <subcode>
			 *   <value>Transport error</value>
			 *   <description>failed to read / write ONVIF access policy file</description>
			 * </subcode>
			 */
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		NTPInformation ServiceReference.Device.GetNTP()
		{
			/// @return @param[out] NTPInformation Information about Network Time Protocol servers that the device uses.
			return m_camera.Device.ntpInformation;
		}

		SetNTPResponse ServiceReference.Device.SetNTP(SetNTPRequest request)
		{
			/** @param[in] FromDHCP "true" if a device is to get NTP address from DHCP (in this the case DHCP option must be set to 42,
			 * otherwise NTP address won't be taken from DHCP) and "false" if a device is to get NTP address from NTPManual elements of this method request.
			 * @param[in] NTPManual Manual NTP server address(es). This element must be empty, if FromDHCP is set to true.
			 * @return Empty Response message.
			 * <description>Sets a device to get its NTP address either from DHCP server or manually. </description>
			 * <exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			 * <subcode>
			 *   <value>Transport error</value>
			 *   <description>failed to read / write ONVIF access policy file</description>
			 * </subcode>
			 **/
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		DynamicDNSInformation ServiceReference.Device.GetDynamicDNS()
		{
			/// @return @param[out] DynamicDNSInformation Get Dynamic Dns settings
			return m_camera.Device.dynamicDnsInformation;
		}

		SetDynamicDNSResponse ServiceReference.Device.SetDynamicDNS(SetDynamicDNSRequest request)
		{
			/**
			* @param[in] Type DNS update type information. Different types, such as ClientUpdates (DHCP or PPPoE client binds new IP address to the DNS),
			 * NoUpdate (indicates that the device do not update information to the DNS server) and ServerUpdate (DHCP server binds new IP address to the DNS) can be set.
			 * @param[in] Name DNS domain name (if Type is SERVER_UPDATE).
			 * @param[in] TTL DNS entry TTL (if Type is SERVER_UPDATE or NO_UPDATE). must not be presented if Type is CLIENT_UPDATE.
			 * @return Empty Response message.
			 * <description>Set the Dynamic DNS settings.(Removed in Ver2.2.2)
			 *   Sets the Dynamic DNS information.</description>
			 * <exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows</exception>
			*  <subcode>
			*   <value>Transport error</value>
			*   <description>failed to read / write ONVIF access policy file</description>
			 * </subcode>
			 **/
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetNetworkInterfacesResponse ServiceReference.Device.GetNetworkInterfaces(GetNetworkInterfacesRequest request)
		{
			/**
			* @param[out] NetworkInterface List information of all the network interfaces.
			 * @return List of Network interfaces.
			 **/
			return new GetNetworkInterfacesResponse(m_camera.Device.getNetworkInterfaces().ToArray());
		}

		bool ServiceReference.Device.SetNetworkInterfaces(String InterfaceToken, NetworkInterfaceSetConfiguration NetworkInterface)
		{
			/// @param[in] InterfaceToken Network interface's token.
			/// @param[in] NetworkInterface Configurations of the interface. All elements are optional. Sending a request with none of the elements shall have no effect on the device and the return value should be false. Different values that are set in the request individual elements shall result in a SOAP Fault as specified in Section 5.11 of the Service overview specification [ONVIF Network Interface Spec]. The SOAP error codes listed below should be used in such cases:
			/// \n * SOAP 1.2 error Code/Subcode: ter:InvalidArgVal/ter:ConfigurationConflict
			/// \n * SOAP 1.1 faultcode: ter:ConfigurationConflict
			/// @return Return true if reboot is required to change the settings.
			/// \n Description: Changes the network interface configurations. Refer to GetNetworkInterfaces for configuration details. This method must return a SOAP fault if the same parameter is assigned different contradicting values in the request (e.g. IPv4.DHCP=true and IPv4.Manual=192.168.1.66). The <Enabled> element shall not be supported by the method and should be ignored in processing in this version of the specification.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetNetworkProtocolsResponse ServiceReference.Device.GetNetworkProtocols(GetNetworkProtocolsRequest request)
		{
			///@return @param[out] NetworkProtocols The configured network protocols.
			///Description: Retrieve the network protocol configuration of the device.
			return new GetNetworkProtocolsResponse(m_camera.Device.networkProtocols.Values.ToArray());
		}

		SetNetworkProtocolsResponse ServiceReference.Device.SetNetworkProtocols(SetNetworkProtocolsRequest request)
		{
			///@param[in] NetworkProtocols The network protocol configurations to set. See GetNetworkProtocols for details.
			///@return SetNetworkProtocolsResponse.
			/// \n Description: Configure the defined network protocols on the device.
			/// \n This method must return a SOAP fault if the same parameter is assigned different contradicting values in the request (e.g. HTTP=true and HTTP=false). The returned fault should indicate what caused the error (e.g. ONVIF:CreateRTSPStreams).With the exception of the Enabled element, SOAP Faults should be generated for all NetworkProtocol element content which can not be supported by the method. In this version of the specification the <Enabled> element shall not be supported and should be ignored in processing.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		NetworkGateway ServiceReference.Device.GetNetworkDefaultGateway()
		{
			///@return Gateway IPv4 address and Gateway IPv6 address.
			///Description: Get the default gateway settings.
			return new NetworkGateway()
			{
				IPv4Address = m_camera.Device.defaultGatewayAddressIPv4.ToArray(),
				IPv6Address = m_camera.Device.defaultGatewayAddressIPv6.ToArray()
			};
		}

		SetNetworkDefaultGatewayResponse ServiceReference.Device.SetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request)
		{
			///@return Empty response.
			///Description: Set the default gateway settings.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		NetworkZeroConfiguration ServiceReference.Device.GetZeroConfiguration()
		{
			///@return @param[out] NetworkZeroConfiguration Get information about Zero-configuration.
			/// \n Description: This operation gets zero-configuration from the device. It replaces the GetZeroConfiguration message of UPnP.
			/// \n The device holds one interface, whichever system interface was selected.
			return m_camera.Device.networkInterfaces.Values.First().networkZeroConfiguration;
		}

		void ServiceReference.Device.SetZeroConfiguration(String InterfaceToken, bool Enabled)
		{
			///@param[in] InterfaceToken NI token to configure.
			///@param[in] Enabled Enable/disable the Zero-configuration.
			///@return Empty response.
			/// \n Description: This operation configures Zero-configuration state. It replaces the SetZeroConfiguration message of UPnP.
		}

		IPAddressFilter ServiceReference.Device.GetIPAddressFilter()
		{
			///@return @param[out] IPAddressFilter Get configuration of IP Address Filter.
			/// \n Description: Get the IP Address Filter setting.
			return null;
		}
		void ServiceReference.Device.SetIPAddressFilter(IPAddressFilter IPAddressFilter)
		{
			///@param[in] IPAddressFilter Configuration of IP Address Filter. The message fails if IPAddressFilter is deprecated.
			///@return Empty response.
			/// \n Description: Configure the IP Address Filter to permit or deny access from the defined IP addresses. This configuration replaces any existing filter configuration present in the device.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.Device.AddIPAddressFilter(IPAddressFilter IPAddressFilter)
		{
			///@return Empty response.
			///Description: Add an IP filter address. The message fails if the address is already added or IPAddressFilter is deprecated.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.Device.RemoveIPAddressFilter(IPAddressFilter IPAddressFilter)
		{
			///@return @param[out] Empty response
			///Description: Remove an IP filter address. The message fails if the address is not present.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		BinaryData ServiceReference.Device.GetAccessPolicy()
		{
			///@returns @param[out] PolicyFile The complete ONVIF Access Policy file as XOP optimized binary.
			///Description: Retrieves the complete configuration of the ONVIF Access Policy configuration file.
			return m_camera.Device.policyFile;
		}

		void ServiceReference.Device.SetAccessPolicy(BinaryData PolicyFile)
		{
			///@param[in] PolicyFile The complete ONVIF Access Policy file as XOP optimized binary.
			///@return Empty response.
			///Description: Sets the complete configuration of the ONVIF Access Policy configuration file.
			///<exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		CreateCertificateResponse ServiceReference.Device.CreateCertificate(CreateCertificateRequest request)
		{
			///@param[in] Pkcs10Request Contains the list of CertificationRequest. Each CertificationRequest holds information about validity period, alias of the Subject  (CertificateID), and properties of Subject such as country, organizationId, etc.
			///@return @param[out] NvtCertificate The new list of Certificate. Each Certificate contains properties such as CertificateID (Subject alias), IssuerDN, SerialNumber and the Certificate encoded in XOP optimized binary format.
			///Description: Create a certificate signed and verified by the device.
			///<exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetCertificatesResponse ServiceReference.Device.GetCertificates(GetCertificatesRequest request)
		{
			///@return @param[out] NvtCertificate Returns result of the request.
			return new GetCertificatesResponse();
		}

		GetCertificatesStatusResponse ServiceReference.Device.GetCertificatesStatus(GetCertificatesStatusRequest request)
		{
			///@return The list of CertificateStatus. Contains information of each Certificate, CertificateID, and status. Status is true if the certificate decoding is successful; otherwise, the status is invalid.
			///Description: Retrieves the configured status of certificates stored on the device.
			return new GetCertificatesStatusResponse(m_camera.Device.certificateStatus.Values.ToArray());
		}

		SetCertificatesStatusResponse ServiceReference.Device.SetCertificatesStatus(SetCertificatesStatusRequest request)
		{
			///@param[in] CertificateStatus Contains information of CertificateID and status.
			///@return Empty response.
			///Description: Sets the active status of certificates stored on the device. The device can be configured to only accept active certificates.
			///<exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		DeleteCertificatesResponse ServiceReference.Device.DeleteCertificates(DeleteCertificatesRequest request)
		{
			/// @param[in] CertificateID Contains the alias or the certificate identifier that identifies the certificate to delete.
			/// @return Empty response.
			/// \n Description: Deletes certificates stored on the device identified by the certificate identifiers.
			/// <exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetPkcs10RequestResponse ServiceReference.Device.GetPkcs10Request(GetPkcs10RequestRequest request)
		{
			/// @param[in] CertificateID Contains the alias that was used to store the certificate request.
			/// @param[in] Subject Contains the DN information. Specify Subject to return a new CSR for an existing key pair.
			/// @param[in] Attributes A list of PKCS#10 Attributes. 0 or more attributes may be specified.
			/// @return Returns the PKCS#10 request.
			/// <description>Description: Generates a PKCS#10 request.</description>
			return new GetPkcs10RequestResponse() { Pkcs10Request = new BinaryData() };
		}

		LoadCertificatesResponse ServiceReference.Device.LoadCertificates(LoadCertificatesRequest request)
		{
			/// @param[in] CACertificate Contains list of CA-Certificate.
			/// @param[in] Extension Used for future extensions.
			/// @return Empty response.
			/// <description>Description: Upload one or more CA-Certificates to the device.</description>
			return new LoadCertificatesResponse();
		}

		bool ServiceReference.Device.GetClientCertificateMode()
		{
			/// @return @param[out] Enabled Returns true if Client Certificate-based TLS authentication is enabled; otherwise,  returns false.
			/// <description>Description: Retrieves the configured status of Client Certificate-based TLS authentication negotiation settings from the device.</description>
			return m_camera.Device.clientCertificateMode;
		}

		void ServiceReference.Device.SetClientCertificateMode(bool Enabled)
		{
			/// @param[in] Enabled If true then a device should negotiate Client-Certificate based TLS connections; otherwise,
			/// the device should not negotiate Client-Certificate authentication based TLS invitation.
			/// @return Empty response.
			/// <description>Description: Configures the device to enable/disable Client Certificate-based TLS authentication negotiation settings.</description>
			/// <exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetRelayOutputsResponse ServiceReference.Device.GetRelayOutputs(GetRelayOutputsRequest request)
		{
			/// @param[out] @return Returns list of relay outputs.
			/// <description>Description: Gets a list of available relay outputs.</description>
			return new GetRelayOutputsResponse(m_camera.Device.relayOutputs.Values.ToArray());
		}

		void ServiceReference.Device.SetRelayOutputSettings(String RelayOutputToken, RelayOutputSettings Properties)
		{
			/// @param[in] RelayOutputToken Contains the token of the relay output to be set.
			/// @param[in] Properties Contains the parameters to be set.
			/// \n Description: Sets the settings for a relay output. The properties are the same as in the GetRelayOutputsResponse message. All parameters are mandatory.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.Device.SetRelayOutputState(String RelayOutputToken, RelayLogicalState LogicalState)
		{
			/// @param[in] RelayOutputToken Contains the token of the relay output to be set.
			/// @param[in] LogicalState Contains the logical state to be set.
			///  \n Description: Changes the state of a relay output (in case the relay is set to bistable mode this command will change the relay state). If the relay is in monostable mode the relay output will be in the desired state for the specified time and afterwards revert to the opposite state.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		string ServiceReference.Device.SendAuxiliaryCommand(String AuxiliaryCommand)
		{
			/// @param[in] AuxiliaryCommand Contains the set of auxiliary commands supported by the device.
			/// @return Returns a response that varies depending on the auxiliary command.
			/// \n <description>Description: The SendAuxiliaryCommand command wraps proprietary auxiliary commands to be sent to a device. Auxiliary commands are RPC like.</description>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetCACertificatesResponse ServiceReference.Device.GetCACertificates(GetCACertificatesRequest request)
		{
			/// @param[out] @return Returns list of CA Certificates.
			/// <description>Description: Gets a list of CA certificates managed by the device.</description>
			return new GetCACertificatesResponse(m_camera.Device.caCertificates.Values.ToArray());
		}

		LoadCertificateWithPrivateKeyResponse ServiceReference.Device.LoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request)
		{
			/// @param[in] CertificateWithPrivateKey Contains list of Certificate with Private key. Each CertificateWithPrivateKey contains CertificateID (alias of the certificate), Certificate (containing the complete certificate chain encoded in XOP optimized binary format), and PrivateKey in PKCS#8 encoding.
			/// @return The new list of Certificate. Each generated Certificate contains Certificate ID (Subject alias), IssuerDN, SerialNumber and the Certificate encoded in XOP optimized binary format.
			/// <description>The service requests the device to upload certificate which contains the private key.</description>
			/// <exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetCertificateInformationResponse ServiceReference.Device.GetCertificateInformation(GetCertificateInformationRequest request)
		{
			/// @param[in] CertificateID Contains the alias or the certificate identifier that identifies the certificate to retrieve the information from.
			/// @return Contains information about a Certificate.
			/// <description>Retrieves information about uploaded certificate.</description>
			return new GetCertificateInformationResponse() { CertificateInformation = new CertificateInformation() };
		}

		LoadCACertificatesResponse ServiceReference.Device.LoadCACertificates(LoadCACertificatesRequest request)
		{
			///@param[in] CACertificate List of CA-Certificates.
			///@return Empty response.
			///<description>Description:Uploads one or more CA-Certificates to the device.</description>
			///<exception cref="OperationProhibited">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.Device.CreateDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration)
		{
			/// @param[in] Dot1XConfiguration The Dot1XConfiguration structure contains values for the Dot1X configuration parameters. It contains identity of the dot1x configuration, extended identity, password and eap method parameters. It can contain Client Certificate. It can optionally contain Certification Path comprising zero or more CA certificates, and Trust anchor such as the root CA certificate.
			/// <returns>Returns empty response.</returns>
			/// <description>Description: Uploads parameters used for IEEE 802.1X authentication.</description>
			/// <exception cref="OperationProhibited">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.Device.SetDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration)
		{
			/// @param[in] Dot1XConfiguration The Dot1XConfiguration structure contains values for the Dot1X configuration parameters. It contains identity of the dot1x configuration, extended identity, password and eap method parameters. It can contain Client Certificate. It can optionally contain Certification Path comprising zero or more CA certificates, and Trust anchor such as the root CA certificate. 
			/// @return Empty response.
			/// <description>Description: To set the values for an IEEE 802.1X configuration entity. If an IEEE 802.1X configuration is not found then it fails with env:Receiver/env:Action/ConfigModify as the error code.</description>
			/// <exception cref="OperationProhibited">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		Dot1XConfiguration ServiceReference.Device.GetDot1XConfiguration(String Dot1XConfigurationToken)
		{
			/// @param[in] Dot1XConfigurationToken Contains a token that identifies the Dot1X configuration to retrieve. 
			/// @return Dot1XConfigurationToken Returns the requested Dot1XConfiguration.
			/// <description>Description: Retrieves the IEEE 802.1X configuration.</description>
			return m_camera.Device.dot1XConfigurations[Dot1XConfigurationToken];
		}

		GetDot1XConfigurationsResponse ServiceReference.Device.GetDot1XConfigurations(GetDot1XConfigurationsRequest request)
		{
			/// @return Dot1XConfiguration Returns all configured Dot1X configurations.
			/// <description>Description: Gets all the IEEE 802.1X configurations from the device.</description>
			return new GetDot1XConfigurationsResponse() { Dot1XConfiguration = m_camera.Device.dot1XConfigurations.Values.ToArray() };
		}

		DeleteDot1XConfigurationResponse ServiceReference.Device.DeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request)
		{
			/// @param[in] Dot1XConfigurationToken Contains a token that identifies the configuration to delete. 
			/// @return Empty response.
			/// <description>Description: Deletes the IEEE 802.1X configuration.</description>
			/// <exception cref="OperationProhibited">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetDot11CapabilitiesResponse ServiceReference.Device.GetDot11Capabilities(GetDot11CapabilitiesRequest request)
		{
			/// @param[out] Capabilities Returns all the Dot11 capabilities of the device.
			/// <description>Description: Get IEEE 802.11 capabilities of the device.</description>
			return new GetDot11CapabilitiesResponse() { Capabilities = m_camera.Device.dot11Capabilities };
		}

		Dot11Status ServiceReference.Device.GetDot11Status(String InterfaceToken)
		{
			/// @param[in] InterfaceToken Contains the token that identifies the Wi-Fi interface.
			/// @return Dot11Status Returns the Dot11 connection status.
			/// \n Description: Get the IEEE 802.11 status from the Dot11 interface. An unconnected interface does not have the connectionStatus parameter.
			return m_camera.Device.dot11Status;
		}

		ScanAvailableDot11NetworksResponse ServiceReference.Device.ScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request)
		{
			/// @param[in] InterfaceToken Contains the token that identifies the Wi-Fi interface.
			/// @param[out] Dot11AvailableNetwork Returns list of available networks.
			/// \n Description: Scan for Wi-Fi networks in range.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetSystemUrisResponse ServiceReference.Device.GetSystemUris(GetSystemUrisRequest request)
		{
			/// @return URIs containing system logs.
			/// \n Description: Gets the URIs of system logs from the device.
			return new GetSystemUrisResponse()
			{
				SystemLogUris = m_camera.Device.systemLogUris.ToArray()
			};
		}

		StartFirmwareUpgradeResponse ServiceReference.Device.StartFirmwareUpgrade(StartFirmwareUpgradeRequest request)
		{
			/// @return UploadUri, UploadDelay and ExpectedDownTime
			/// \n Description: Starts a firmware upgrade.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		StartSystemRestoreResponse ServiceReference.Device.StartSystemRestore(StartSystemRestoreRequest request)
		{
			/// @return UploadUri
			/// \n Description: Starts a system restore.
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		GetStorageConfigurationsResponse ServiceReference.Device.GetStorageConfigurations(GetStorageConfigurationsRequest request)
		{
			/// <exception cref="Authentication.Faulter.OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		String ServiceReference.Device.CreateStorageConfiguration(StorageConfigurationData StorageConfiguration)
		{
			///@param[in] Storageoption contains the Storag type object which needs to be registered - with all the required parameters associated with the storage type.
			///@return @param[out] Returns the Token of the storage that is created.
			///<description>Description: Creates new storage configuration and returns the readonly Token corresponding to it.</description>
			///<exception cref="OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		StorageConfiguration ServiceReference.Device.GetStorageConfiguration(String Token)
		{
			///@param[in] Token contains the Token of the storage that user wants to fetch the info of.
			///@return @param[out] Returns all the storage related parameters.
			///<description>Description: Retrieves all the details of the storage with the passed token.</description>
			///<exception cref="OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.Device.SetStorageConfiguration(StorageConfiguration StorageConfiguration)
		{
			///@param[in] StorageConfiguration contains all the parameters which needs to be modified.
			///@return Empty response.
			///<description>Description: Helps to modify all modifiable details related to the storage.</description>
			///<exception cref="OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.Device.DeleteStorageConfiguration(String Token)
		{
			///@param[in] Token Token of the storage that needs to be deleted.
			///@return Empty response.
			///<description>Description: Removes the storage configuration corresponding to the token.</description>
			///<exception cref="OperationProhibitedFault">Operation prohibited. See response codes in Section 5.11 of [ONVIF Network Interface Spec]. When returned, an error reason may be given as follows <subcode><value>Transport error</value><description>failed to read / write ONVIF access policy file</description></subcode></exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		//-------------------------PTZ Service Port Type
		void IVirtualOnvifPTZ.DoNothing()
		{
		}

		Capabilities ServiceReference.PTZ.GetServiceCapabilities()
		{
			/// @return @param[out] Capabilities The capabilities for the PTZ service is returned in the Capabilities element.
			/// <description>Description: This operation returns the capabilities of the PTZ service for the NVT. The result is returned in a typed answer.</description>
			return m_camera.PTZ.capabilities;
		}

		#region PTZ operations
#region PTZ node operation
		/** PTZ Nodes operations. */
		GetNodesResponse ServiceReference.PTZ.GetNodes(GetNodesRequest request)
		{
			/// @return @param[out] PTZNode List of nodes.
			/// <description>The PTZ-Node concept is introduced to model a PTZ entity in the device. A PTZ node is the lowest level entity in the PTZ service which can either be connected to a PTZ driver or to another PTZ node. Each node has a fixed number of supported configurations.
			/// This method lists all PTZ nodes on the NVT. When a PTZ node supports Preset Tour, the node can use the Preset Tour commands that are listed later in this section.</description>
			return new GetNodesResponse(m_camera.PTZ.nodes.Values.ToArray());
		}

		PTZNode ServiceReference.PTZ.GetNode(String NodeToken)
		{
			/// @param NodeToken Reference token to the requested node.
			/// @return PTZ node Return the PTZ node that has the specified name.
			/// \n <description>Description: List a specific node that exist on the NTV. Parameters: Reference token to the requested node. The PTZ node that has the specified token or throws NoEntity error message.</description>
			/// \n <exception cref="NoEntity">This fault is returned if the passed "NodeToken" does not exist on the device.</exception>
			if (!m_camera.PTZ.nodes.ContainsKey(NodeToken))
			{
				throw new NoEntityFault();
			}
			return m_camera.PTZ.nodes[NodeToken];
		}

		PTZConfiguration ServiceReference.PTZ.GetConfiguration(String PTZConfigurationToken)
		{
			/// @param PTZConfigurationToken Token of returned configuration.
			/// @return PTZ configuration Returns the PTZConfiguration that has been requested.
			/// \n <description>Description: Get a specific PTZ Configuration from the NVT.</description>
			/// \n <exception cref="NoConfiguration">This fault is returned if the passed "PTZConfigurationToken" does not exist on the device.</exception>
			if (!m_camera.PTZ.configurations.ContainsKey(PTZConfigurationToken))
			{
				throw new NoConfigFault();
			}
			return m_camera.PTZ.configurations[PTZConfigurationToken].configuration;
		}

		GetConfigurationsResponse ServiceReference.PTZ.GetConfigurations(GetConfigurationsRequest request)
		{
			/// @return List of PTZ configurations.
			/// <description>This operation lists all available PTZ configurations on the NVT.</description>
			return new GetConfigurationsResponse(m_camera.PTZ.getConfigurations().ToArray());
		}

		void ServiceReference.PTZ.SetConfiguration(PTZConfiguration PTZConfiguration, bool ForcePersistence)
		{
			/// @param PTZConfiguration PTZConfiguration to be set.
			/// @param ForcePersistence
			/// \n <description>Description: Set/update a existing PTZ Configuration on the NVT. The <em>ForcePersistance</em> is a NVT option. Please refer to the Profile definition for the list of available options. persistence updates from the NVC shall take priority over internal/asynchronous updates from the NVT. Changes in the pan-tilt limits are effective for next relative pan-tilt movements (including those issued by a preset). Ongoing velocity driven moves shall be stopped when a configuration change affects the velocity limits. Asolute pan-tilt movements shall always be aligned with the current set of limit values.</description>
			/// If a device limit is assigned different contradicting values (such as a range with min > max), a SOAP fault shall be returned. This fault may occur if defined ranges are simultaneously used for both pan and tilt movements and the ranges cause a situation, in which the requested settings cannot be implemented. Upon such a condition, a SOAP fault shall be returned indicating the ranges that were not supported.
			/// <exception cref="Authentication.Faulter.OperationProhibitedFault">Access Denied, SOAP fault message.</exception>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		PTZConfigurationOptions ServiceReference.PTZ.GetConfigurationOptions(String ConfigurationToken)
		{
			///@param ConfigurationToken Token of the requested configurations.
			///@return PTZ configuration options. Only option for the "Absolute" space is filled.
			///<description>This operation lists the available options and ranges for modifying the PTZ configuration. The result is returned in a typed answer. like the analog speed, limits and geo-move settings.</description>
			///<exception cref="NoConfiguration">This fault is returned if ConfigurationToken is invalid (PTZ configuration does not exist).</exception>
			if (!m_camera.PTZ.configurations.ContainsKey(ConfigurationToken))
			{
				throw new NoConfigFault();
			}

			return m_camera.PTZ.configurations[ConfigurationToken].configurationOptions[0];
		}

		String ServiceReference.PTZ.SendAuxiliaryCommand(String ProfileToken, String AuxiliaryData)
		{
			/// @param ProfileToken Media Profile Reference to an NVT operated by the PTZ control service
			/// @param AuxiliaryData Auxiliary command data encapsulated in an XML string.
			///  \n {command string} The command string being sent.
			///  \n <description>Sends generic data to the device that is destined for an auxiliary (PTZ connected) device.</description>
			return "";
		}

		GetPresetsResponse ServiceReference.PTZ.GetPresets(GetPresetsRequest request)
		{
			/// @param request.ProfileToken[in] A media profile token. If no media profile token is supplied, no operation is performed.
			/// @param request.ProfileToken[out] presets Returns list of presets. The preset list could be empty and still return a success status.
			/// \n <description>Gets a list of configured PTZ presets.</description>
			/// \n <exception cref="NoProfile">If the specified ProfileToken doesn't exist.</exception>
			/// \n <exception cref="NoPTZProfile">If the specified ProfileToken of the Profile exists, but doesn't contain a PTZ Configuration.</exception>
			if (!m_camera.Media.profiles.ContainsKey(request.ProfileToken))
			{
				throw new NoProfileFault();
			}

			if (!m_camera.PTZ.configurations.ContainsKey(m_camera.Media.profiles[request.ProfileToken].profile.PTZConfiguration.token))
			{
				throw new NoPTZProfileFault();
			}
			VirtualOnvifPTZConfiguration ptzConfiguration = m_camera.PTZ.configurations[m_camera.Media.profiles[request.ProfileToken].profile.PTZConfiguration.token];

			List<ServiceReference.PTZPreset> presets = ptzConfiguration.userPresets.Values.Concat(ptzConfiguration.systemPresets.Values).ToList();
			return new GetPresetsResponse(presets.ToArray());
		}

		void ServiceReference.PTZ.SetPreset(String ProfileToken, String PresetName, ref String PresetToken)
		{
			// @param ProfileToken[in] The media profile that is configured with at least one preset position.
			// @param PresetName[in] An optional name to assign to the new PTZ Preset. May be an empty string.
			// @param PresetToken[in] An optional token to an existing PTZ Preset that will be overwritten.
			// @param PresetToken[out] The token of the PTZ preset that was stored..
			// \n <description>Saves the current position as a PTZ preset so it can later be retrieved.
			// If a <em>PresetName</em> is not specified, a descriptive name will be automatically generated by the device.
			// A name may be assigned to a previously configured preset position by specifying its associated <em>PresetToken</em>.
			// </description>
			// \n <exception cref="Faulter.TooManyPresets">The maximum number of presets that the device supports has been reached</exception>
			// \n <exception cref="Faulter.ActionFault">The preset token was not received in time.</exception>
			if (canAddUserPreset())
			{
				// A token that came after an earlier request timed out must not answer this one.
				m_presetTokenEvent.Reset();
				setPresetRequestQueue.Enqueue(new SetPresetRequest(PresetName, PresetToken));
				requestQueue.Enqueue(ONVIFREQUEST.SETPRESET);

				//Wait to get token
				bool isSignaled = m_presetTokenEvent.WaitOne(1000);
				if (isSignaled == false)
				{
					logger.Debug("Timed out waiting for token");
					PresetToken = null;
					throw new ActionFault("ActionFailed");
				}
				PresetToken = m_presetToken;
				bool added = addUserPreset(new ManagedClasses.PTZPreset() { name = PresetName, token = PresetToken });

				if (added == false)
				{
					logger.Warn("Adding preset over max");
				}
			}
			else
			{
				throw new TooManyPresets();
			}
		}

		void ServiceReference.PTZ.RemovePreset(String ProfileToken, String PresetToken)
		{
			/// @param ProfileToken[in] This parameter requests operation for profile (ignored)
			/// @param PresetToken[in] A requested preset token
			///  \n <description>Remove a requested PTZ preset.</description>
			removeUserPreset(PresetToken);
			removePresetRequestQueue.Enqueue(new RemovePresetRequest(PresetToken));
			requestQueue.Enqueue(ONVIFREQUEST.REMOVEPRESET);

		}

		void ServiceReference.PTZ.GotoPreset(String ProfileToken, String PresetToken, PTZSpeed Speed)
		{
			/// @param ProfileToken[in] This parameter requests operation for profile (ignored)
			/// @param PresetToken[in] A requested preset.
			/// @param Speed[in] optional PTZ speed
			/// \n <description>Go to a requested PTZ preset.</description>
			gotoPresetRequestQueue.Enqueue(new GotoPresetRequest(PresetToken));
			requestQueue.Enqueue(ONVIFREQUEST.GOTOPRESET);
		}

		void ServiceReference.PTZ.GotoHomePosition(String ProfileToken, PTZSpeed Speed)
		{
			/// @param ProfileToken A media profile token that is configured with a PTZ configuration, which supports home default position.
			/// @param Speed optional PTZ speed
			/// \n <description>Operate the PTZ unit to move to a Home Position.</description>
		}

		void ServiceReference.PTZ.SetHomePosition(String ProfileToken)
		{
			/// @param ProfileToken A media profile token that is configured with a PTZ configuration, which supports PTZSetHomePosition command.
			/// \n <description>Command to set the current position as Home Position within the PTZ working area on the specified PTZNode of the NVT..</description>
		}
		#endregion

		#region Moving PTZ unit
		/** Moving PTZ unit. */

		ContinuousMoveResponse ServiceReference.PTZ.ContinuousMove(ContinuousMoveRequest request)
		{
			/// @param request.ProfileToken[in] A reference to the MediaProfile.
			/// @param request.Velocity[in] A Velocity vector specifying the velocity of pan, tilt and zoom.
			/// @param request.Timeout[in] Optional operation timeout (ignored)
			/// \n <description> The ContinuousMove operation will perform a continuous PTZ move. If the command is issued
			/// during an ongoing PTZ move, the previous move will be aborted.</description>
			/// @return ContinuousMove response
			float x = 0;
			float y = 0;
			float z = 0;
			if (request.Velocity.Zoom != null)
				z = request.Velocity.Zoom.x;
			if (request.Velocity.PanTilt != null)
			{
				x = request.Velocity.PanTilt.x;
				y = request.Velocity.PanTilt.y;
			}

			continuousPTZRequestQueue.Enqueue(new PTZRequest(x, y, z));
			requestQueue.Enqueue(ONVIFREQUEST.CONTINUOUS);

			return new ContinuousMoveResponse();
		}

		void ServiceReference.PTZ.RelativeMove(String ProfileToken, PTZVector Translation, PTZSpeed Speed)
		{
			/// @param ProfileToken A reference to the MediaProfile.
			/// @param Translation A position translation.
			/// @param Speed A moving speed (ignored)
			/// \n <description>
			///  The RelativeMove operation will perform a
			///  relative PTZ move. A PTZNode may have
			///  no real limitation on the requested move. In that case the values will
			///  be clipped by the PTZNode to its maximum supported values.
			///  </description>
			float x = 0;
			float y = 0;
			float z = 0;
			if (Translation.Zoom != null)
				z = Translation.Zoom.x;
			if (Translation.PanTilt != null)
			{
				x = Translation.PanTilt.x;
				y = Translation.PanTilt.y;
			}

			relativePTZRequestQueue.Enqueue(new PTZRequest(x, y, z));
			requestQueue.Enqueue(ONVIFREQUEST.RELATIVE);
		}

		void ServiceReference.PTZ.AbsoluteMove(String ProfileToken, PTZVector Position, PTZSpeed Speed)
		{
			/// @param ProfileToken A reference to the MediaProfile.
			/// @param Position A position. A PTZNode position may have no real limitation on the absolute PTZ move range.
			///  In that case the absolute position will be clipped in the PTZNodes.
			/// @param Speed An optional moving speed (ignored).
			/// \n <description>The AbsoluteMove operation will perform a
			/// move to the requested absolute target position.
			/// </description>
			float x = 0;
			float y = 0;
			float z = 0;
			if (Position.Zoom != null)
				z = Position.Zoom.x;
			if (Position.PanTilt != null)
			{
				x = Position.PanTilt.x;
				y = Position.PanTilt.y;
			}

			absolutePTZRequestQueue.Enqueue(new PTZRequest(x, y, z));
			requestQueue.Enqueue(ONVIFREQUEST.ABSOLUTE);
		}

		PTZStatus ServiceReference.PTZ.GetStatus(String ProfileToken)
		{
			PTZStatus stat = new PTZStatus()
			{
				//Mandatory param
				UtcTime = System.DateTime.UtcNow,
			};
			/// @param ProfileToken[in] This parameter requests the PTZStatus for the NVT (this parameter is obsolete and should not be used).
			/// @return PTZStatus[out] 
			/// \n <description>Requests the PTZ status for the NVT.</description>
			return stat;
		}

		void ServiceReference.PTZ.Stop(String ProfileToken, bool PanTilt, bool Zoom)
		{
			/// @param ProfileToken[in] Reference to the MediaProfile.
			/// @param PanTilt[in] Component flag to indicate if PanTilt component is stopped.
			/// @param Zoom[in] Component flag to indicate if Zoom component is stopped.
			/// \n <description>Stop the ongoing pan, tilt and zoom movements of the PTZ unit.</description>
			stopPTZRequestQueue.Enqueue(new StopPTZRequest(PanTilt, Zoom));
			requestQueue.Enqueue(ONVIFREQUEST.STOP);
		}
		#endregion
#region PTZ preset tours
		/** PTZ preset tours. */

		GetPresetToursResponse ServiceReference.PTZ.GetPresetTours(GetPresetToursRequest request)
		{
			/// @param request.ProfileToken[in] A media profile token.
			/// @return PTZPresetTour - Contains list of preset tours
			/// \n <description>Returns a list of preset tours.</description>
			return new GetPresetToursResponse()
			{
				PresetTour = m_camera.PTZ.configurations[m_camera.Media.profiles[request.ProfileToken].profile.PTZConfiguration.token].presetTours.Values.ToArray()
			};
		}

		PresetTour ServiceReference.PTZ.GetPresetTour(String ProfileToken, String PresetTourToken)
		{
			/// @param ProfileToken[in] A media profile token.
			/// @param PresetTourToken[in] A preset tour token.
			/// @return PresetTour
			/// \n <description>Request the specified preset tour. </description>
			return m_camera.PTZ.configurations[m_camera.Media.profiles[ProfileToken].profile.PTZConfiguration.token].presetTours[PresetTourToken];
		}

		PTZPresetTourOptions ServiceReference.PTZ.GetPresetTourOptions(String ProfileToken, String PresetTourToken)
		{
			/// @param ProfileToken[in] A media profile token.
			/// @param PresetTourToken[in] An optional preset tour token.
			/// @return PresetTourOptions
			/// \n <description>Requests available options for creating and modifying preset tours.</description>
			return new PTZPresetTourOptions();
		}

		string ServiceReference.PTZ.CreatePresetTour(String ProfileToken)
		{
			/// @param ProfileToken[in] A media profile token.
			/// @return Preset tour token
			/// \n <description>Creates a new empty preset tour.</description>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.PTZ.ModifyPresetTour(String ProfileToken, PresetTour PresetTour)
		{
			/// @param ProfileToken[in] A media profile token.
			/// @param PresetTour[in] The preset tour to be created/modified.
			/// \n <description>Modifies a preset tour. The modified preset tour will replace the existing one.</description>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.PTZ.OperatePresetTour(String ProfileToken, String PresetTourToken, PTZPresetTourOperation Operation)
		{
			///@param ProfileToken[in] A media profile token.
			///@param PresetTourToken[in] The requested preset tour token.
			///@param Operation[in] Requested preset tour operation.
			///<description>Operation of the preset tour.</description>
			throw new OperationProhibitedFault("Operation not Permitted");
		}

		void ServiceReference.PTZ.RemovePresetTour(String ProfileToken, String PresetTourToken)
		{
			/// @param ProfileToken[in] A media profile token.
			/// @param PresetTourToken[in] Preset tour token.
			/// \n <description>Delete a requested preset tour.</description>
			throw new OperationProhibitedFault("Operation not Permitted");
		}
#endregion
		GetCompatibleConfigurationsResponse ServiceReference.PTZ.GetCompatibleConfigurations(GetCompatibleConfigurationsRequest request)
		{
			///@param ProfileToken Media profile token to which the compatible configuratons shall be returned
			///@return @param[out] PTZConfiguration List of PTZConfiguration which can be added to token profile
			///<description>Gets a list of PTZ configurations that can be added to a media profile.</description>
			/// @remark Not supported
			return new GetCompatibleConfigurationsResponse();
		}
#endregion

		//------------------------- IVirtualOnvifMedia - Special
		void IVirtualOnvifMedia.DoNothing()
		{
		}

		//------------------------- Media Servie Port Type
		#region Media operations
		Capabilities2 ServiceReference.Media.GetServiceCapabilities()
		{
			/// @remark Not supported
			/// @return @param[out] Capabilities The requested service capabilities using a hierarchical tree structure.
			/// \n <description>Returns the capabilities of the media service. The result is returned in a typed answer.</description>
			return new Capabilities2();
		}
		#region Source
		GetVideoSourcesResponse ServiceReference.Media.GetVideoSources(GetVideoSourcesRequest request)
		{
			/// @param request[in] request message
			/// @return @param[out] VideoSources List of avalible video sources.
			/// \n Description:
			/// \n A media service includes several entities which
			/// allow a device to expose video and audio streams.
			return new GetVideoSourcesResponse(m_camera.Media.getVideoSources().ToArray());
		}

		GetAudioSourcesResponse ServiceReference.Media.GetAudioSources(GetAudioSourcesRequest request)
		{
			/// @param[in] request message.
			/// @return @param[out] AudioSources List of audio sources.
			/// \n This operation lists some characteristics of all available audio sources.
			return new GetAudioSourcesResponse(m_camera.Media.audioSources.Values.ToArray());
		}

		GetAudioOutputsResponse ServiceReference.Media.GetAudioOutputs(GetAudioOutputsRequest request)
		{
			/// @param[in] request Message.
			/// @return @param[out] AudioOutputs List of audio senders.
			/// \n This operation lists all available audio outputs.
			return new GetAudioOutputsResponse(m_camera.Media.audioOutputs.Values.ToArray());
		}
		#endregion

		#region Media Profiles
		/** Functions for managing media profiles */
		Profile ServiceReference.Media.CreateProfile(String Name, string Token)
		{
			///@param[in] Name A user provided name associated with a media profile.
			///@param[in] Token An optional user provided token associated with a media profile.
			///@return Never returns; creating profiles is not possible and a MaxNVTProfiles fault is thrown.
			throw new MaxNVTProfiles();
		}

		Profile ServiceReference.Media.GetProfile(String ProfileToken)
		{
			///@param[in] ProfileToken Media profile reference
			///@return The requested Media-Profile.
			///<description>Returns the requested media profile.</description>
			return this.m_camera.Media.profiles[ProfileToken].profile;
		}

		GetProfilesResponse ServiceReference.Media.GetProfiles(GetProfilesRequest request)
		{
			///@return List of Media-Profiles
			///<description>Get a list of existing media profiles on the NVT.</description>
			return new GetProfilesResponse(this.m_camera.Media.getProfiles().ToArray());
		}

		void ServiceReference.Media.AddVideoEncoderConfiguration(String ProfileToken, String ConfigurationToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@param[in] ConfigurationToken VideoEncoderConfigurationToken
			///@return none
			///<description>Adds or replaces a video encoder configuration to an existing media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.VideoEncoderConfiguration = this.m_camera.Media.videoEncoderConfigurations[ConfigurationToken];
		}

		void ServiceReference.Media.RemoveVideoEncoderConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///<description>Removes video encoder configuration from a media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.VideoEncoderConfiguration = null;
		}

		void ServiceReference.Media.AddVideoSourceConfiguration(String ProfileToken, String ConfigurationToken)
		{
			///@param ProfileToken Media-Profile Token
			///@param ConfigurationToken VideoSourceConfigurationToken
			///@return none
			///@remark Adds or replaces a video source configuration to an existing media profile
			/// <description>Video and audio sources represent the actual live source device,
			/// e.g. a camera with video input and a microphone device with audio input.</description>
			this.m_camera.Media.profiles[ProfileToken].profile.VideoSourceConfiguration = this.m_camera.Media.videoSourceConfigurations[ConfigurationToken].videoSourceConfiguration;
		}

		void ServiceReference.Media.RemoveVideoSourceConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///<description>Remove media profile source/ video source configurations</description>
			this.m_camera.Media.profiles[ProfileToken].profile.VideoSourceConfiguration = null;
		}

		void ServiceReference.Media.AddAudioEncoderConfiguration(String ProfileToken, String ConfigurationToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@param[in] ConfigurationToken AudioEncoderConfigurationToken
			///@return none
			///<description>Adds or replaces a audio encoder configuration to an existing media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.AudioEncoderConfiguration = this.m_camera.Media.audioEncoderConfigurations[ConfigurationToken];
		}

		void ServiceReference.Media.RemoveAudioEncoderConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///<description>Removes audio encoder configuration from a media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.AudioEncoderConfiguration = null;
		}

		void ServiceReference.Media.AddAudioSourceConfiguration(String ProfileToken, String ConfigurationToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@param[in] ConfigurationToken AudioSourceConfigurationToken
			///@return none
			///<description>Adds or replaces a audio source configuration to an existing media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.AudioSourceConfiguration = this.m_camera.Media.audioSourceConfigurations[ConfigurationToken];
		}

		void ServiceReference.Media.RemoveAudioSourceConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///<description>Removes audio source configuration from a media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.AudioSourceConfiguration = null;
		}

		void ServiceReference.Media.AddPTZConfiguration(String ProfileToken, String ConfigurationToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@param[in] ConfigurationToken PTZConfigurationToken
			///@return none
			/// <description>PTZ work in a hierarchy of nodes.
			/// Each node type has a specific function.
			/// Adds or replaces a PTZ configuration to an existing media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.PTZConfiguration = this.m_camera.Media.ptzConfigurations[ConfigurationToken].configuration;
		}

		void ServiceReference.Media.RemovePTZConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///<description>Removes PTZ configuration from a media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.PTZConfiguration = null;
		}

		void ServiceReference.Media.AddVideoAnalyticsConfiguration(String ProfileToken, String ConfigurationToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@param[in] ConfigurationToken VideoAnalyticsConfigurationToken
			///@return none
			///<description>Adds or replaces a video analytics configuration to an existing media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.VideoAnalyticsConfiguration = this.m_camera.Media.videoAnalyticsConfigurations[ConfigurationToken];
		}

		void ServiceReference.Media.RemoveVideoAnalyticsConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///<description>Removes video analytics configuration from a media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.VideoAnalyticsConfiguration = null;
		}

		void ServiceReference.Media.AddMetadataConfiguration(string ProfileToken, string ConfigurationToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@param[in] ConfigurationToken MetadataConfigurationToken
			///@remark Adds or replaces a metadata configuration to an existing media profile
			this.m_camera.Media.profiles[ProfileToken].profile.MetadataConfiguration = this.m_camera.Media.metadataConfigurations[ConfigurationToken];
		}

		void ServiceReference.Media.RemoveMetadataConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///<description>Removes metadata configuration from a media profile</description>
			this.m_camera.Media.profiles[ProfileToken].profile.MetadataConfiguration = null;
		}
		void ServiceReference.Media.AddAudioOutputConfiguration(String ProfileToken, String ConfigurationToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@param[in] ConfigurationToken AudioOutputConfigurationToken
			///@return none
			///@remark Not supported
		}

		void ServiceReference.Media.RemoveAudioOutputConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///@remark Not supported
		}

		void ServiceReference.Media.AddAudioDecoderConfiguration(String ProfileToken, String ConfigurationToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@param[in] ConfigurationToken AudioDecoderConfigurationToken
			///@return none
			///@remark Not supported
		}

		void ServiceReference.Media.RemoveAudioDecoderConfiguration(String ProfileToken)
		{
			///@param[in] ProfileToken Media-Profile Token
			///@return none
			///@remark Not supported
		}

		void ServiceReference.Media.DeleteProfile(string ProfileToken)
		{
			/// @param[in] ProfileToken - The requested profile.
			/// @return none
			/// <description>Delete a profile on the NVT.</description>
			m_camera.Media.profiles.Remove(ProfileToken);
		}
		#endregion

		#region Media configurations

		GetVideoSourceConfigurationsResponse ServiceReference.Media.GetVideoSourceConfigurations(GetVideoSourceConfigurationsRequest request)
		{
			///@return VideoSourceConfiguration[out]
			///<description>Returns all available video source configurations.</description>
			return new GetVideoSourceConfigurationsResponse(m_camera.Media.getVideoSourceConfigurations().ToArray());
		}

		GetVideoEncoderConfigurationsResponse ServiceReference.Media.GetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request)
		{
			///@return @param[out] VideoEncoderConfiguration which uniquely identifies encoder configuration.
			///<description>Returns all available VideoEncoderConfigurations.</description>
			return new GetVideoEncoderConfigurationsResponse(m_camera.Media.videoEncoderConfigurations.Values.ToArray());
		}

		GetAudioSourceConfigurationsResponse ServiceReference.Media.GetAudioSourceConfigurations(GetAudioSourceConfigurationsRequest request)
		{
			///@return @param[out] AudioSourceConfiguration - Token of an AudioSource
			///<description>Lists all available audio source configurations</description>
			return new GetAudioSourceConfigurationsResponse(
				m_camera.Media.audioSourceConfigurations.Values.ToArray()
			);
		}

		GetAudioEncoderConfigurationsResponse ServiceReference.Media.GetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request)
		{
			///@return @param[out] AudioEncoderConfiguration AudioEncoderConfiguration element
			///<description>Returns all available audio encoder configurations.</description>
			return new GetAudioEncoderConfigurationsResponse(m_camera.Media.audioEncoderConfigurations.Values.ToArray());
		}

		GetVideoAnalyticsConfigurationsResponse ServiceReference.Media.GetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request)
		{
			///@return @param[out] VideoAnalyticsConfiguration AnalyticsConfiguration element.
			///<description>Returns all available VideoAnalyticsConfigurations.</description>
			return new GetVideoAnalyticsConfigurationsResponse(m_camera.Media.videoAnalyticsConfigurations.Values.ToArray());
		}

		GetMetadataConfigurationsResponse ServiceReference.Media.GetMetadataConfigurations(GetMetadataConfigurationsRequest request)
		{
			///@return @param[out] MetadataConfiguration only value which identifies analytics information
			///<description>Returns all available Metadata Configurations.</description>
			return new GetMetadataConfigurationsResponse(m_camera.Media.metadataConfigurations.Values.ToArray());
		}

		GetAudioOutputConfigurationsResponse ServiceReference.Media.GetAudioOutputConfigurations(GetAudioOutputConfigurationsRequest request)
		{
			///@return @param[out] AudioOutputConfiguration - AudioOutputToken
			///<description>Returns all available audio output configurations.</description>
			return new GetAudioOutputConfigurationsResponse(m_camera.Media.audioOutputConfigurations.Values.ToArray());
		}

		GetAudioDecoderConfigurationsResponse ServiceReference.Media.GetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request)
		{
			///@return @param[out] AudioDecoderConfiguration Returns all available audio decoder configurations.
			///<description>Returns all available audio decoder configurations.</description>
			return new GetAudioDecoderConfigurationsResponse(m_camera.Media.audioDecoderConfigurations.Values.ToArray());
		}

		VideoSourceConfiguration ServiceReference.Media.GetVideoSourceConfiguration(String ConfigurationToken)
		{
			///@return Video source configuration requested by a user.
			///<description>Returns the requested video source configuration.</description>
			return this.m_camera.Media.videoSourceConfigurations[ConfigurationToken].videoSourceConfiguration;
		}

		VideoEncoderConfiguration ServiceReference.Media.GetVideoEncoderConfiguration(String ConfigurationToken)
		{
			///@return Video encoder configuration requested by a user.
			///<description>Returns the requested VideoEncoderConfiguration.</description>
			return this.m_camera.Media.videoEncoderConfigurations[ConfigurationToken];
		}

		AudioSourceConfiguration ServiceReference.Media.GetAudioSourceConfiguration(String ConfigurationToken)
		{
			///@return Audio source configuration requested by a user.
			///<description>Returns the requested audio source configuration.</description>
			return m_camera.Media.audioSourceConfigurations[ConfigurationToken];
		}

		AudioEncoderConfiguration ServiceReference.Media.GetAudioEncoderConfiguration(String ConfigurationToken)
		{
			///@return Audio encoder configuration requested by a user.
			///<description>Returns the requested audio encoder configuration.</description>
			return m_camera.Media.audioEncoderConfigurations[ConfigurationToken];
		}

		VideoAnalyticsConfiguration ServiceReference.Media.GetVideoAnalyticsConfiguration(String ConfigurationToken)
		{
			///@return Video analytics configuration requested by a user.
			///<description>Returns the requested video analytics configuration</description>
			return m_camera.Media.videoAnalyticsConfigurations[ConfigurationToken];
		}

		MetadataConfiguration ServiceReference.Media.GetMetadataConfiguration(String ConfigurationToken)
		{
			///@return Metadata configuration requested by a user.
			///<description>Returns the requested metadata configurations.</description>
			return m_camera.Media.metadataConfigurations[ConfigurationToken];
		}

		AudioOutputConfiguration ServiceReference.Media.GetAudioOutputConfiguration(String ConfigurationToken)
		{
			///@return Audio output configuration requested by a user.
			///<description>Returns the requested audio output configuration</description>
			return m_camera.Media.audioOutputConfigurations[ConfigurationToken];
		}

		AudioDecoderConfiguration ServiceReference.Media.GetAudioDecoderConfiguration(String ConfigurationToken)
		{
			///@return Audio decoder configuration requested by a user.
			///<description>Returns the requested audio decoder configuration.</description>
			return m_camera.Media.audioDecoderConfigurations[ConfigurationToken];
		}

		GetCompatibleVideoEncoderConfigurationsResponse ServiceReference.Media.GetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@remark Not supported, an empty response is returned.
			return new GetCompatibleVideoEncoderConfigurationsResponse();
		}

		GetCompatibleVideoSourceConfigurationsResponse ServiceReference.Media.GetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@remark Not supported, an empty response is returned.
			return new GetCompatibleVideoSourceConfigurationsResponse();
		}

		GetCompatibleAudioEncoderConfigurationsResponse ServiceReference.Media.GetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@remark Not supported, an empty response is returned.
			return new GetCompatibleAudioEncoderConfigurationsResponse();
		}

		GetCompatibleAudioSourceConfigurationsResponse ServiceReference.Media.GetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@remark Not supported, an empty response is returned.
			return new GetCompatibleAudioSourceConfigurationsResponse();
		}

		GetCompatibleVideoAnalyticsConfigurationsResponse ServiceReference.Media.GetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@remark Not supported, an empty response is returned.
			return new GetCompatibleVideoAnalyticsConfigurationsResponse();
		}

		GetCompatibleMetadataConfigurationsResponse ServiceReference.Media.GetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@remark Not supported, an empty response is returned.
			return new GetCompatibleMetadataConfigurationsResponse();
		}

		GetCompatibleAudioOutputConfigurationsResponse ServiceReference.Media.GetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@remark Not supported, an empty response is returned.
			return new GetCompatibleAudioOutputConfigurationsResponse();
		}

		GetCompatibleAudioDecoderConfigurationsResponse ServiceReference.Media.GetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@remark Not supported, an empty response is returned.
			return new GetCompatibleAudioDecoderConfigurationsResponse();
		}

		void ServiceReference.Media.SetVideoSourceConfiguration(VideoSourceConfiguration Configuration, bool ForcePersistence)
		{
			///@param[in] Configuration Video source configuration to add.
			///@param[in] ForcePersistence Ignored.
			///@remark Only adds configurations with a new token; an existing token is left unchanged.

			try
			{
				this.m_camera.Media.videoSourceConfigurations.Add(Configuration.token, new csVideoSourceConfiguration()
				{
					videoSourceConfiguration = Configuration
				});
			}
			catch (System.ArgumentException)
			{
			}
		}

		void ServiceReference.Media.SetVideoEncoderConfiguration(VideoEncoderConfiguration Configuration, bool ForcePersistence)
		{
			///@param[in] Configuration Video encoder configuration to add.
			///@param[in] ForcePersistence Ignored.
			///@remark Only adds configurations with a new token; an existing token is left unchanged.
			try
			{
				this.m_camera.Media.videoEncoderConfigurations.Add(Configuration.token, Configuration);
			}
			catch (System.ArgumentException)
			{
			}
		}

		void ServiceReference.Media.SetAudioSourceConfiguration(AudioSourceConfiguration Configuration, bool ForcePersistence)
		{
			///@param[in] Configuration Audio source configuration to add.
			///@param[in] ForcePersistence Ignored.
			///@remark Only adds configurations with a new token; an existing token is left unchanged.
			try
			{
				this.m_camera.Media.audioSourceConfigurations.Add(Configuration.token, Configuration);
			}
			catch (System.ArgumentException)
			{
			}
		}

		void ServiceReference.Media.SetAudioEncoderConfiguration(AudioEncoderConfiguration Configuration, bool ForcePersistence)
		{
			///@param[in] Configuration Audio encoder configuration to add.
			///@param[in] ForcePersistence Ignored.
			///@remark Only adds configurations with a new token; an existing token is left unchanged.
			try
			{
				this.m_camera.Media.audioEncoderConfigurations.Add(Configuration.token, Configuration);
			}
			catch (System.ArgumentException)
			{
			}
		}

		void ServiceReference.Media.SetVideoAnalyticsConfiguration(VideoAnalyticsConfiguration Configuration, bool ForcePersistence)
		{
			///@param[in] Configuration Video analytics configuration to add.
			///@param[in] ForcePersistence Ignored.
			///@remark Only adds configurations with a new token; an existing token is left unchanged.
			try
			{
				this.m_camera.Media.videoAnalyticsConfigurations.Add(Configuration.token, Configuration);
			}
			catch (System.ArgumentException)
			{
			}
		}

		void ServiceReference.Media.SetMetadataConfiguration(MetadataConfiguration Configuration, bool ForcePersistence)
		{
			///@param[in] Configuration Metadata configuration to add.
			///@param[in] ForcePersistence Ignored.
			///@remark Only adds configurations with a new token; an existing token is left unchanged.
			try
			{
				this.m_camera.Media.metadataConfigurations.Add(Configuration.token, Configuration);
			}
			catch (System.ArgumentException)
			{
			}
		}

		void ServiceReference.Media.SetAudioOutputConfiguration(AudioOutputConfiguration Configuration, bool ForcePersistence)
		{
			///@param[in] Configuration Audio output configuration to add.
			///@param[in] ForcePersistence Ignored.
			///@remark Only adds configurations with a new token; an existing token is left unchanged.
			try
			{
				this.m_camera.Media.audioOutputConfigurations.Add(Configuration.token, Configuration);
			}
			catch (System.ArgumentException)
			{
			}
		}

		void ServiceReference.Media.SetAudioDecoderConfiguration(AudioDecoderConfiguration Configuration, bool ForcePersistence)
		{
			///@param[in] Configuration Audio decoder configuration to add.
			///@param[in] ForcePersistence Ignored.
			///@remark Only adds configurations with a new token; an existing token is left unchanged.
			try
			{
				this.m_camera.Media.audioDecoderConfigurations.Add(Configuration.token, Configuration);
			}
			catch (System.ArgumentException)
			{
			}
		}

		VideoSourceConfigurationOptions ServiceReference.Media.GetVideoSourceConfigurationOptions(string ConfigurationToken, string ProfileToken)
		{
			///@param[in, out] ConfigurationToken Optional token of an existing configuration that shall be checked.
			///@return Options with empty ranges.
			return new VideoSourceConfigurationOptions()
			{
				BoundsRange = new IntRectangleRange() { XRange = new IntRange() { Min = 0, Max = 0 },
														YRange = new IntRange() { Min = 0, Max = 0 },
														WidthRange = new IntRange() { Min = 0, Max = 0 },
														HeightRange = new IntRange() { Min = 0, Max = 0 }},
				VideoSourceTokensAvailable = new string[] { },
				Extension = new VideoSourceConfigurationOptionsExtension()
				{
					Extension = new VideoSourceConfigurationOptionsExtension2(),
					Rotate = new RotateOptions()
					{
						DegreeList = new int[] { },
						Extension = new RotateOptionsExtension()
					}
				}
			};
		}

		VideoEncoderConfigurationOptions ServiceReference.Media.GetVideoEncoderConfigurationOptions(string ConfigurationToken, string ProfileToken)
		{
			///@param[in, out] ConfigurationToken Optional token of an existing configuration that shall be checked.
			///@param[in, out] ProfileToken Optional token specifying a media profile where the video encoder is added.
			///@return @param[out] Options Valid video encoder configuration options.
			/// <description>Gets the available options for a video encoder configuration. If no ConfigurationToken is specified the first available options are returned.</description>
			if(ConfigurationToken == null )
			{
				return this.m_camera.Media.videoEncoderConfigurationOptions.Values.First();
			}
			else
			{
				return this.m_camera.Media.videoEncoderConfigurationOptions[ConfigurationToken];
			}
			
		}

		AudioSourceConfigurationOptions ServiceReference.Media.GetAudioSourceConfigurationOptions(string ConfigurationToken, string ProfileToken)
		{
			///@param[in, out] ConfigurationToken Optional token of an existing configuration that shall be checked.
			///@param[in, out] ProfileToken Optional token specifying a media profile where the video encoder is added.
			///@return @param[out] Options Valid audio source configuration options.
			/// @remark Not supported.
			return new AudioSourceConfigurationOptions();
		}

		AudioEncoderConfigurationOptions ServiceReference.Media.GetAudioEncoderConfigurationOptions(string ConfigurationToken, string ProfileToken)
		{
			///@param[in, out] ConfigurationToken Optional token of an existing configuration that shall be checked.
			///@param[in, out] ProfileToken Optional token specifying a media profile where the video encoder is added.
			///@return @param[out] Options Valid audio encoder configuration options.
			/// @remark Not supported.
			return new AudioEncoderConfigurationOptions();
		}

		MetadataConfigurationOptions ServiceReference.Media.GetMetadataConfigurationOptions(string ConfigurationToken, string ProfileToken)
		{
			///@param[in, out] ConfigurationToken ptional token of an existing configuration that shall be checked.
			///@param[in, out] ProfileToken Optional token specifying a media profile where the video encoder is added.
			///@return @param[out] Options Valid metadata configuration options.
			/// @remark Not supported.
			return new MetadataConfigurationOptions();
		}

		AudioOutputConfigurationOptions ServiceReference.Media.GetAudioOutputConfigurationOptions(string ConfigurationToken, string ProfileToken)
		{
			///@param[in, out] ConfigurationToken Optional token of an existing configuration that shall be checked.
			///@param[in, out] ProfileToken Optional token specifying a media profile where the video encoder is added.
			///@return @param[out] Options Valid audio output configuration options.
			/// @remark Not supported.
			return new AudioOutputConfigurationOptions();
		}

		AudioDecoderConfigurationOptions ServiceReference.Media.GetAudioDecoderConfigurationOptions(string ConfigurationToken, string ProfileToken)
		{
			///@param[in, out] ConfigurationToken Optional token of an existing configuration that shall be checked.
			///@param[in, out] ProfileToken Optional token specifying a media profile where the video encoder is added.
			///@return @param[out] Options Valid audio decoder configuration options.
			/// @remark Not supported.
			return new AudioDecoderConfigurationOptions();
		}

		int ServiceReference.Media.GetGuaranteedNumberOfVideoEncoderInstances(out int JPEG, out int H264, out int MPEG4, string ConfigurationToken)
		{
			///@param[out] JPEG Number of guaranteed JPEG instances (maybe zero).
			///@param[out] H264 Number of guaranteed H.264 instances (maybe zero).
			///@param[out] MPEG4 Number of guaranteed MPEG4 instances (maybe zero).
			///@param[in, out] ConfigurationToken Optional token of an existing configuration that shall be checked.
			///@return @param[out] TotalNumber The minimum total number of encoder instances (which is identical or higher than the sum of the guaranteed instances per coding type).
			///	\n H264 = 1;
			///	\n MPEG4 = 1;
			///	\n JPEG = 0;

			/// @return 2 = sum of above

			H264 = 1;
			MPEG4 = 1;
			JPEG = 0;
			return 2;
		}

		MediaUri ServiceReference.Media.GetStreamUri(StreamSetup StreamSetup, string ProfileToken)
		{
			///@param[in] StreamSetup Defines if a multicast or unicast stream is requested
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@return The stream URI of the profile.
			/// <description>This operation requests a URI that can be used to initiate a live media stream using one of the standardized streaming methods.
			/// </description>
			return new MediaUri
			{
				Uri = this.m_camera.Media.profiles[ProfileToken].streamUrl,
				InvalidAfterConnect = false,
				InvalidAfterReboot = false,
				Timeout = "PT0S"
			};
		}

		void ServiceReference.Media.StartMulticastStreaming(string ProfileToken)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			/// <description>Start multicast streaming.</description>
			/// @remark Not supported.
		}

		void ServiceReference.Media.StopMulticastStreaming(string ProfileToken)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			/// <description>Stop multicast streaming.</description>
			/// @remark Not supported.
		}

		void ServiceReference.Media.SetSynchronizationPoint(string ProfileToken)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			/// <description>Sets an IDR frame for a given media profile.</description>
			/// @remark Not supported.
		}

		MediaUri ServiceReference.Media.GetSnapshotUri(string ProfileToken)
		{
			///@param[in] ProfileToken Contains a reference to the media profile.
			///@return An empty Uri.
			/// @remark Not supported.
			return new MediaUri();
		}
		#endregion

		#region Media streaming control
		GetVideoSourceModesResponse ServiceReference.Media.GetVideoSourceModes(GetVideoSourceModesRequest request)
		{
			///@param[in] VideoSourceToken Contains a reference to the video source.
			///@return @param[out] VideoSourceModes Contains a list of available video source modes. If there are no video source modes, the response returns an empty list of video source modes.
			return new GetVideoSourceModesResponse(
				this.m_camera.Media.videoSources[request.VideoSourceToken].videoSourceModes.Values.ToArray()
			);
		}

		bool ServiceReference.Media.SetVideoSourceMode(string VideoSourceToken, string VideoSourceModeToken)
		{
			///@param[in] VideoSourceToken Contains a reference to the video source to be configured.
			///@param[in] VideoSourceModeToken Contains a reference to the video source mode to be configured.
			///@return @param[out] Reboot Always false.
			///@remark Not supported.

			return false;
		}
		#endregion

		#region Media OSD
		GetOSDsResponse ServiceReference.Media.GetOSDs(GetOSDsRequest request)
		{
			///@param[in,out] ConfigurationToken Token of the Video Source Configuration.
			///@return @param[out] OSDConfiguration List of OSDs of the given video source configuration.
			return new GetOSDsResponse(
				this.m_camera.Media.videoSourceConfigurations[request.ConfigurationToken].osdConfigurations.Values.ToArray()
			);
		}

		GetOSDResponse ServiceReference.Media.GetOSD(GetOSDRequest request)
		{
			///@param[in,out] OSDToken Token of the OSD concerned.
			///@return An empty response.
			///@remark Not supported.
			return new GetOSDResponse();
		}

		GetOSDOptionsResponse ServiceReference.Media.GetOSDOptions(GetOSDOptionsRequest request)
		{
			///@param[in,out] ConfigurationToken Video source token holding information about maximum number of OSDs.
			///@return @param[out] OSDOptions Empty OSD configuration options.
			return new GetOSDOptionsResponse(new OSDConfigurationOptions(), new XmlElement[] { });
		}

		SetOSDResponse ServiceReference.Media.SetOSD(SetOSDRequest request)
		{
			/**
			* @param[in] OSD OSD configuration to be set.
			* @param[in] ForcePersistence 
			*  \n Obsolete – any value can be used.
			* @remark Not supported.
			**/
			return new SetOSDResponse();
		}

		CreateOSDResponse ServiceReference.Media.CreateOSD(CreateOSDRequest request)
		{
			///@param[in,out] OSD New OSD configuration to be created.
			///@return An empty response.
			///@remark Not supported.
			return new CreateOSDResponse();
		}

		DeleteOSDResponse ServiceReference.Media.DeleteOSD(DeleteOSDRequest request)
		{
			///@param[in,out] OSDToken Token of the OSD concerned.
			///@remark Not supported.
			return new DeleteOSDResponse();
		}
		#endregion
		#endregion
		//-------------------------PullPoint Port Type - SpecialFunction
		void ICSEventPortType.DoNothing()
		{

		}

		Capabilities3 ServiceReference.EventPortType.GetServiceCapabilities()
		{
			///@return Capabilities
			///@remark Not supported
			return new Capabilities3()
			{
				MaxNotificationProducers = 0,
				MaxNotificationProducersSpecified = true,
				MaxPullPoints = 0,
				MaxPullPointsSpecified = true,
				PersistentNotificationStorage = false,
				PersistentNotificationStorageSpecified = true,
				WSPausableSubscriptionManagerInterfaceSupport = false,
				WSPausableSubscriptionManagerInterfaceSupportSpecified = true,
				WSPullPointSupport = false,
				WSPullPointSupportSpecified = true,
				WSSubscriptionPolicySupport = false,
				WSSubscriptionPolicySupportSpecified = true
			};
		}

		CreatePullPointSubscriptionResponse ServiceReference.EventPortType.CreatePullPointSubscription(CreatePullPointSubscriptionRequest request)
		{
			///@remark Not supported
			return new CreatePullPointSubscriptionResponse();
		}

		GetEventPropertiesResponse ServiceReference.EventPortType.GetEventProperties(GetEventPropertiesRequest request)
		{
			///@remark Not supported
			return new GetEventPropertiesResponse();
		}
	}
}
