/*
 * Carries no data; its type alone requests disconnection, which runs inline.
 */
namespace GARTENO.Device.SD2GARTENO24.Tokens
{
    internal class DisconnectToken : IActionToken
    {
    }
}
