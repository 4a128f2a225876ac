/*
 * Name and token for storing a preset; both constructors turn a missing token into an empty
 * string, while a null name passed to the second constructor stays null.
 */
using System.Xml.Serialization;

namespace OnvifServer.ManagedClasses
{
    public class SetPresetRequest
    {
        public string presetName;        
        public string presetToken;

        public SetPresetRequest()
        {
            presetName = "";
            presetToken = "";
        }

        public SetPresetRequest(string presetName, string presetToken)
        {
            if (presetToken == null)
                presetToken = "";
            
            this.presetName = presetName;
            this.presetToken = presetToken;
        }
    }
}
