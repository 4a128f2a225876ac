/*
 * Holds a camera count and an augmented-reality count as public fields.
 */
namespace BelraRo.ManagedClasses
{
    public class LicenceRequest
    {
        public int m_cameraCount;
        public int m_augmentedRealityCount;
    }
}
