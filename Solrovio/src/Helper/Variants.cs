/*
 * Supplies fixed option strings, two camera types and two VMS controller names, with each call
 * building a new list.
 */
using System.Collections.Generic;

namespace Solrovio.Helper {
    public class Variants {

        public static IEnumerable<string> getCameraTypes()
        {
            return new List<string>()
            {
                "DUAL CAMERA",
                "IMAGE"
            };
        }

        public static IEnumerable<string> getVMSControllers() {
            return new List<string>() {
                "CONTROLLER_IMAGE",
                "CONTROLLER_DUAL"
            };
        }

    }
}
