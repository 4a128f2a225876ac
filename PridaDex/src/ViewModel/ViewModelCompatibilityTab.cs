using System.Collections.Generic;
using System.Linq;
using PridaDex.View;
using Solrovio.SystemInfo;
using NLog;

namespace PridaDex.ViewModel
{
    /// <summary>
    /// Whether the graphics of this machine can run the stitcher: the OpenGL version and the
    /// NVIDIA driver version read by SystemInfo.RetrieveInfo.
    /// </summary>
    public class ViewModelCompatibilityTab : ViewModelController
    {
        public enum CompatibilityType { OPENGL, NVIDIA };

        public class CompatibilityInfo
        {
            public bool IsCompatible { get; set; }
            public string TextCompatible { get; set; }
            public string TextIncompatible { get; set; }
        }

        private const int MIN_GL_MAJOR = 4, MIN_GL_MINOR = 5;
        private const int MIN_NV_MAJOR = 391, MIN_NV_MINOR = 35;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private Dictionary<CompatibilityType, CompatibilityInfo> m_compatibilityInfos = new Dictionary<CompatibilityType, CompatibilityInfo>();

        public Dictionary<CompatibilityType, CompatibilityInfo> CompatibilityInfos
        {
            get { return m_compatibilityInfos; }
        }

        /// <summary>
        /// How many of the checks that Init ran fail; 0 when the machine can run the stitcher.
        /// </summary>
        public int UnsupportedCharacteristics
        {
            get { return m_compatibilityInfos.Values.Count(info => !info.IsCompatible); }
        }

        /// <summary>
        /// Runs the checks on the versions SystemInfo holds.
        /// </summary>
        public void Init()
        {
            m_compatibilityInfos[CompatibilityType.OPENGL] = new CompatibilityInfo
            {
                IsCompatible = SystemInfo.IsOpenGLVersionSupported(MIN_GL_MAJOR, MIN_GL_MINOR),
                TextCompatible = ResXDictionary.GetTextCurrentLanguage("OPENGL_COMPATIBLE_TEXT"),
                TextIncompatible = ResXDictionary.GetTextCurrentLanguage("OPENGL_INCOMPATIBLE_TEXT")
            };
            m_compatibilityInfos[CompatibilityType.NVIDIA] = new CompatibilityInfo
            {
                IsCompatible = SystemInfo.IsNvidiaVersionSupported(MIN_NV_MAJOR, MIN_NV_MINOR),
                TextCompatible = ResXDictionary.GetTextCurrentLanguage("NVIDIA_COMPATIBLE_TEXT"),
                TextIncompatible = ResXDictionary.GetTextCurrentLanguage("NVIDIA_INCOMPATIBLE_TEXT")
            };
            logger.Info("OpenGL supported: {0}, NVIDIA driver supported: {1}",
                m_compatibilityInfos[CompatibilityType.OPENGL].IsCompatible, m_compatibilityInfos[CompatibilityType.NVIDIA].IsCompatible);
        }
    }
}
