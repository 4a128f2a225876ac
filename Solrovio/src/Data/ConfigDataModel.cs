/*
 * Defines the configuration model that XmlSerializer reads and writes. A VMSDatabase holds
 * VMSController entries keyed by their type string, and each entry wraps one CONTROLLER subclass
 * whose cameras each carry a CameraMedia. The media's MEDIATYPE subclass keeps its sources as
 * ICameraGrabber entries, and each entry holds a CDS subclass. XmlInclude and XmlElement
 * attributes let the serializer pick the concrete subclass from the element name. The MEDIATYPE
 * subclasses expose typed accessors that create missing grabber slots on first use, and they
 * derive a camera identifier by SHA-1 hashing selected source fields.
 */
using Solrovio.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using System.Xml.Serialization;

namespace Solrovio.Data
{
    /// <summary>
    /// Base of the media kinds: the XmlInclude list lets a member declared as MEDIATYPE deserialize
    /// into any of the four subclasses. Subclasses store their sources in cameraGrabbers by
    /// position and hash chosen source fields in computeUUID.
    /// </summary>
    [XmlInclude(typeof(DUAL))]
    [XmlRoot("MEDIATYPE")]
    [XmlInclude(typeof(RTSP))]
    [XmlInclude(typeof(IMAGE))]
    [XmlInclude(typeof(AVIGILON))]
    public abstract class MEDIATYPE
    {
        /// <summary>
        /// XmlElement on a list writes each grabber as a repeated ICameraGrabber element directly
        /// under the media element, with no wrapping list element.
        /// </summary>
        [XmlElement("ICameraGrabber")]
        public List<ICameraGrabber> cameraGrabbers = new List<ICameraGrabber>();
        public abstract string computeUUID();

