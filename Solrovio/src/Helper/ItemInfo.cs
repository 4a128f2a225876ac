/*
 * Plain holder for one item's pose, a Point3D position with look-at and up vectors, plus a single
 * distortion_k1 value, all set by the constructor.
 */
using System.Windows.Media.Media3D;

namespace Solrovio.Helper {
    public class ItemInfo {
        public Point3D position;
        public Vector3D lookAtDir;
        public Vector3D upDir;
        public double distortion_k1;

        public ItemInfo(Point3D position, Vector3D lookAtDir, Vector3D upDir, double k1) {
            this.position = position;
            this.lookAtDir = lookAtDir;
            this.upDir = upDir;
            this.distortion_k1 = k1;
        }
    }
}
