/*
 * Runtime callbacks whose user-id override always returns an empty string.
 */
namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId()
        {
            return "";
        }
    }
}
