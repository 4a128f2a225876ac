/*
 * Named preset with position, look direction and zoom; the constructor creates both vectors so
 * neither starts null.
 */
namespace OnvifServer.ManagedClasses
{
    public class PTZPreset
    {
        public string name;
        public string token;
        public Vec3f position;
        public Vec3f lookAtDir;
        public float zoom;

        public PTZPreset()
        {
            position = new Vec3f();
            lookAtDir = new Vec3f();
        }
    }
}
