using System.Collections.Generic;

namespace Solrovio.Helper {
    /// <summary>
    /// Fixed option lists for the UI. Each call returns a new list.
    /// </summary>
    public class Variants {

        public static IEnumerable<string> getCameraTypes()
        {
            var cameraTypes = new List<string>()
            {
                "DUAL CAMERA",
                "IMAGE"
            };

            return cameraTypes;
        }

        public static IEnumerable<string> getVMSControllers() {
            var VMSControllers = new List<string>() {
                "CONTROLLER_IMAGE",
                "CONTROLLER_DUAL"
            };

            return VMSControllers;
        }

    }
}
