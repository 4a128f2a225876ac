/*
 * Carries the token of a preset to remove; the parameterless constructor gives an empty token, not
 * null.
 */
namespace OnvifServer.ManagedClasses
{
    public class RemovePresetRequest
    {
        public string presetToken;
        public RemovePresetRequest()
        {
            presetToken = "";
        }

        public RemovePresetRequest(string presetToken)
        {
            this.presetToken = presetToken;
        }
    }
}
