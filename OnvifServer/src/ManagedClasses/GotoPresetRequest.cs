/*
 * Carries the token of a preset to move to; the parameterless constructor leaves an empty token
 * rather than null.
 */
using System.Xml.Serialization;

namespace OnvifServer.ManagedClasses
{
    public class GotoPresetRequest
    {
        public string presetToken;

        public GotoPresetRequest()
        {
            presetToken = "";
        }

        public GotoPresetRequest(string presetToken)
        {
            this.presetToken = presetToken;    
        }
    }
}
