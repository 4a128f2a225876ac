using System.Windows.Media.Media3D;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Camera changed: its centre, its width and the viewport aspect (width / height).
    /// </summary>
    public delegate void OnCameraChange(Point3D cameraPosition, double cameraWidth, double aspectRatio);

    public delegate void OnProjectorChangedDelegate(ProjectorNode node);

    /// <summary>
    /// Zoom changed, as a fraction from 0 (narrowest camera) to 1 (widest).
    /// </summary>
    public delegate void OnZoomChange(double percentage);
}
