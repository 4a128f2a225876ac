/*
 * Plain three-float vector used for preset position and look direction.
 */
namespace OnvifServer.ManagedClasses
{
    public class Vec3f
    {
        public float x;
        public float y;
        public float z;
    }
}
