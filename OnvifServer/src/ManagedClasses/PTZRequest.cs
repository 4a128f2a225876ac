/*
 * Pan, tilt and zoom values for a move request; the parameterless constructor sets all three to
 * zero, the fields' default anyway.
 */
namespace OnvifServer.ManagedClasses
{
    public class PTZRequest
    {
        public float pan;
        public float tilt;
        public float zoom;

        public PTZRequest()
        {
            pan = tilt = zoom = 0;
        }

        public PTZRequest(float pan, float tilt, float zoom)
        {
            this.pan = pan;
            this.tilt = tilt;
            this.zoom = zoom;
        }
    }
}
