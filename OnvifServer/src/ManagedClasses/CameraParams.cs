namespace OnvifServer.ManagedClasses
{
    public class CameraParams
    {
        public int width;
        public int height;
        public int govLength;
        public int bitrateLimit;
        public int frameRate;

        
        public CODING codingType;

        /// <summary>
        /// Parameters made without a coding type get H264.
        /// </summary>
        public CameraParams()
        {
            codingType = CODING.H264;
        }


        public enum CODING { H264, MPEG4 };
    }   
}
