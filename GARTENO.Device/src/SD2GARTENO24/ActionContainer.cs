/*
 * Pairs an action token with a reference id, which UpdateFirmware attaches to every feedback
 * message it publishes.
 */
using GARTENO.Device.SD2GARTENO24.Tokens;

namespace GARTENO.Device.SD2GARTENO24
{
    internal class ActionContainer<T> where T : IActionToken
    {
        internal ActionContainer(T action, int referenceId)
        {
            this.Action = action;
            this.ReferenceId = referenceId;
        }

        internal T Action { get; private set; }
        internal int ReferenceId { get; private set; }
    }
}
