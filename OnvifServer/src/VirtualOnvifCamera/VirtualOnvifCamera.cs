/*
 * Builds an in-memory model of a virtual ONVIF camera: the network, capability, service, identity,
 * scope and user data that a device service reports to clients. VirtualOnvifCamera creates a
 * VirtualOnvifDevice from the connection settings, plus empty Media, PTZ and Events parts. The
 * device constructor stores its settings and then runs init steps in a fixed order. Each step
 * reads fields that earlier steps built: network probing may replace the IP, address strings come
 * from the IP and port, service endpoints come from those strings, capability records read the
 * endpoints, and service entries embed the capabilities as XML. VirtualOnvifStringGenerator's
 * static helpers supply the "cs_" tokens and names, and the resulting state sits in public fields
 * for other code to read and change.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Collections.Generic;

using System.Xml; 
using System.Xml.Serialization;
using System.Reflection;
using OnvifServer.ServiceReference;

namespace OnvifServer.VirtualOnvifCamera {
	/*
	 * Complex Onvif Device
	 */
	public class VirtualOnvifCamera {
		public VirtualOnvifDevice Device;
		public VirtualOnvifMedia Media;
		public VirtualOnvifPTZ PTZ;
		public VirtualOnvifEvents Events;

		/// <summary>
		/// Builds the device model first and gives it every connection setting; the other three
		/// parts take no arguments, so address, port and credential data live only in Device.
		/// </summary>
		public VirtualOnvifCamera(string onvifPort, string cameraName, int userSelectedNetworkInterface, string streamingIp, string username, string password) {
			Device = new VirtualOnvifDevice(onvifPort, cameraName, userSelectedNetworkInterface, streamingIp, username, password);
			Media = new VirtualOnvifMedia();
			PTZ = new VirtualOnvifPTZ();
			Events = new VirtualOnvifEvents();
		}
	}

	/// <summary>
	/// Static name stems and helpers for building tokens and display names in one "cs_" style; the
	/// instance constructor holds no state.
	/// </summary>
	public class VirtualOnvifStringGenerator {
		/// <summary>
		/// initXAddr appends these four stems to the "/onvif" base address to form each service's
		/// endpoint path.
		/// </summary>
		public static string deviceService = "device_service";
		public static string mediaService = "media_service";
		public static string ptzService = "ptz_service";
		public static string eventService = "event_service";

		// GetProfiles()
		public static string videoProfile = "videoProfile";
		public static string videoSource = "videoSource";
		public static string videoSourceConfig = "videoSourceConfig";
		public static string videoEncoderConfig = "videoEncoderConfig";

		public static string ptzNode = "ptzNode";
		public static string ptzConfig = "ptzConfig";

		public static string networkInterface = "networkInterface";

		public VirtualOnvifStringGenerator() {
		}

		/// <summary>
		/// Pads the counter to at least three digits, so generateToken("networkInterface", 0) gives
		/// "cs_networkInterfaceTK_000"; counters above 999 just grow, e.g. 1234 gives "TK_1234".
		/// initNetwork passes the dictionary's current Count, so tokens stay unique only while no
		/// entry is removed.
		/// </summary>
		public static string generateToken(string name, int count) {
			return "cs_" + name + "TK_" + count.ToString("D3");
		}
		/// <summary>
		/// Same pattern with "_" instead of "TK_", e.g. generateName("videoProfile", 2) gives
		/// "cs_videoProfile_002", so a name and a token built from the same stem and counter always
		/// differ.
		/// </summary>
		public static string generateName(string name, int count) {
			return "cs_" + name + "_" + count.ToString("D3");
		}
	}

	// every platform independed device feature
	public class VirtualOnvifDevice {

		
		// needed for media configurations
		public int m_userSelectedNetworkInterface;
		public string m_ip;
		public string m_onvifPort = "";
		public string m_videoStreamingPort = "";
		/// <summary>
		/// initIPs derives this and the next three strings from m_ip and m_onvifPort; they go stale
		/// if either field changes without a later initIPs call.
		/// </summary>
		public string m_ip_port;
		public string m_http_ip_port;
		public string m_http_ip_port_onvif;
		public string m_ip_port_onvif;
		public string wsdlUrl;
		public string m_cameraName = "";

		/// <summary>
		/// initServices fills this once with one entry each for Device, PTZ, Media and Events; it
		/// reads the matching endpoint URLs from xAddresses, which must be built first.
		/// </summary>
		public Dictionary<CapabilityCategory, Service> services;
		public Dictionary<CapabilityCategory, string> xAddresses;
		
		/// <summary>
		/// Legacy all-in-one capability record; the four typed records below are the per-service
		/// answers, and the media record copies its streaming flags from this one.
		/// </summary>
		public Capabilities1 onvifCapabilities;
		public Capabilities ptzServiceCapabilities;
		public Capabilities2 mediaServiceCapabilities;
		public Capabilities3 eventServiceCapabilities;
		public DeviceServiceCapabilities deviceServiceCapabilities;

		public HostnameInformation hostnameInformation;
		public DNSInformation dnsInformation;
		public NTPInformation ntpInformation;
		public DynamicDNSInformation dynamicDnsInformation;

		/// <summary>
		/// Keyed by interface token; each value pairs the interface with its zero-configuration
		/// settings under that same token.
		/// </summary>
		public Dictionary<string, csNetworkInterface> networkInterfaces;
		public Dictionary<NetworkProtocolType, NetworkProtocol> networkProtocols;

		public List<string> defaultGatewayAddressIPv4;
		public List<string> defaultGatewayAddressIPv6;
		public List<IPAddressFilter> ipAddressFilter;

		public Dot11Capabilities dot11Capabilities;
		public Dot11Status dot11Status;
		public Dot11AvailableNetworks dot11AvailableNetworks;

		public string manufacturer;
		public string model;
		public string firmwareVersion;
		public string serialNumber;
		public string hardwareId;

		public List<SystemLogUri> systemLogUris;
		
		public List<BackupFile> backupFiles;
		public string uploadUriSystemRestore;
		public string expectedDownTimeSystemRestore;

		public SetDateTimeType setDateTimeType;
		public bool dayLightSavings;
		public ServiceReference.TimeZone timeZone;
		public ServiceReference.DateTime UCTDateTime;
		public ServiceReference.DateTime localDateTime;

		public string upgradeSystemFirmwareMessage;
		public string uploadUriSystemUpgrade;
		public string uploadDelaySystemUpgrade;
		public string expectedDownTimeSystemUpgrade;
		public string systemLog;
		public string accessLog;
		public string systemSupportInformation;
		public string systemRebootMessage;

		public List<Scope> scopes;
		public DiscoveryMode discoveryMode;
		public DiscoveryMode remoteDiscoveryMode;
		public List<NetworkHost> dpAdresses;
		public BinaryData policyFile;

		/// <summary>
		/// Keyed by username, so two users cannot share a name; Dictionary.Add throws on a
		/// duplicate.
		/// </summary>
		public Dictionary<string, User> users;
		public Dictionary<string, Dot1XConfiguration> dot1XConfigurations;
		public Dictionary<string, Certificate> selfSignedCertificates;
		public Dictionary<string, Certificate> caCertificates;
		public Dictionary<string, CertificateStatus> certificateStatus;
		public bool clientCertificateMode;
		public RemoteUser remoteUser;
		public string endpointReference;

		public Dictionary<string, RelayOutput> relayOutputs;

		public List<string> auxiliaryData;

		/// <summary>
		/// The init calls run in dependency order. initNetwork may replace m_ip, and initIPs then
		/// rebuilds the address strings from the final IP. initXAddr reads those strings,
		/// initCapabilities reads xAddresses, and initServices reads both the addresses and the
		/// capability records. Reordering them leaves addresses wrong or fails on fields not yet
		/// built.
		/// </summary>
		public VirtualOnvifDevice(string onvifPort, string cameraName, int userSelectedNetworkInterface, string streamingIp, string username, string password) {
			// Each setter stores a field (setOnvifPort also builds the address strings); the actual
			// setup is done by the init steps that follow.
			setOnvifPort(onvifPort);
			setCameraName(cameraName);
			setUserSelectedNetworkInterface(userSelectedNetworkInterface);
			setStreamingIp(streamingIp);


			// Must run before initIPs because it can overwrite m_ip and rewrite
			// m_userSelectedNetworkInterface.
			initNetwork();
			initIPs();			
			initXAddr();
			initCapabilities();
			initServices();
			initInfo();
			initLogs();
			initScopes();
			// Receives the credentials directly from the constructor arguments; no other field
			// keeps them.
			initSecurity(username, password);
			initExtra();
		}

		private void defaultInit() {
		}

		/// <summary>
		/// Reads the chosen host adapter's DNS servers and first gateway. It then builds the
		/// reported hostname, DNS, NTP and dynamic DNS data, one network interface, the HTTP and
		/// RTSP protocol entries, and empty Wi-Fi records.
		/// </summary>
		private void initNetwork() {
			bool dnsSetDHCP;
			List<ServiceReference.IPAddress> dnsAdresses = new List<ServiceReference.IPAddress>();
			string defaultGateway = "";
			IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
			System.Net.NetworkInformation.NetworkInterface[] systemInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
			// A negative selection means loopback: its position in the GetAllNetworkInterfaces array.
			if(m_userSelectedNetworkInterface < 0) {
				m_userSelectedNetworkInterface  = Array.FindIndex(systemInterfaces, i => i.NetworkInterfaceType == NetworkInterfaceType.Loopback);
				// The reported IP is forced to loopback, overriding the streamingIp argument, and
				// initIPs later builds every address from it.
				m_ip = "127.0.0.1";
			}
			// An index past the end falls back to the first adapter: with three adapters, a
			// selection of 5 becomes 0.
			if(m_userSelectedNetworkInterface > systemInterfaces.Length - 1) {
				m_userSelectedNetworkInterface = 0;
			}

			System.Net.NetworkInformation.NetworkInterface networkInterface =  systemInterfaces[m_userSelectedNetworkInterface];
			IPInterfaceProperties properties = networkInterface.GetIPProperties();
			// The selected adapter's DNS servers become the reported DNS list, in the order the
			// adapter lists them.
			IPAddressCollection addressCollection = properties.DnsAddresses;
			if(addressCollection.Count > 0) {
				foreach(System.Net.IPAddress addr in addressCollection) {
					dnsAdresses.Add(new ServiceReference.IPAddress {
						IPv4Address = addr.ToString()
					});
				}
			}
			// Reported when the adapter lists no gateway; otherwise only the first gateway address
			// is kept.
			defaultGateway = "0.0.0.0";
			if(properties.GatewayAddresses.Count > 0) {
				defaultGateway = properties.GatewayAddresses[0].Address.ToString();
			}
			// The adapter's dynamic DNS flag decides whether the DNS list is reported as
			// DHCP-provided or as manual, never both.
			dnsSetDHCP = properties.IsDynamicDnsEnabled;
			// The hostname comes from the host's global IP properties, not from the selected
			// adapter, and is reported as not obtained from DHCP.
			hostnameInformation = new HostnameInformation() {
				Name = ipGlobalProperties.HostName,
				FromDHCP = false,
			};
			ntpInformation = new NTPInformation() {
				FromDHCP = false
			};
			dnsInformation = new DNSInformation {
				FromDHCP = dnsSetDHCP,
			};
			if(dnsSetDHCP) {
				dnsInformation.DNSFromDHCP = dnsAdresses.ToArray();
			} else {
				dnsInformation.DNSManual = dnsAdresses.ToArray();
			}
			dynamicDnsInformation = new DynamicDNSInformation() {
				Type = DynamicDNSType.NoUpdate
			};


			 // Rebuilt with a single entry; its token is generated from Count before the add,
			 // giving "cs_networkInterfaceTK_000".
			 networkInterfaces = new Dictionary<string, csNetworkInterface>();


			List<PrefixedIPv4Address> listIPs = new List<PrefixedIPv4Address>();
			// The interface reports m_ip with a fixed /24 prefix as its only address, regardless
			// of the adapter's real subnet mask.
			listIPs.Add(new PrefixedIPv4Address() {
				Address = m_ip,
				PrefixLength = 24
			});

			string token = VirtualOnvifStringGenerator.generateToken(VirtualOnvifStringGenerator.networkInterface, networkInterfaces.Count);
			networkInterfaces.Add(token, new csNetworkInterface() {
				networkInterface = new ServiceReference.NetworkInterface() {
					IPv4 = new IPv4NetworkInterface() {
						Config = new IPv4Configuration() {
							Manual = listIPs.ToArray()
						},
						Enabled = true,
					},
					Enabled = true,
					token = token
				},
				networkZeroConfiguration = new NetworkZeroConfiguration() {
					InterfaceToken = token,
					Enabled = false,
					Addresses = new string[] { "192.168.1.100" }
				}
			});


			networkProtocols = new Dictionary<NetworkProtocolType, NetworkProtocol>();
			// The HTTP port is the ONVIF port parsed as an integer, so a non-numeric port string
			// makes Convert.ToInt32 throw and the constructor fail.
			networkProtocols.Add(NetworkProtocolType.HTTP, new NetworkProtocol() {
				Name = NetworkProtocolType.HTTP,
				Enabled = true,
				Port = new int[] { Convert.ToInt32(m_onvifPort) }
			});
			// RTSP is listed on two fixed ports, not on m_videoStreamingPort.
			networkProtocols.Add(NetworkProtocolType.RTSP, new NetworkProtocol() {
				Name = NetworkProtocolType.RTSP,
				Enabled = true,
				Port = new int[] { 554, 8554 }
			});

			defaultGatewayAddressIPv4 = new List<string>();
			defaultGatewayAddressIPv4.Add(defaultGateway);

			defaultGatewayAddressIPv6 = new List<string>();
			ipAddressFilter = new List<IPAddressFilter>();
			dot11Capabilities = new Dot11Capabilities() {
				TKIP = false,
				WEP = false,
				ScanAvailableNetworks = false,
				MultipleConfiguration = false,
				AdHocStationMode = false
			};

			// Empty values stand for no active wireless link, and the false *Specified flags keep
			// the optional cipher and signal fields out of serialized output.
			dot11Status = new Dot11Status() {
				SSID = new byte[0],
				BSSID = "",
				PairCipherSpecified = false,
				GroupCipherSpecified = false,
				SignalStrengthSpecified = false,
				ActiveConfigAlias = ""
			};

			dot11AvailableNetworks = new Dot11AvailableNetworks();
		}

		private void initXAddr() {
			xAddresses = new Dictionary<CapabilityCategory, string>(4);
			xAddresses[CapabilityCategory.Device] = m_http_ip_port_onvif + "/" + VirtualOnvifStringGenerator.deviceService;
			xAddresses[CapabilityCategory.PTZ] = m_http_ip_port_onvif + "/" + VirtualOnvifStringGenerator.ptzService;
			xAddresses[CapabilityCategory.Media] = m_http_ip_port_onvif + "/" + VirtualOnvifStringGenerator.mediaService;
			xAddresses[CapabilityCategory.Events] = m_http_ip_port_onvif + "/" + VirtualOnvifStringGenerator.eventService;
		}

		/// <summary>
		/// The legacy record is built first because the media service record below reads its
		/// streaming flags; its XAddr values come from xAddresses, so initXAddr must already have
		/// run.
		/// </summary>
		private void initCapabilities() {
			List<OnvifVersion> onvifVersions = new List<OnvifVersion>();
			// initServices reports this single version (2.0) as the version of every service,
			// through First().
			onvifVersions.Add(new OnvifVersion() {
				Major = 2,
				Minor = 0
			});
			/*
			 * The following service capabilities are at the core
			 */
			// Deprecated
			onvifCapabilities = new OnvifServer.ServiceReference.Capabilities1() {
				
				Device = new DeviceCapabilities() {
					XAddr = xAddresses[CapabilityCategory.Device],
					Network = new NetworkCapabilities1() {
						DynDNS = false,
						DynDNSSpecified = true,
						Extension = new NetworkCapabilitiesExtension() {
							Dot11Configuration = false,
							Dot11ConfigurationSpecified = true
						},
						IPFilter = false,
						IPFilterSpecified = true,
						IPVersion6 = false,
						IPVersion6Specified = true,
						ZeroConfiguration = false,
						ZeroConfigurationSpecified = true
					},
					System = new SystemCapabilities1() {
						DiscoveryBye = false,
						DiscoveryResolve = false,
						Extension = new SystemCapabilitiesExtension() {
							HttpFirmwareUpgrade = false,
							HttpSupportInformation = false,
							HttpSystemBackup = false,
							HttpSystemLogging = false
						},
						FirmwareUpgrade = false,
						RemoteDiscovery = false,
						SupportedVersions = onvifVersions.ToArray(),
						SystemBackup = false,
						SystemLogging = false
					},
					Security = new SecurityCapabilities1() {
						AccessPolicyConfig = false,
						KerberosToken = false,
						OnboardKeyGeneration = false,
						RELToken = false,
						SAMLToken = false,
						TLS11 = false,
						TLS12 = false,
						X509Token = false,
						Extension = null
					},
					IO = new IOCapabilities() {
						InputConnectors = 0,
						InputConnectorsSpecified = true,
						RelayOutputs = 0,
						RelayOutputsSpecified = true,
						Extension = new IOCapabilitiesExtension() {
							Auxiliary = false,
							AuxiliarySpecified = true,
							AuxiliaryCommands = new string[] { "" },
							Extension = new IOCapabilitiesExtension2()
						}
					},
					Extension = new DeviceCapabilitiesExtension()
				},
				Media = new MediaCapabilities() {
					XAddr = xAddresses[CapabilityCategory.Media],
					StreamingCapabilities = new RealTimeStreamingCapabilities() {
						RTP_RTSP_TCP = true,
						RTP_RTSP_TCPSpecified = true,
						RTPMulticast = false,
						RTPMulticastSpecified = true,
						RTP_TCP = true,
						RTP_TCPSpecified = true
					},
					Extension = new MediaCapabilitiesExtension {
						ProfileCapabilities = new ProfileCapabilities() {
							MaximumNumberOfProfiles = 2
						}
					}
				},
				PTZ = new PTZCapabilities() {
					XAddr = xAddresses[CapabilityCategory.PTZ]
				},
				Events = new EventCapabilities() {
					XAddr = xAddresses[CapabilityCategory.Events],
					WSPausableSubscriptionManagerInterfaceSupport = false,
					WSPullPointSupport = false,
					WSSubscriptionPolicySupport = false
				}
			};
			// Per-service device capabilities. Each *Specified = true makes XmlSerializer emit the
			// paired flag even when it is false, so clients get explicit false values instead of
			// missing elements.
			deviceServiceCapabilities = new DeviceServiceCapabilities() {
				Network = new NetworkCapabilities() {
					ZeroConfiguration = false,
					ZeroConfigurationSpecified = true,
					IPFilter = false,
					IPFilterSpecified = true,
					IPVersion6 = false,
					IPVersion6Specified = true,
					DynDNS = true,
					DynDNSSpecified = true,
					Dot11Configuration = false,
					Dot11ConfigurationSpecified = true
				},
				System = new SystemCapabilities() {
					DiscoveryResolve = false,
					DiscoveryResolveSpecified = true,
					DiscoveryBye = false,
					DiscoveryByeSpecified = true,
					RemoteDiscovery = false,
					RemoteDiscoverySpecified = true,
					SystemBackup = false,
					SystemBackupSpecified = true,
					SystemLogging = false,
					SystemLoggingSpecified = true,
					FirmwareUpgrade = false,
					FirmwareUpgradeSpecified = true,
					HttpFirmwareUpgrade = false,
					HttpFirmwareUpgradeSpecified = true,
					HttpSystemBackup = false,
					HttpSystemBackupSpecified = true,
					HttpSystemLogging = false,
					HttpSystemLoggingSpecified = true,
					HttpSupportInformation = false,
					HttpSupportInformationSpecified = true
				},
				Security = new SecurityCapabilities() {
					TLS10 = false,
					TLS10Specified = true,
					TLS11 = false,
					TLS11Specified = true,
					TLS12 = false,
					TLS12Specified = true,
					OnboardKeyGeneration = false,
					OnboardKeyGenerationSpecified = true,
					AccessPolicyConfig = false,
					AccessPolicyConfigSpecified = true,
					DefaultAccessPolicy = false,
					DefaultAccessPolicySpecified = true,
					Dot1X = false,
					Dot1XSpecified = true,
					RemoteUserHandling = false,
					RemoteUserHandlingSpecified = true,
					X509Token = false,
					X509TokenSpecified = true,
					SAMLToken = false,
					SAMLTokenSpecified = true,
					KerberosToken = false,
					KerberosTokenSpecified = true,
					UsernameToken = true,
					UsernameTokenSpecified = true,
					HttpDigest = false,
					HttpDigestSpecified = true,
					RELToken = false,
					RELTokenSpecified = true,
					SupportedEAPMethods = new int[0],
					MaxUsers = 100,
					MaxUsersSpecified = true,
					MaxUserNameLength = 100,
					MaxUserNameLengthSpecified = true,
					MaxPasswordLength = 100,
					MaxPasswordLengthSpecified = true
				},
				Misc = new MiscCapabilities {
					AuxiliaryCommands = new string[] { }
				}
			};
			// PTZ service capabilities, with every listed feature reported as unsupported.
			ptzServiceCapabilities = new Capabilities {
				EFlip = false,
				EFlipSpecified = true,
				GetCompatibleConfigurations = false,
				GetCompatibleConfigurationsSpecified = true,
				MoveStatus = false,
				MoveStatusSpecified = true,
				Reverse = false,
				ReverseSpecified = true,
				StatusPosition = false,
				StatusPositionSpecified = true
			};
			// Reads onvifCapabilities.Media, so it must stay after that record is assigned or it
			// throws a null reference.
			mediaServiceCapabilities = new Capabilities2 {
				SnapshotUri = false,
				SnapshotUriSpecified = true,
				Rotation = false,
				RotationSpecified = true,
				VideoSourceMode = true,
				VideoSourceModeSpecified = true,
				EXICompression = false,
				EXICompressionSpecified = true,
				OSD = false,
				OSDSpecified = true,
				StreamingCapabilities = new StreamingCapabilities {
					RTPMulticast = onvifCapabilities.Media.StreamingCapabilities.RTPMulticast,
					RTPMulticastSpecified = true,
					RTP_TCP = onvifCapabilities.Media.StreamingCapabilities.RTP_TCP,
					RTP_TCPSpecified = true,
					RTP_RTSP_TCP = onvifCapabilities.Media.StreamingCapabilities.RTP_RTSP_TCP,
					RTP_RTSP_TCPSpecified = true,
					NonAggregateControl = false,
					NonAggregateControlSpecified = true,
					NoRTSPStreaming = false,
					NoRTSPStreamingSpecified = true
				},
				ProfileCapabilities = new ProfileCapabilities1 {
					MaximumNumberOfProfiles = 1,
					MaximumNumberOfProfilesSpecified = true
				}
			};
			// Event capabilities that report no pull points, no notification producers and no
			// optional WS interfaces.
			eventServiceCapabilities = new Capabilities3 {
				WSSubscriptionPolicySupport = false,
				WSSubscriptionPolicySupportSpecified = true,
				WSPullPointSupport = false,
				WSPullPointSupportSpecified = true,
				WSPausableSubscriptionManagerInterfaceSupport = false,
				WSPausableSubscriptionManagerInterfaceSupportSpecified = true,
				MaxNotificationProducers = 0,
				MaxNotificationProducersSpecified = true,
				MaxPullPoints = 0,
				MaxPullPointsSpecified = true,
				PersistentNotificationStorage = false,
				PersistentNotificationStorageSpecified = true

			};
		}

		/// <summary>
		/// Serializes o into a new XmlDocument and returns its root element. The using block must
		/// dispose the writer before DocumentElement is read, because closing the writer commits
		/// the written nodes into the document. A null o throws on GetType.
		/// </summary>
		public static XmlElement SerializeToXmlElement(Object o, XmlAttributeOverrides over) {
			XmlDocument doc = new XmlDocument();
			using(XmlWriter writer = doc.CreateNavigator().AppendChild()) {
				// The overrides change only the root element of the four registered types; any
				// other type serializes with its own attributes.
				new XmlSerializer(o.GetType(), over).Serialize(writer, o);
			}
			return doc.DocumentElement;
		}

		/// <summary>
		/// Each service entry embeds its typed capability record as an XML element, so
		/// initCapabilities must already have run and xAddresses must hold all four categories.
		/// </summary>
		private void initServices() {
			/*
			 * The following services are at the core
			 */
			services = new Dictionary<CapabilityCategory, Service>();
			// All four capability types share the root name "Capabilities" and differ only in
			// namespace, which matches the Namespace given in each Service entry below.
			XmlAttributeOverrides attrOverrides = new XmlAttributeOverrides();
			attrOverrides.Add(typeof(DeviceServiceCapabilities), new XmlAttributes() {
				XmlRoot = new XmlRootAttribute() {
					ElementName = "Capabilities",
					Namespace = "http://www.onvif.org/ver10/device/wsdl"
				}
			});
			attrOverrides.Add(typeof(Capabilities), new XmlAttributes() {
				XmlRoot = new XmlRootAttribute() {
					ElementName = "Capabilities",
					Namespace = "http://www.onvif.org/ver20/ptz/wsdl"
				}
			});
			attrOverrides.Add(typeof(Capabilities2), new XmlAttributes() {
				XmlRoot = new XmlRootAttribute() {
					ElementName = "Capabilities",
					Namespace = "http://www.onvif.org/ver10/media/wsdl"
				}
			});
			attrOverrides.Add(typeof(Capabilities3), new XmlAttributes() {
				XmlRoot = new XmlRootAttribute() {
					ElementName = "Capabilities",
					Namespace = "http://www.onvif.org/ver10/events/wsdl"
				}
			});
			// Version is the first entry of the supported versions list, and the same object is
			// reused for all four services.
			services.Add(CapabilityCategory.Device, new Service() {
				XAddr = xAddresses[CapabilityCategory.Device],
				Namespace = "http://www.onvif.org/ver10/device/wsdl",
				Capabilities = SerializeToXmlElement(deviceServiceCapabilities, attrOverrides),
				Version = (onvifCapabilities.Device.System.SupportedVersions).First()
			});
			
			services.Add(CapabilityCategory.PTZ, new Service() {
				XAddr = xAddresses[CapabilityCategory.PTZ],
				Namespace = "http://www.onvif.org/ver20/ptz/wsdl",
				Capabilities = SerializeToXmlElement(ptzServiceCapabilities, attrOverrides),
				Version = (onvifCapabilities.Device.System.SupportedVersions).First()
			});
			
			services.Add(CapabilityCategory.Media, new Service() {
				XAddr = xAddresses[CapabilityCategory.Media],
				Namespace = "http://www.onvif.org/ver10/media/wsdl",
				Capabilities = SerializeToXmlElement(mediaServiceCapabilities, attrOverrides),
				Version = (onvifCapabilities.Device.System.SupportedVersions).First()
			});
			
			services.Add(CapabilityCategory.Events, new Service() {
				XAddr = xAddresses[CapabilityCategory.Events],
				Namespace = "http://www.onvif.org/ver10/events/wsdl",
				Capabilities = SerializeToXmlElement(eventServiceCapabilities, attrOverrides),
				Version = (onvifCapabilities.Device.System.SupportedVersions).First()
			});
		}


		private void initInfo() {
			model = "Video Stitcher";
			manufacturer = "Ixdalin";
			wsdlUrl = "http://www.onvif.org/ver10/device/wsdl/devicemgmt.wsdl";
			firmwareVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			serialNumber = "0.0";
			hardwareId = "0000";
		}

		/// <summary>
		/// Every log, backup and upgrade value starts empty, in line with the capability flags that
		/// report those features as unsupported.
		/// </summary>
		private void initLogs() {
			systemLogUris = new List<SystemLogUri>();
			backupFiles = new List<BackupFile>();
			uploadUriSystemRestore = "";
			uploadUriSystemRestore = "";
			expectedDownTimeSystemRestore = "";
			upgradeSystemFirmwareMessage = "";
			uploadUriSystemUpgrade = "";
			uploadDelaySystemUpgrade = "";
			expectedDownTimeSystemUpgrade = "";
			systemLog = "";
			accessLog = "";
			systemSupportInformation = "";
			systemRebootMessage = ""; // RebootMessage
		}

		private void initScopes() {
			scopes = new List<Scope>();		
			scopes.Add(new Scope {
				ScopeDef = ScopeDefinition.Fixed,
				ScopeItem = "onvif://www.onvif.org/type/video_encoder"
			});
			
			scopes.Add(new Scope {
				ScopeDef = ScopeDefinition.Fixed,
				ScopeItem = "onvif://www.onvif.org/type/ptz"
			});

			scopes.Add(new Scope {
				ScopeDef = ScopeDefinition.Fixed,
				ScopeItem = "onvif://www.onvif.org/name/" + m_cameraName
			});

			scopes.Add(new Scope {
				ScopeDef = ScopeDefinition.Fixed,
				ScopeItem = "onvif://www.onvif.org/hardware/" + m_cameraName
			});

			scopes.Add(new Scope {
				ScopeDef = ScopeDefinition.Fixed,
				ScopeItem = "onvif://www.onvif.org/Profile/Streaming"
			});

			// Local discovery is on, remote discovery is off, and there are no discovery proxy
			// addresses.
			discoveryMode = DiscoveryMode.Discoverable;
			remoteDiscoveryMode = DiscoveryMode.NonDiscoverable;
			dpAdresses = new List<NetworkHost>();
		}

		private void initSecurity(string username, string password) {
			// A null username makes Dictionary.Add throw, which fails the constructor.
			users = new Dictionary<string, User>();
			// The device starts with one administrator account, the one it was given.
			users.Add(username, new User {
				UserLevel = UserLevel.Administrator,
				Username = username,
				Password = password
			});
			policyFile = new BinaryData();
			dot1XConfigurations = new Dictionary<string, Dot1XConfiguration>();

			selfSignedCertificates = new Dictionary<string, Certificate>();
			caCertificates = new Dictionary<string, Certificate>();
			certificateStatus = new Dictionary<string, CertificateStatus>();

			clientCertificateMode = false;
			remoteUser = null;
			// Fixed endpoint reference string, the same for every instance.
			endpointReference = "cs_GUID";
		}

		/// <summary>
		/// Starts with no relay outputs and no auxiliary data, consistent with the zero relay
		/// outputs reported in the IO capabilities.
		/// </summary>
		private void initExtra() {
			relayOutputs = new Dictionary<string, RelayOutput>();
			auxiliaryData = new List<string>();
		}



		/// <summary>
		/// Rebuilds the address strings at once. xAddresses, services, the capability records and
		/// the HTTP protocol entry are built only in the constructor, so they keep the old port.
		/// </summary>
		public void setOnvifPort(string onvifPort ) {
			m_onvifPort = onvifPort;	
			initIPs();
		}
		public void setCameraName(string cameraName) {
			m_cameraName = cameraName;
		}
		/// <summary>
		/// Only initNetwork reads this value, so changing it after construction does not pick a
		/// different adapter.
		/// </summary>
		public void setUserSelectedNetworkInterface(int userSelectedNetworkInterface) {
			m_userSelectedNetworkInterface = userSelectedNetworkInterface;
		}
		/// <summary>
		/// Only stores the IP; the address strings change at the next initIPs call, which runs from
		/// the constructor and from setOnvifPort.
		/// </summary>
		public void setStreamingIp(string streamingIp) {
			m_ip = streamingIp;
		}

		private void initIPs() {
			m_ip_port = m_ip + ":" + m_onvifPort;
			m_ip_port_onvif = m_ip + ":" + m_onvifPort + "/onvif";
			m_http_ip_port = "http://" + m_ip_port;
			m_http_ip_port_onvif = m_http_ip_port + "/onvif";
		}

		 /// <summary>
		 /// Returns a new list holding only the ONVIF interface objects, without their
		 /// zero-configuration halves; editing the list leaves the dictionary unchanged, but the
		 /// interface objects are shared.
		 /// </summary>
		 public List<ServiceReference.NetworkInterface> getNetworkInterfaces() {
			 return networkInterfaces.Values.Select(o => o.networkInterface).ToList();
		 }
			
}

	/// <summary>
	/// Pairs an ONVIF network interface with its zero-configuration record; initNetwork gives both
	/// the same token.
	/// </summary>
	public class csNetworkInterface
	{
		public ServiceReference.NetworkInterface networkInterface;
		public NetworkZeroConfiguration networkZeroConfiguration;
	}


	/// <summary>
	/// Holds no state; the camera creates one, but nothing is stored in it.
	/// </summary>
	public class VirtualOnvifEvents {
		public VirtualOnvifEvents() {
		}
	}
}
