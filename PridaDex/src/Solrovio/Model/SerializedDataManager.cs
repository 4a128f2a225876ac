/*
 * Keeps one BVSConfig per instance and moves it both ways between the view models and scene files.
 * Saving goes through the Save* and populate* methods, which fill m_config; SaveAndChecksumScene
 * then stamps a fresh IV and a checksum over BVSModel's XML and writes the file with SaveLoad.
 * Loading runs the other way: ReadScene replaces m_config only when the checksum matches, and
 * LoadScene pushes whatever m_config holds into the cameras and layout tabs. Passwords are stored
 * encrypted, each with its own random 16-byte IV kept beside it as a string. Default credentials
 * go to the application settings instead of the scene.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using NLog;
using PridaDex.View.CameraSetupTab;
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;
using Solrovio.Data;
using Solrovio.Helper;

namespace Solrovio.Model
{
    /// <summary>
    /// Holds the scene (BVSConfig: the stitcher model, its cameras and checksum), fills it from the
    /// view models and writes it with SaveLoad; reads a scene file back into the view models.
    /// </summary>
    public class SerializedDataManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Controller name for the image cameras, kept apart from the live cameras' controller
        /// named by m_controllerType.
        /// </summary>
        private const string IMAGE_CONTROLLER = "CONTROLLER_IMAGE";
        private const string IMAGE_EXTENSION = ".jpg";

        /// <summary>
        /// Replaced whole by Reset and by a successful ReadScene; BVSModel reads through this
        /// field, so it follows each replacement.
        /// </summary>
        private BVSConfig m_config = new BVSConfig();
        /// <summary>
        /// Controller whose cameras SaveCamData writes and LoadScene reads.
        /// </summary>
        private string m_controllerType;
        private bool b_isPreviewScene = false;

        public LensFrameModel BVSModel
        {
            get { return m_config.bvsModel; }
            set { m_config.bvsModel = value; }
        }

        /// <summary>
        /// Path of the scene.xml last saved or loaded.
        /// </summary>
        public string LastSaveScene { get; set; }

        public SerializedDataManager(string controller)
        {
            m_controllerType = controller;
            // Only SaveAndChecksumScene sets this in this class, and never for the preview
            // manager.
            LastSaveScene = "";
        }

        /// <summary>
        /// Marks this manager as the preview's: its saves go to the preview folder and never become the
        /// last saved scene.
        /// </summary>
        public void ActivePreviewScene()
        {
            b_isPreviewScene = true;
        }

        public void Reset(bool isSpherical)
        {
            // Drops all cameras, projectors and system settings before the scene type is set on
            // the fresh model.
            m_config = new BVSConfig();
            BVSModel.sceneType = isSpherical ? SceneType.SPHERICAL : SceneType.PLANAR;
        }

        #region Scene file

        /// <summary>
        /// Reads a scene file; false when it cannot be read or its checksum does not match.
        /// </summary>
        public bool ReadScene(string fileName)
        {
            try
            {
                BVSConfig config;
                SaveLoad.loadConfiguration(fileName, out config);
                // Recomputes the checksum over the loaded model's XML with the IV stored in the
                // file, then compares it with the stored value.
                string checksum = Encryptor.GetChecksum(SaveLoad.ObjectToXmlString(config.bvsModel), Encryptor.GetBytes(config.checksum.IV));
                // An empty computed checksum is rejected as well as a mismatch.
                if (checksum == "" || checksum != config.checksum.value)
                {
                    logger.Error("Scene {0} does not match its checksum", fileName);
                    return false;
                }
                // Assigned only after the check passes, so a rejected file leaves the previous
                // scene in place.
                m_config = config;
                return true;
            }
            catch (Exception e)
            {
                logger.Error(e, "Could not read scene {0}", fileName);
                return false;
            }
        }

        public void SaveAndChecksumScene(string fileName, bool isSpherical)
        {
            // Must come before the checksum, because sceneType is part of BVSModel and so part of
            // the hashed XML.
            BVSModel.sceneType = isSpherical ? SceneType.SPHERICAL : SceneType.PLANAR;
            // versionInfo sits on m_config outside BVSModel, so it is not covered by the checksum.
            m_config.versionInfo = new VersionInfo();

            // The checksum covers only BVSModel's XML; the cameras under vmsDataBase and
            // versionInfo are outside it.
            byte[] iv = NewIV();
            m_config.checksum.IV = Encryptor.GetString(iv);
            // Must follow every change to BVSModel, or the stored checksum will not match on
            // ReadScene.
            m_config.checksum.value = Encryptor.GetChecksum(SaveLoad.ObjectToXmlString(BVSModel), iv);

            SaveLoad.saveConfiguration(m_config, fileName);
            if (!b_isPreviewScene)
            {
                LastSaveScene = fileName;
            }
        }

        /// <summary>
        /// Hands the scene read by ReadScene to the cameras tab and the current layout tab.
        /// </summary>
        public bool LoadScene()
        {
            try
            {
                ViewModelLocator locator = new ViewModelLocator();
                CONTROLLER controller = m_config.vmsDataBase.GetController(m_controllerType).controllertype;

                // Only cameras whose media is DUAL become stitch list entries; others are skipped.
                foreach (Camera camera in controller.cameras)
                {
                    DUAL dual = camera.media.mediatype as DUAL;
                    if (dual == null)
                    {
                        continue;
                    }

                    IxdalinCamera ixdalinCamera = new IxdalinCamera();
                    ixdalinCamera.Name = camera.name;
                    // IP, user and password all come from the primary grabber; SaveCamData writes
                    // the same user and password to both grabbers.
                    ixdalinCamera.IPAddress = CameraUtils.getIPFromARTSP(dual.PrimaryGrabber.rtsp);
                    ixdalinCamera.ONVIFDeviceURL = camera.onvifDeviceUrl;
                    ixdalinCamera.HighResolutionRTSP = dual.PrimaryGrabber.rtsp;
                    ixdalinCamera.HighRTSPPort = dual.PrimaryGrabber.port;
                    ixdalinCamera.LowResolutionRTSP = dual.SecondaryGrabber.rtsp;
                    ixdalinCamera.LowRTSPPort = dual.SecondaryGrabber.port;
                    ixdalinCamera.setUsername(dual.PrimaryGrabber.user);
                    // Each grabber's password is decrypted with that grabber's own IV.
                    ixdalinCamera.setPassword(Decrypt(dual.PrimaryGrabber.pass, dual.PrimaryGrabber.IV));
                    ixdalinCamera.UUID = camera.uuid;

                    // Adds to the list without clearing it, so loading into a non-empty list keeps
                    // its entries.
                    locator.CamerasTab.CamerasToStitch.Add(new IxdalinCameraDataGridItem(ixdalinCamera));
                }

                // Runs after the cameras; an exception part way keeps the cameras already added
                // and returns false.
                locator.CurrentLayoutTab.LoadProjectors(BVSModel.projectorManager);
                return true;
            }
            catch (Exception e)
            {
                logger.Error(e, "Could not load the scene");
                return false;
            }
        }

        #endregion

        #region Credentials and system

        public void LoadDefaultCredentials()
        {
            var settings = PridaDex.Properties.Settings.Default;
            ViewModelCamerasTab camerasTab = new ViewModelLocator().CamerasTab;

            // When the flag is off, the tab keeps whatever values it already had.
            if (settings.AreDefaultCredentialsSet)
            {
                camerasTab.DefaultUsername = settings.DefaultUsername;
                // Decrypt returns "" for an empty stored password.
                camerasTab.DefaultPassword = Decrypt(settings.DefaultPassword, settings.DefaultCredentialsIV);
                camerasTab.AreDefaultCredentialsSet = true;
                // The default credentials dialog edits the Tmp copies.
                camerasTab.TmpDefaultUsername = camerasTab.DefaultUsername;
                camerasTab.TmpDefaultPassword = camerasTab.DefaultPassword;
                camerasTab.TmpAreDefaultCredentialsSet = true;
            }
        }

        public void SaveDefaultCredentials()
        {
            var settings = PridaDex.Properties.Settings.Default;
            ViewModelCamerasTab camerasTab = new ViewModelLocator().CamerasTab;
            byte[] iv = NewIV();

            // Writes all fields even when the flag is false; each save uses a new IV, stored
            // beside the ciphertext.
            settings.AreDefaultCredentialsSet = camerasTab.AreDefaultCredentialsSet;
            settings.DefaultUsername = camerasTab.DefaultUsername;
            settings.DefaultPassword = Encryptor.Encrypt(camerasTab.DefaultPassword, iv);
            settings.DefaultCredentialsIV = Encryptor.GetString(iv);
            settings.Save();
        }

        /// <summary>
        /// The ONVIF server's user and password (encrypted) from the system tab.
        /// </summary>
        public void SaveServerCrendetials()
        {
            ViewModelSystemTab systemTab = new ViewModelLocator().ViewModelSystemTab;
            byte[] iv = NewIV();

            // Stored in BVSModel, so these fields are persisted and covered by the checksum only
            // at the next SaveAndChecksumScene.
            BVSModel.onvifManager.username = systemTab.ServerUsername;
            BVSModel.onvifManager.password = Encryptor.Encrypt(systemTab.ServerPassword, iv);
            BVSModel.onvifManager.iv = Encryptor.GetString(iv);
        }

        /// <summary>
        /// The bitrate is given in kbit/s and stored in bit/s.
        /// </summary>
        public void SaveSystemData(int networkInterface, string onvifName, string onvifIP, string onvifPort, int width, int height,
            int gopSize, int rtspPort, int bitrate, PTZDeviceFactory ptzDevice)
        {
            Onvif onvif = BVSModel.onvifManager;
            onvif.userSelectedNetworkInterface = networkInterface;
            onvif.cameraName = onvifName;
            onvif.streamingIp = onvifIP;
            // Convert.ToInt32 throws FormatException on an empty or non-numeric string; the three
            // fields above are already written by then.
            onvif.onvifPort = Convert.ToInt32(onvifPort);

            ENCODERTYPE encoder = BVSModel.streamer.streamer.encoder.encoder;
            encoder.encoderWidth = width;
            encoder.encoderHeight = height;
            encoder.gopSize = gopSize;
            // For example, 4000 kbit/s gives 4 000 000 bit/s; inputs above 2 147 483 wrap around
            // in the default unchecked context.
            encoder.targetBitrate = bitrate * 1000;
            BVSModel.streamer.streamer.rtspPort = rtspPort;

            BVSModel.ptzDeviceManager.ptzDeviceFactory = ptzDevice;
        }

        #endregion

        #region Cameras

        /// <summary>
        /// Writes the cameras to stitch, each with its high (primary) and low (secondary) stream, under this
        /// manager's controller.
        /// </summary>
        public void SaveCamData(List<IxdalinCamera> cameras)
        {
            CONTROLLER controller = m_config.vmsDataBase.GetController(m_controllerType).controllertype;
            // Clearing first makes the given list replace the previous cameras; an empty list
            // leaves the controller with none.
            controller.cameras.Clear();

            foreach (IxdalinCamera ixdalinCamera in cameras)
            {
                DUAL dual = new DUAL();
                // Each grabber gets its own IV and its own encrypted copy of the same password.
                FillGrabber(dual.PrimaryGrabber, ixdalinCamera.HighResolutionRTSP, ixdalinCamera.HighRTSPPort, ixdalinCamera);
                FillGrabber(dual.SecondaryGrabber, ixdalinCamera.LowResolutionRTSP, ixdalinCamera.LowRTSPPort, ixdalinCamera);

                Camera camera = new Camera();
                camera.uuid = ixdalinCamera.UUID;
                camera.name = ixdalinCamera.Name;
                camera.onvifDeviceUrl = ixdalinCamera.ONVIFDeviceURL;
                // The type string names the mediatype class; LoadScene picks cameras by casting
                // mediatype to DUAL.
                camera.media.type = "DUAL";
                camera.media.mediatype = dual;
                controller.cameras.Add(camera);
            }
        }

        /// <summary>
        /// Writes one image camera per camera, reading imageFolder + UUID + ".jpg" (see saveVMSImages).
        /// </summary>
        public void SaveImageVMSData(string imageFolder, List<IxdalinCamera> cameras)
        {
            // Always the image controller, whatever m_controllerType is.
            CONTROLLER controller = m_config.vmsDataBase.GetController(IMAGE_CONTROLLER).controllertype;
            controller.cameras.Clear();

            foreach (IxdalinCamera ixdalinCamera in cameras)
            {
                // The path is plain concatenation: "C:/scene/Images/" and UUID "abc" give
                // "C:/scene/Images/abc.jpg", so imageFolder needs a trailing separator.
                IMAGE image = ImageMedia(imageFolder, ixdalinCamera.UUID);

                Camera camera = new Camera();
                // The UUID is computed from the image media rather than taken from the camera;
                // MediaId uses the same computation, so projectors can refer to these cameras.
                camera.uuid = image.computeUUID();
                camera.name = ixdalinCamera.Name;
                camera.media.type = "IMAGE";
                camera.media.mediatype = image;
                controller.cameras.Add(camera);
            }
        }

        /// <summary>
        /// Saves each camera's last image into storePath/Images/.
        /// </summary>
        public void saveVMSImages(string storePath, List<IxdalinCamera> cameras)
        {
            foreach (IxdalinCamera ixdalinCamera in cameras)
            {
                System.Drawing.Bitmap image = ixdalinCamera.Image;
                // Cameras without an image are skipped, and they get no file.
                if (image != null)
                {
                    // storePath needs a trailing separator, and Bitmap.Save throws when the Images
                    // folder does not exist.
                    image.Save(storePath + "Images/" + ixdalinCamera.UUID + IMAGE_EXTENSION, ImageFormat.Jpeg);
                }
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// One projector per visible projector of the planar viewport, with its pose and the tags that lie on
        /// it; with an image folder the projectors show the image cameras.
        /// </summary>
        public void populatePlanarSceneToStichData(string imageFolder, Dictionary<string, ItemInfo> viewportInfo, BoundingBox bb,
            List<ViewportTagItem> tags, List<IxdalinCamera> cameras)
        {
            Scene scene = ((ViewModelCameraSetupTab)new ViewModelLocator().CurrentLayoutTab).Viewport.Scene;
            // Hidden projectors are left out both as targets and when tags look for the projector
            // they lie on.
            List<ProjectorNode> visibleNodes = scene.GetProjectors().Where(node => node.IsVisible).ToList();

            ProjectorManager projectorManager = new ProjectorManager();
            projectorManager.ProjectorsBoundingBox = bb;

            foreach (var item in viewportInfo)
            {
                ProjectorNode node = visibleNodes.FirstOrDefault(n => n.name == item.Key);
                // viewportInfo keys and projector names are compared with camera UUIDs, so an
                // entry is written only when a visible node and a camera both match its key.
                if (node == null || !cameras.Any(camera => camera.UUID == item.Key))
                {
                    continue;
                }

                Projector projector = new Projector();
                projector.Position = item.Value.position;
                projector.LookAtDir = item.Value.lookAtDir;
                projector.UpDir = item.Value.upDir;
                projector.aspect = (float)node.aspect;
                // With an empty imageFolder this is the live camera UUID; otherwise it is the
                // image camera's computed UUID.
                projector.projection.cameraMediaId = MediaId(imageFolder, item.Key);
                ((KPARAMS)projector.projection.distortionManagerFactory.distortionmanager).k1 = (float)item.Value.distortion_k1;

                foreach (ViewportTagItem tag in tags)
                {
                    Point point = tag.CalculateCollisionPoint();
                    // A tag belongs to the first visible projector it lies on, as CheckRelatedTagsToItems finds it.
                    if (visibleNodes.FirstOrDefault(n => Utils.Collides(point, n.Corners2D)) == node)
                    {
                        // The tag is lifted onto the node's plane height and projected into that
                        // node's screen coordinates, which become the tag's x and y.
                        var screen = node.worldToScreen(new System.Windows.Media.Media3D.Point3D(point.X, point.Y, node.planeOrigin.Z));
                        projector.projection.Tags.Add(new CameraTag { text = tag.Text, x = (float)screen.X, y = (float)screen.Y });
                    }
                }

                projectorManager.projectors.Add(projector);
            }

            // Replaces the whole projector manager; only the planar path sets a bounding box.
            BVSModel.projectorManager = projectorManager;
        }

        /// <summary>
        /// One projector per linked camera; the stitcher places them on the sphere.
        /// </summary>
        public void populateSphericalSceneToStichData(string imageFolder, List<string> camerasUUIDList, List<IxdalinCamera> cameras)
        {
            ProjectorManager projectorManager = new ProjectorManager();

            // Projectors follow camerasUUIDList order with default pose; UUIDs with no camera are
            // skipped, and a repeated UUID gives a repeated projector.
            foreach (string uuid in camerasUUIDList)
            {
                if (cameras.Any(camera => camera.UUID == uuid))
                {
                    Projector projector = new Projector();
                    projector.projection.cameraMediaId = MediaId(imageFolder, uuid);
                    projectorManager.projectors.Add(projector);
                }
            }

            BVSModel.projectorManager = projectorManager;
        }

        #endregion

        #region Helpers

        private static string MediaId(string imageFolder, string uuid)
        {
            // An empty folder selects the live camera; any other value goes through the same image
            // media UUID that SaveImageVMSData computes.
            return imageFolder == "" ? uuid : ImageMedia(imageFolder, uuid).computeUUID();
        }

        private static IMAGE ImageMedia(string imageFolder, string uuid)
        {
            IMAGE image = new IMAGE();
            image.ImageGrabber.filename = imageFolder + uuid + IMAGE_EXTENSION;
            return image;
        }

        private static void FillGrabber(CDS_RTSP grabber, string rtsp, string port, IxdalinCamera camera)
        {
            // A new IV per grabber, so the same password gives separately stored ciphertexts.
            byte[] iv = NewIV();
            grabber.rtsp = rtsp;
            grabber.port = port;
            grabber.RTSPName = camera.Name;
            grabber.user = camera.Username;
            grabber.pass = Encryptor.Encrypt(camera.Password, iv);
            grabber.IV = Encryptor.GetString(iv);
        }

        public static string Decrypt(string cipherText, string iv)
        {
            // Null or empty ciphertext gives "" without calling Encryptor.
            return string.IsNullOrEmpty(cipherText) ? "" : Encryptor.Decrypt(cipherText, Encryptor.GetBytes(iv));
        }

        private static byte[] NewIV()
        {
            // 16 random bytes from the cryptographic RNG on every call.
            byte[] iv = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(iv);
            }
            return iv;
        }

        #endregion
    }
}
