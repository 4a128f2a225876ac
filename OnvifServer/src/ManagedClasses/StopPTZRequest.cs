/*
 * Says which motions to stop, pan/tilt and zoom; they are held as private bools and exposed to XML
 * as "0"/"1" strings through public properties.
 */
using System.Xml;
using System.Xml.Serialization;

namespace OnvifServer.ManagedClasses
{
    public class StopPTZRequest
    {

        [XmlIgnore]
        private bool PanTilt;

        [XmlIgnore]
        private bool Zoom;

        public StopPTZRequest()
        {
            // Goes through the property setters, so both flags start false.
            panTilt = zoom = "0";            
        }

        public StopPTZRequest(bool panTilt, bool zoom)
        {
            this.PanTilt = panTilt;
            this.Zoom = zoom;
        }

        public string panTilt
        {
            get
            {
                if (!PanTilt)
                    return "0";
                return "1";
            }
            set
            {
                // XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws
                // FormatException on other text such as "True" or "yes".
                PanTilt = XmlConvert.ToBoolean(value);
            }
        }

        public string zoom
        {
            get
            {
                if (!Zoom)
                    return "0";
                return "1";
            }
            set
            {
                Zoom = XmlConvert.ToBoolean(value);
            }
        }
    }
}