        /// <summary>
        /// Returns the SHA-1 of the UTF-8 bytes as lowercase hex: the 20-byte digest becomes
        /// BitConverter's dash-separated uppercase pairs, the dashes are removed and the letters
        /// lowered, giving 40 characters. Equal inputs give equal identifiers, and a null input
        /// throws from the encoder.
        /// </summary>
        public static string Hash(string input)
        {
            using (var sha1 = new System.Security.Cryptography.SHA1Managed())
            {
                var hash = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Only subclasses can be built, and the serializer instantiates them from their element
        /// names.
        /// </summary>
        protected MEDIATYPE() { }
    }


    [XmlRoot("AVIGILON")]
    public class AVIGILON : MEDIATYPE
    {
        /// <summary>
        /// Typed view of slot 0. Both accessors add a CDS_AVIGILON grabber when the list is empty,
        /// so a fresh instance never fails on access. If slot 0 holds another CDS subtype, the
        /// getter returns null. XmlIgnore keeps this out of the XML because the same data is
        /// already written through cameraGrabbers.
        /// </summary>
        [XmlIgnore]
        public CDS_AVIGILON AvigilonGrabber
        {
            get
            {
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_AVIGILON()));
                }
                return cameraGrabbers[0].datasourcetype as CDS_AVIGILON;
            }
            set
            {
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_AVIGILON()));
                }
                // Only the source is replaced; the grabber's type string keeps the name it got
                // when the slot was created.
                cameraGrabbers[0].datasourcetype = value;
            }
        }

        public AVIGILON() { }

        /// <summary>
        /// A fresh instance hashes the empty cameraUuid set by the CDS_AVIGILON constructor.
        /// </summary>
        public override string computeUUID()
        {
            return Hash(AvigilonGrabber.cameraUuid);
        }
    }

    /// <summary>
    /// Each source type is listed here and mapped to its element name in ICameraGrabber.
    /// </summary>
    [XmlInclude(typeof(CDS_IMAGE_FILE))]
    [XmlInclude(typeof(CDS_CUVID))]
    [XmlRoot("CDS")]
    [XmlInclude(typeof(CDS_LIBAV))]
    [XmlInclude(typeof(CDS_AVIGILON))]
    public class CDS
    {
        public CDS() { }
    }

    /// <summary>
    /// Starts with an empty cameraUuid, the custom resolution turned off and both sizes at zero;
    /// XML values replace these when present.
    /// </summary>
    [XmlRoot("CDS_AVIGILON")]
    public class CDS_AVIGILON : CDS
    {
        public string cameraUuid { get; set; }
        public bool userResolutionEnabled { get; set; }
        public int userWidth { get; set; }
        public int userHeight { get; set; }

        public CDS_AVIGILON()
        {
            cameraUuid = "";
            userResolutionEnabled = false;
            userWidth = 0;
            userHeight = 0;
        }
    }

    /// <summary>
    /// The XmlInclude list lets a CONTROLLER-typed member deserialize into any of the four
    /// subclasses.
    /// </summary>
    [XmlInclude(typeof(CONTROLLER_IMAGE))]
    [XmlInclude(typeof(CONTROLLER_DUAL))]
    [XmlRoot("CONTROLLER")]
    [XmlInclude(typeof(CONTROLLER_RTSP))]
    [XmlInclude(typeof(CONTROLLER_AVIGILON))]
    public class CONTROLLER
    {
        /// <summary>
        /// Each camera is a repeated "camera" element with no wrapper, and BindingList raises
        /// list-change events for bound views.
        /// </summary>
        [XmlElement("camera")]
        public BindingList<Camera> cameras = new BindingList<Camera>();
    }

    /// <summary>
    /// getAllCameras keys cameras by uuid, so uuid has to be set and distinct across all
    /// controllers for a camera to be found.
    /// </summary>
    public class Camera
    {
        public string uuid;
        public string name;
        public string onvifDeviceUrl;
        /// <summary>
        /// A new camera starts with an empty CameraMedia whose mediatype stays null until one is
        /// assigned.
        /// </summary>
        public CameraMedia media = new CameraMedia();
    }

    public class AvigilonSite
    {
    }

    /// <summary>
    /// A text tag placed on a projector; x and y are its position on the projector's plane.
    /// </summary>
    public class CameraTag
    {
        public string text;
        public float x;
        public float y;
    }

    /// <summary>
    /// Adds site logins as repeated "siteLogin" elements, plus three string settings whose initial
    /// values remain when the XML omits them.
    /// </summary>
    public class CONTROLLER_AVIGILON : CONTROLLER
    {
        [XmlElement("siteLogin")]
        public BindingList<AvigilonSite> siteLogins = new BindingList<AvigilonSite>();
        public string rawMediaCoding = "1";
        public string maxDataRate = "12500000";
        public string imageQuality = "MEDIUM";
    }

    /// <summary>
    /// CDS_CUVID and CDS_LIBAV derive from this and inherit all of its fields.
    /// </summary>
    [XmlInclude(typeof(CDS_LIBAV))]
    [XmlRoot("CDS_RTSP")]
    [XmlInclude(typeof(CDS_CUVID))]
    public class CDS_RTSP : CDS
    {
        public string rtsp { get; set; }
        public string RTSPName { get; set; }
        public string user { get; set; }
        public string pass { get; set; }
        public string IV { get; set; }
        public string port { get; set; }
        public Live555 live555 { get; set; }

        /// <summary>
        /// Every string starts empty except port, which starts at "554", and live555 gets a new
        /// Live555, so no property is null on a fresh instance.
        /// </summary>
        public CDS_RTSP()
        {
            rtsp = "";
            RTSPName = "";
            user = "";
            pass = "";
            IV = "";
            port = "554";
            live555 = new Live555();
        }
    }

    /// <summary>
    /// Pairs a source with a type string. The type string is a plain field; datasourcetype is
    /// written under one of four element names chosen by its runtime class and is read back into
    /// that class.
    /// </summary>
    public class ICameraGrabber
    {
        public string type;

        [XmlElement(ElementName = "CDS_LIBAV", Type = typeof(CDS_LIBAV))]
        [XmlElement(ElementName = "CDS_IMAGE_FILE", Type = typeof(CDS_IMAGE_FILE))]
        [XmlElement(ElementName = "CDS_CUVID", Type = typeof(CDS_CUVID))]
        [XmlElement(ElementName = "CDS_AVIGILON", Type = typeof(CDS_AVIGILON))]

        public CDS datasourcetype;

        /// <summary>
        /// type takes the runtime class name, e.g. new CDS_LIBAV() gives "CDS_LIBAV"; dataSource
        /// must not be null because GetType is called on it.
        /// </summary>
        public ICameraGrabber(CDS dataSource)
        {
            type = dataSource.GetType().Name;
            datasourcetype = dataSource;
        }

        /// <summary>
        /// Stores both values as given; nothing checks that _type matches the source's class.
        /// </summary>
        public ICameraGrabber(string _type, CDS _dataSource)
        {
            type = _type;
            datasourcetype = _dataSource;
        }

        /// <summary>
        /// Parameterless constructor for XmlSerializer, which fills both fields after construction.
        /// </summary>
        public ICameraGrabber()
        {
            type = "";
            datasourcetype = null;
        }

    }

    /// <summary>
    /// mediatype is written and read under the element name of its runtime class (RTSP, DUAL, IMAGE
    /// or AVIGILON); type is a separate string that starts empty.
    /// </summary>
    public class CameraMedia
    {
        public string type;

        [XmlElement(ElementName = "RTSP", Type = typeof(RTSP))]
        [XmlElement(ElementName = "DUAL", Type = typeof(DUAL))]
        [XmlElement(ElementName = "IMAGE", Type = typeof(IMAGE))]
        [XmlElement(ElementName = "AVIGILON", Type = typeof(AVIGILON))]
        public MEDIATYPE mediatype;

        public CameraMedia()
        {
            type = "";
            mediatype = null;
        }
    }

    /// <summary>
    /// Adds nothing to CDS_RTSP; DUAL keeps one in grabber slot 0.
    /// </summary>
    [XmlRoot("CDS_CUVID")]
    public class CDS_CUVID : CDS_RTSP
    {
        public CDS_CUVID() { }
    }

    /// <summary>
    /// Adds nothing to CDS_RTSP; DUAL keeps one in grabber slot 1.
    /// </summary>
    [XmlRoot("CDS_LIBAV")]
    public class CDS_LIBAV : CDS_RTSP
    {
        public CDS_LIBAV() { }
    }

    /// <summary>
    /// filename stays null until set; IMAGE.computeUUID maps null to the empty string before
    /// hashing.
    /// </summary>
    [XmlRoot("CDS_IMAGE_FILE")]
    public class CDS_IMAGE_FILE : CDS
    {
        public string filename;
    }

    /// <summary>
    /// This class and the next two add nothing to CONTROLLER: their element names record the
    /// controller kind, and VMSController(string) creates them from matching type strings.
    /// </summary>
    [XmlRoot("CONTROLLER_DUAL")]
    public class CONTROLLER_DUAL : CONTROLLER
    {
        public CONTROLLER_DUAL() { }
    }

    [XmlRoot("CONTROLLER_IMAGE")]
    public class CONTROLLER_IMAGE : CONTROLLER
    {
        public CONTROLLER_IMAGE() { }
    }

    [XmlRoot("CONTROLLER_RTSP")]
    public class CONTROLLER_RTSP : CONTROLLER
    {
        public CONTROLLER_RTSP() { }
    }

    [XmlRoot("DUAL")]
    public class DUAL : MEDIATYPE
    {
        /// <summary>
        /// Typed view of slot 0. A CDS_CUVID grabber is created when the list is empty, and the
        /// getter returns null if slot 0 holds a different type.
        /// </summary>
        [XmlIgnore]
        public CDS_CUVID PrimaryGrabber
        {
            get
            {
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_CUVID()));
                }
                return cameraGrabbers[0].datasourcetype as CDS_CUVID;
            }
            set
            {
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_CUVID()));
                }
                cameraGrabbers[0].datasourcetype = value;
            }
        }
        /// <summary>
        /// Pads missing slots up to index 1, so reading or writing this on an empty list leaves two
        /// grabbers: a CDS_CUVID at 0 and a CDS_LIBAV at 1. The getter returns null if slot 1 holds
        /// something other than CDS_LIBAV.
        /// </summary>
        [XmlIgnore]
        public CDS_LIBAV SecondaryGrabber
        {
            get
            {
                // An empty list gets the primary's slot 0 first, so this source lands in slot 1.
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_CUVID()));
                }
                if (cameraGrabbers.Count < 2)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_LIBAV()));
                }
                return cameraGrabbers[1].datasourcetype as CDS_LIBAV;
            }
            set
            {
                // The same padding as the getter runs first, so index 1 exists before the
                // assignment.
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_CUVID()));
                }
                if (cameraGrabbers.Count < 2)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_LIBAV()));
                }
                cameraGrabbers[1].datasourcetype = value;
            }
        }

        /// <summary>
        /// Starts at 0.5 from the constructor; a value in the XML overwrites it.
        /// </summary>
        public float lowResThreshold { get; set; }

        public DUAL()
        {
            lowResThreshold = 0.5f;
        }

        /// <summary>
        /// Hashes the two cleaned URLs joined end to end, so credentials and ports in either URL
        /// leave the identifier unchanged. Reading both accessors creates any missing grabber, and
        /// a null rtsp throws inside getCleanRTSP.
        /// </summary>
        public override string computeUUID()
        {
            return Hash(Solrovio.Helper.CameraUtils.getCleanRTSP(PrimaryGrabber.rtsp)
                        + Solrovio.Helper.CameraUtils.getCleanRTSP(SecondaryGrabber.rtsp));
        }
    }

    /// <summary>
    /// Each call builds a new collection of fixed sample DummyCamera entries, so edits to a
    /// returned collection don't carry over. getNewCameras returns the same three entries as
    /// getCameras, followed by two more.
    /// </summary>
    class DummyBBDD
    {
        public static ObservableCollection<DummyCamera> getCameras()
        {
            return new ObservableCollection<DummyCamera>
            {
                new DummyCamera
                {
                    ID="Camera 1",
                    IP="192.168.2.11",
                    NormalView="Stream 1",
                    ZoomView="Stream 2"
                },
                new DummyCamera
                {
                    ID="Camera 2",
                    IP="192.168.2.21",
                    NormalView="Stream 1",
                    ZoomView="Stream 2"
                },
                new DummyCamera
                {
                    ID="Camera 3",
                    IP="192.168.2.23",
                    NormalView="Stream 1",
                    ZoomView="Stream 2"
                }
            };
        }
        public static ObservableCollection<DummyCamera> getNewCameras()
        {
            return new ObservableCollection<DummyCamera>
            {
                new DummyCamera
                {
                    ID="Camera 1",
                    IP="192.168.2.11",
                    NormalView="Stream 1",
                    ZoomView="Stream 2"
                },
                new DummyCamera
                {
                    ID="Camera 2",
                    IP="192.168.2.21",
                    NormalView="Stream 1",
                    ZoomView="Stream 2"
                },
                new DummyCamera
                {
                    ID="Camera 3",
                    IP="192.168.2.23",
                    NormalView="Stream 1",
                    ZoomView="Stream 2"
                },
                                new DummyCamera
                {
                    ID="Camera 4",
                    IP="192.168.2.111",
                    NormalView="Stream 1",
                    ZoomView="Stream 2"
                },
                                                new DummyCamera
                {
                    ID="Camera 5",
                    IP="192.168.2.33",
                    NormalView="Stream 1",
                    ZoomView="Stream 2"
                }
            };
        }
    }

    [XmlRoot("IMAGE")]
    public class IMAGE : MEDIATYPE
    {
        /// <summary>
        /// Typed view of slot 0: a CDS_IMAGE_FILE grabber is created when the list is empty, and
        /// the getter returns null if slot 0 holds another type.
        /// </summary>
        [XmlIgnore]
        public CDS_IMAGE_FILE ImageGrabber
        {
            get
            {
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_IMAGE_FILE()));
                }
                return cameraGrabbers[0].datasourcetype as CDS_IMAGE_FILE;
            }
            set
            {
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_IMAGE_FILE()));
                }
                cameraGrabbers[0].datasourcetype = value;
            }
        }

        public IMAGE() { }

        public override string computeUUID()
        {
            // An unset filename hashes the empty string.
            return Hash(ImageGrabber.filename ?? "");
        }
    }

    /// <summary>
    /// controllerList is the serialized form. m_controllers is a private index by controller type
    /// that XmlSerializer does not write, and it is rebuilt from the list. Each type string maps to
    /// at most one indexed controller.
    /// </summary>
    public class VMSDatabase
    {
        [XmlElement("VMSController")]
        public List<VMSController> controllerList = new List<VMSController>();

        private Dictionary<string, VMSController> m_controllers = new Dictionary<string, VMSController>();

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The list is still empty at this point, so this adds nothing. Once XmlSerializer fills
        /// controllerList, the index catches up only through GetController or an explicit
        /// SynchronizeContainers call.
        /// </summary>
        public VMSDatabase()
        {
            SynchronizeContainers();
        }

        /// <summary>
        /// Indexes each listed controller whose type is not yet present. With duplicate types, the
        /// first in list order wins. Index entries are never removed, even if their controller
        /// leaves the list.
        /// </summary>
        public void SynchronizeContainers()
        {
            foreach (VMSController controller in controllerList)
            {
                if (!m_controllers.ContainsKey(controller.type))
                {
                    m_controllers.Add(controller.type, controller);
                }
            }
        }

        /// <summary>
        /// Reads only the index, which can lag behind controllerList until the next sync.
        /// </summary>
        public int ControllerCount()
        {
            return m_controllers.Count;
        }

        /// <summary>
        /// Reads only the index without syncing, so a controller just deserialized is missed until
        /// a sync runs.
        /// </summary>
        public bool ContainsController(string controllerType)
        {
            return m_controllers.ContainsKey(controllerType);
        }

        /// <summary>
        /// Syncs when the list and index counts differ, then creates and appends any missing
        /// controller so both stay in step. An unknown type string yields a controller whose
        /// controllertype is null. With duplicate types in the list the counts never match, so
        /// every call syncs again.
        /// </summary>
        public VMSController GetController(string controllerType)
        {
            if (controllerList.Count != m_controllers.Count)
            {
                SynchronizeContainers();
            }
            if (!m_controllers.ContainsKey(controllerType))
            {
                m_controllers.Add(controllerType, new VMSController(controllerType));
                controllerList.Add(m_controllers[controllerType]);
            }
            return m_controllers[controllerType];
        }

        /// <summary>
        /// Builds the full camera map on each call, so cost grows with the total camera count. A
        /// null uuid throws ArgumentNullException from TryGetValue.
        /// </summary>
        public Camera getCamera(string uuid)
        {
            Camera res = null;

            Dictionary<string, Camera> cameras = getAllCameras();

            if (!cameras.TryGetValue(uuid, out res))
            {
                return null;
            }

            return res;
        }

        /// <summary>
        /// Walks only indexed controllers and skips any without a body. A duplicate uuid makes Add
        /// throw; the exception is logged at Info and the camera skipped, so the first one seen is
        /// kept. A null uuid is handled the same way.
        /// </summary>
        public Dictionary<string, Camera> getAllCameras()
        {
            Dictionary<string, Camera> res = new Dictionary<string, Camera>();

            foreach (var controller in m_controllers)
            {
                if (controller.Value.controllertype == null)
                {
                    continue;
                }
                foreach (Camera cam in controller.Value.controllertype.cameras)
                {
                    try
                    {
                        res.Add(cam.uuid, cam);
                    }
                    catch (Exception ex)
                    {
                        logger.Info(ex, "Caught exception ");
                    }
                }

            }

            return res;
        }
    }

    /// <summary>
    /// Both fields keep the constructor's values unless the XML supplies them.
    /// </summary>
    [XmlRoot("live555")]
    public class Live555
    {
        public uint bufferSize;
        public uint application;

        public Live555()
        {
            bufferSize = 0x2710000;
            application = 0;
        }
    }

    [XmlRoot("RTSP")]
    public class RTSP : MEDIATYPE
    {
        /// <summary>
        /// Typed view of slot 0, created as a CDS_RTSP when the list is empty. Because the cast is
        /// "as CDS_RTSP", a CDS_CUVID or CDS_LIBAV in slot 0 is also returned.
        /// </summary>
        [XmlIgnore]
        public CDS_RTSP RtspGrabber
        {
            get
            {
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_RTSP()));
                }
                return cameraGrabbers[0].datasourcetype as CDS_RTSP;
            }
            set
            {
                if (cameraGrabbers.Count == 0)
                {
                    cameraGrabbers.Add(new ICameraGrabber(new CDS_RTSP()));
                }
                cameraGrabbers[0].datasourcetype = value;
            }
        }

        public RTSP() { }

        public override string computeUUID()
        {
            return Hash(Solrovio.Helper.CameraUtils.getCleanRTSP(RtspGrabber.rtsp));
        }
    }

    [XmlRoot("VersionInfo")]
    public class VersionInfo
    {
        /// <summary>
        /// Computed once, at type initialization, from the executing assembly file's
        /// ProductVersion. A new VersionInfo copies it into version, so it records the running
        /// build; deserialization overwrites version with the stored value.
        /// </summary>
        [XmlIgnore]
        static public string STITCHER_VERSION = 
            FileVersionInfo
                .GetVersionInfo(Assembly.GetExecutingAssembly().Location)
                .ProductVersion;
        public string version = STITCHER_VERSION;
    }

    /// <summary>
    /// type names the controller kind and is the key in VMSDatabase's index; controllertype is
    /// written under the element name of its runtime class.
    /// </summary>
    public class VMSController
    {
        public string type;
        [XmlElement(ElementName = "CONTROLLER_IMAGE", Type = typeof(CONTROLLER_IMAGE))]
        [XmlElement(ElementName = "CONTROLLER_RTSP", Type = typeof(CONTROLLER_RTSP))]
        [XmlElement(ElementName = "CONTROLLER_DUAL", Type = typeof(CONTROLLER_DUAL))]
        [XmlElement(ElementName = "CONTROLLER_AVIGILON", Type = typeof(CONTROLLER_AVIGILON))]
        public CONTROLLER controllertype;

        /// <summary>
        /// Parameterless constructor for XmlSerializer: type is empty and the body null until the
        /// XML fills them.
        /// </summary>
        public VMSController()
        {
            type = "";
            controllertype = null;
        }

        public VMSController(string type)
        {
            this.type = type;
            // Only these four type strings create a controller body; any other leaves
            // controllertype null.
            if (type == "CONTROLLER_DUAL")
            {
                controllertype = new CONTROLLER_DUAL();
                return;
            }
            if (type == "CONTROLLER_IMAGE")
            {
                controllertype = new CONTROLLER_IMAGE();
                return;
            }
            if (type == "CONTROLLER_RTSP")
            {
                controllertype = new CONTROLLER_RTSP();
                return;
            }
            if (type == "CONTROLLER_AVIGILON")
            {
                controllertype = new CONTROLLER_AVIGILON();
                return;
            }
        }
    }

}
