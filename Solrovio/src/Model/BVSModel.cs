/*
 * Defines the configuration model that XmlSerializer reads and writes: BVSConfig is the AppConfig
 * root holding the stitcher settings in LensFrameModel, while StitcherParams is a separate root
 * for the stitcher's own file. Each class has a public parameterless constructor whose defaults
 * are what a new configuration writes and what a loaded one keeps for any element the XML omits.
 * Polymorphic settings use a factory with a type string and a base-class member whose XML element
 * name, mapped by XmlElement attributes, picks the subclass on load and comes from the runtime
 * class on save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Xml;
using System.Xml.Serialization;
using Solrovio.Data;
using Solrovio.Helper;

namespace Solrovio.Model {
    //AlphaGeneration
    
    public class AlphaGeneratorFactory {
        /// <summary>
        /// Informational only: the serializer picks the subclass from the element name, never from
        /// this string, so the two are kept in step by hand.
        /// </summary>
        public string type;

        [XmlElement(ElementName = "MORPH", Type = typeof(MORPH))]
        public AlphaGenerator alphamanager;

        public AlphaGeneratorFactory() {
            type = "MORPH";
            alphamanager = new MORPH();
        }
    }
    
     /// <summary>
     /// XmlInclude registers MORPH so the serializer accepts it wherever AlphaGenerator is
     /// declared.
     /// </summary>
     [XmlInclude(typeof(MORPH))]
    public class AlphaGenerator {
     
    }

    public class MORPH : AlphaGenerator {

        public int alphaResolution;
        public int stitchingResolution;
        /// <summary>
        /// A property, unlike its sibling fields; XmlSerializer writes public fields and public
        /// read-write properties alike.
        /// </summary>
        public int iterations
        {
            get; set;
        }

        public int singleBlackBorder;
        public float maskCoeff;

        public MORPH() {
            alphaResolution = 576;
            stitchingResolution = 518400;
            iterations = 3;
            singleBlackBorder = 0;
            maskCoeff = 0.5f;
        }
    }




    //Paths for scene
    public class SceneInfo {
        /// <summary>
        /// The leading backslash is needed because ProgDataPath appends this to the
        /// CommonApplicationData folder by plain concatenation.
        /// </summary>
        public const string DataPath = "\\Ixdalin\\Video Stitcher\\";
        public const string PreviewScenePath = "\\Ixdalin\\Video Stitcher\\preview";
        public const string ScenePath = "\\Ixdalin\\Video Stitcher\\scenes\\";
        public const string SceneName = "\\scene.xml";
        public const string StitcherConfigName = "StitcherConfig.xml";

        private static string ProgDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + DataPath;
        }
        public static string GetStitcherConfigFile() {
            // Path.Combine adds no separator here because the base already ends with the one
            // DataPath supplies.
            return System.IO.Path.Combine(ProgDataPath(), StitcherConfigName);
        }

        public static string GetPreviewPath()
        {
            // Built by the same concatenation but with no trailing separator, so callers add one
            // before appending a file name.
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PreviewScenePath;
        }
    }

    public class Arc {
        public float start;
        public float end;

        /// <summary>
        /// Parameterless constructor for XmlSerializer; start and end stay 0, and Set does not
        /// compare them.
        /// </summary>
        public Arc() { }

        public Arc(float s, float e) {
            Set(s, e);
        }

        public void Set(float s, float e) {
            start = s;
            end = e;
        }
    }


    [XmlRoot("AppConfig")]
    public class BVSConfig {
        /// <summary>
        /// The element names here, not the field names, fix the XML layout: Stitcher, VMSDatabase,
        /// VersionInfo and Checksum inside AppConfig.
        /// </summary>
        [XmlElement("Stitcher")]
        public LensFrameModel bvsModel = new LensFrameModel();
        [XmlElement("VMSDatabase")]
        public Solrovio.Data.VMSDatabase vmsDataBase = new Solrovio.Data.VMSDatabase();
        [XmlElement("VersionInfo")]
        public Solrovio.Data.VersionInfo versionInfo = new Solrovio.Data.VersionInfo();
        [XmlElement("Checksum")]
        public Checksum checksum = new Checksum();
    }

    //Checksum for BVSModel
    public class Checksum {
        /// <summary>
        /// Empty strings by default, so a fresh config writes empty value and IV elements rather
        /// than omitting them as it would for null.
        /// </summary>
        public string value = "";
        public string IV = "";
    }

    //Distortion Managers
    public class DistortionManagerFactory {
        public string type;

        /// <summary>
        /// An element with any other name is skipped on load, leaving the constructor's all-zero
        /// KPARAMS in place.
        /// </summary>
        [XmlElement(ElementName = "SNOW", Type = typeof(SNOW))]
        [XmlElement(ElementName = "KPARAMS", Type = typeof(KPARAMS))]
        public DistortionManager distortionmanager;

        public DistortionManagerFactory() {
            type = "KPARAMS";
            distortionmanager = new KPARAMS();
        }

    }
    [XmlInclude(typeof(SNOW))]
    [XmlInclude(typeof(KPARAMS))]
    public class DistortionManager {

    }

    public class KPARAMS : DistortionManager {
        public float p1;
        public float p2;
        public float k1;
        public float k2;
        public float k3;

        public KPARAMS() {
            p1 = 0.0f;
            p2 = 0.0f;
            k1 = 0.0f;
            k2 = 0.0f;
            k3 = 0.0f;
        }
    }

    public class SNOW : DistortionManager {
        public float factor;

        public SNOW() {
            // Default factor 60; applies only when the XML names SNOW, since the factory starts
            // out with KPARAMS.
            factor = 60.0f;
        }
    }

    public class DummyCamera {
        /// <summary>
        /// Speeds start at 1, 3 and 2; ID, IP and the two view strings stay null until set.
        /// </summary>
        public DummyCamera() {
            this.PanSpeed = 1;
            this.TiltSpeed = 3;
            this.ZoomSpeed = 2;
        }

        public float PanSpeed { get; set; }
        public float TiltSpeed { get; set; }
        public float ZoomSpeed { get; set; }
        public string ID { get; set; }
        public string IP { get; set; }
        public string NormalView { get; set; }
        public string ZoomView { get; set; }
    }

    //Simulated VMS
    public class DummyVMS {
        /// <summary>
        /// Both filled from DummyBBDD each time a DummyVMS is constructed; no change notification
        /// is raised when a property setter swaps in another collection.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DummyCamera> m_cameras = Solrovio.Data.DummyBBDD.getCameras();
        private System.Collections.ObjectModel.ObservableCollection<DummyCamera> m_newCameras = Solrovio.Data.DummyBBDD.getNewCameras();

        /// <summary>
        /// Starts with the dummy cameras; a set replaces them.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DummyCamera> Cameras {
            get {
                return m_cameras;
            }
            set {
                m_cameras = value;
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<DummyCamera> NewCameras {
            get {
               return m_newCameras;
            }
            set {
                m_newCameras = value;
            }
        }
    }


    /// <summary>
    /// The type string must match the element name, ENC_NVENC or ENC_OPENH264.
    /// </summary>
    [Serializable]
    public class EncoderFactory
    {
        public string type;

        [XmlElement(ElementName = "ENC_NVENC", Type = typeof(ENC_NVENC))]
        [XmlElement(ElementName = "ENC_OPENH264", Type = typeof(ENC_OPENH264))]
        public ENCODERTYPE encoder;

        public EncoderFactory()
        {
            type = "ENC_NVENC";
            encoder = new ENC_NVENC();
        }
    }

    /// <summary>
    /// XmlInclude on both subclasses lets an ENCODERTYPE member hold either one; XmlRoot only names
    /// the element when an ENCODERTYPE is serialised on its own.
    /// </summary>
    [XmlInclude(typeof(ENC_NVENC))]
    [XmlRoot("ENCODERTYPE")]
    [XmlInclude(typeof(ENC_OPENH264))]
    [Serializable]
    public class ENCODERTYPE 
    {
        public int encoderWidth { get; set; }
        public int encoderHeight { get; set; }
        public int frameRate { get; set; }
        public int gopSize { get; set; }
        public int targetBitrate { get; set; }

        public ENCODERTYPE()
        {
            defaultValues();
        }

        /// <summary>
        /// gopSize is copied after frameRate is set, so the default group is 30 frames, one second
        /// at 30 fps. Calling this later resets only the five base settings and leaves subclass
        /// settings untouched.
        /// </summary>
        public void defaultValues()
        {
            frameRate = 30;
            gopSize = frameRate;
            encoderWidth = 1500;
            encoderHeight = 900;
            targetBitrate = 6000000;
        }
    }

    [Serializable]
    public class ENC_NVENC : ENCODERTYPE
    {
        public string preset { get; set; }
        public string rcMode { get; set; }

        /// <summary>
        /// base() runs defaultValues first, then the preset and rate-control strings are set.
        /// </summary>
        public ENC_NVENC() : base()
        {
            preset = "lowLatencyHQ";
            rcMode = "NV_ENC_PARAMS_RC_CBR";
        }
    }

    [Serializable]
    public class ENC_OPENH264 : ENCODERTYPE
    {
        public int adaptativeQuant { get; set; }
        public int multipleThreadIdc { get; set; }
        public string rateControl { get; set; }

        public ENC_OPENH264() : base()
        {
            adaptativeQuant = 0;
            multipleThreadIdc = 2;
            rateControl = "RC_BITRATE_MODE";
        }
    }

    public class Engine {
        public string backgroundColor { get; set; }

        public Engine() {
            // Kept as text of four comma-separated numbers; nothing in this model parses it.
            backgroundColor = "30, 30, 30, 255";
        }

    }

    [XmlRoot("Stitcher")]
    public class LensFrameModel {
        /// <summary>
        /// Element names come from the attributes; drawPrimitive and sceneType carry none, so they
        /// are written under their field names.
        /// </summary>
        [XmlElement("ProjectorManager")]
        public ProjectorManager projectorManager = new ProjectorManager();
        [XmlElement("SceneManager")]
        public SceneManager sceneManager = new SceneManager();
        [XmlElement("Engine")]
        public Engine engine = new Engine();
        public int drawPrimitive = 0; //INITIALIZED TO MESH
        [XmlElement("PTZDeviceManager")]
        public PTZDeviceManager ptzDeviceManager = new PTZDeviceManager();
        [XmlElement("VMS")]
        public VMS videoManager = new VMS();
        [XmlElement("Streamer")]
        public StreamerFactory streamer = new StreamerFactory();
        [XmlElement("OnvifManager")]
        public Onvif onvifManager = new Onvif();
        /// <summary>
        /// Holds one of the SceneType strings, SPHERICAL by default; nothing here rejects other
        /// text.
        /// </summary>
        public string sceneType = SceneType.SPHERICAL;

    }


    public static class SceneType {
        public const string PLANAR = "PLANAR";
        public const string SPHERICAL = "SPHERICAL";
    }

    public class ProjectorManager {
        /// <summary>
        /// XmlElement on a list writes each projector as a repeated Projector element directly
        /// inside ProjectorManager, with no wrapping list element; an empty list writes none.
        /// </summary>
        [XmlElement("Projector")]
        public List<Projector> projectors = new List<Projector>();
        /// <summary>
        /// No attribute, so it is written as a ProjectorsBoundingBox element.
        /// </summary>
        public BoundingBox ProjectorsBoundingBox = new BoundingBox();
    }

    /// <summary>
    /// The pose is serialised through the plain x, y, z fields; the Media3D views are not, so the
    /// serializer never needs PresentationCore.
    /// </summary>
    public class Projector {
        public Vec3 position = new Vec3();
        public Vec3 lookAtDir = new Vec3();
        public Vec3 upDir = new Vec3();
        public float aspect;
        public Projection projection = new Projection();

        [XmlIgnore]
        public Point3D Position {
            get { return new Point3D(position.x, position.y, position.z); }
            // Each setter replaces the Vec3 object instead of editing it, so a Vec3 taken earlier
            // from the field keeps the old values; each getter builds a new struct, so changes to
            // it only count once assigned back.
            set { position = new Vec3(value.X, value.Y, value.Z); }
        }
        [XmlIgnore]
        public Vector3D LookAtDir {
            get { return new Vector3D(lookAtDir.x, lookAtDir.y, lookAtDir.z); }
            set { lookAtDir = new Vec3(value.X, value.Y, value.Z); }
        }
        [XmlIgnore]
        public Vector3D UpDir {
            get { return new Vector3D(upDir.x, upDir.y, upDir.z); }
            set { upDir = new Vec3(value.X, value.Y, value.Z); }
        }
    }

    public class Vec3 {
        public double x;
        public double y;
        public double z;

        /// <summary>
        /// Needed by XmlSerializer; the coordinates default to 0.
        /// </summary>
        public Vec3() { }

        public Vec3(double x, double y, double z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Projection {
        public string cameraMediaId;
        [XmlElement("DistortionManager")]
        public DistortionManagerFactory distortionManagerFactory = new DistortionManagerFactory();
        [XmlElement("Tag")]
        public List<CameraTag> Tags = new List<CameraTag>();
    }

    public class SceneManager {
    }

    public class PTZDeviceManager {
        [XmlElement("PTZDeviceFactory")]
        public PTZDeviceFactory ptzDeviceFactory = new PTZDeviceFactory();
    }

    public class PTZDeviceFactory {
        public string type;
        [XmlElement("PTZDevice")]
        public PTZDevice ptzdevice;

        public PTZDeviceFactory() {
            // Only the PTZDevice element is mapped, with no subclasses to choose between.
            type = "PTZDevice";
            ptzdevice = new PTZDevice();
        }
    }

    /// <summary>
    /// Speeds of the virtual PTZ camera; the configurator picks them from its slow, medium and fast presets.
    /// </summary>
    public class PTZDevice {
        public float positionSpeed = 12.5f;
        public float rotationSpeed = 12.5f;
        public float zoomSpeed = 15f;
    }

    public class VMS {
    }

    public class StreamerFactory {
        /// <summary>
        /// No attribute on this field, so the XML nests twice: Stitcher/Streamer/streamer/encoder
        /// holds the type element and an ENC_NVENC or ENC_OPENH264 element.
        /// </summary>
        public Streamer streamer = new Streamer();
    }

    public class Streamer {
        public EncoderFactory encoder = new EncoderFactory();
        /// <summary>
        /// Default RTSP port 8554; the encoder defaults to NVENC through EncoderFactory.
        /// </summary>
        public int rtspPort = 8554;
    }

    /// <summary>
    /// The virtual ONVIF camera the stitcher serves; password is encrypted with Encryptor and iv (base64).
    /// </summary>
    public class Onvif {
        public string cameraName = "";
        public int userSelectedNetworkInterface;
        public string streamingIp = "";
        /// <summary>
        /// Defaults are port 8080, interface index 0 and empty strings for the rest, so a new
        /// config holds no credentials.
        /// </summary>
        public int onvifPort = 8080;
        public string username = "";
        public string password = "";
        public string iv = "";
    }

    /// <summary>
    /// The stitcher's config file (SceneInfo.GetStitcherConfigFile): the scene folder it opens and its editor
    /// (0 planar, 1 spherical).
    /// </summary>
    [XmlRoot("AppConfig")]
    public class StitcherParams {
        public string sceneFile = "";
        public int editor = 0;
        [XmlElement("VersionInfo")]
        public Solrovio.Data.VersionInfo versionInfo = new Solrovio.Data.VersionInfo();
    }


    //Mesh Generation
    public class MeshGeneratorFactory {
        public string type;

        [XmlElement(ElementName = "SPHERICAL", Type = typeof(SPHERICAL))]
        [XmlElement(ElementName = "PLANAR", Type = typeof(PLANAR))]
        [XmlElement(ElementName = "MODEL", Type = typeof(MODEL))]
        public MeshGenerator meshgenerator;

        public MeshGeneratorFactory() {
            // Defaults to PLANAR, with depth 200 and the base mesh size; the type string mirrors
            // the element name.
            type = "PLANAR";
            meshgenerator = new PLANAR();
        }
    }

    [XmlInclude(typeof(MODEL))]
    [XmlInclude(typeof(SPHERICAL))]
    [XmlInclude(typeof(PLANAR))]
    public class MeshGenerator {
        public int columns;
        public int rows;

        /// <summary>
        /// Each subclass constructor runs this first, so a default SPHERICAL, PLANAR or MODEL mesh
        /// is 32 columns by 18 rows, 576 cells.
        /// </summary>
        public MeshGenerator() {
            columns = 32;
            rows = 18;
        }
    }

    public class SPHERICAL : MeshGenerator {
        public float radius;

        public SPHERICAL() {
            radius = 100;
        }
    }

    public class PLANAR : MeshGenerator {
        public float depth;

        public PLANAR() {
            depth = 200;
        }
    }

    public class MODEL : MeshGenerator {
        public int renderPixelCount;//Loftier is the resolution, lower the error

        public MODEL() {
            // The same default value as MORPH.stitchingResolution and MetadataRenderer.resolution.
            renderPixelCount = 518400;
        }
    }


    public class MetadataRenderer {
        public int resolution;
        /// <summary>
        /// An int flag, 0 by default, rather than a bool.
        /// </summary>
        public int enabled;

        public MetadataRenderer() {
            this.resolution = 518400;
            this.enabled = 0;
        }
    }
}
