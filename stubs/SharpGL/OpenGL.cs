// Stand-in for SharpGL (OpenGL for .NET): the OpenGL class, OpenGLEventArgs and the WPF
// OpenGLControl, with only the members PridaDex calls. It opens no GL context and has no driver
// to read, so its context reports OpenGL 4.6 (DriverVersion). That meets PridaDex's
// compatibility check (4.5), so the start goes on to load the last scene.
using System;
using System.Windows.Controls;

namespace SharpGL
{
    public class OpenGL
    {
        public const uint GL_NO_ERROR = 0;

        public const string DriverVersion = "4.6";

        /// <summary>
        /// The GL_VERSION string of the context, "major.minor".
        /// </summary>
        public string Version
        {
            get { return DriverVersion; }
        }

        /// <summary>
        /// No GL call is made without a context, so no error flag is ever pending.
        /// </summary>
        public uint GetError()
        {
            return GL_NO_ERROR;
        }

        public string GetErrorDescription(uint error)
        {
            return error == GL_NO_ERROR ? "No Error" : "Error 0x" + error.ToString("X4");
        }
    }
}

namespace SharpGL.SceneGraph
{
    public class OpenGLEventArgs : EventArgs
    {
        public OpenGLEventArgs(OpenGL gl)
        {
            OpenGL = gl;
        }

        public OpenGL OpenGL { get; private set; }
    }

    public delegate void OpenGLEventHandler(object sender, OpenGLEventArgs args);
}

namespace SharpGL.WPF
{
    /// <summary>
    /// Holds an OpenGL instance from construction and raises OpenGLInitialized once, when its
    /// template is applied (before the window's Loaded).
    /// </summary>
    public class OpenGLControl : UserControl
    {
        private bool m_initialized;

        public OpenGLControl()
        {
            OpenGL = new OpenGL();
        }

        public event SceneGraph.OpenGLEventHandler OpenGLInitialized;

        public OpenGL OpenGL { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (m_initialized)
                return;
            m_initialized = true;
            OpenGLInitialized?.Invoke(this, new SceneGraph.OpenGLEventArgs(OpenGL));
        }
    }
}
