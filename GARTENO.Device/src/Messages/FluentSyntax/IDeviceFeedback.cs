/*
 * Entry stage of the fluent chain; Send leads to the message-publishing methods.
 */
namespace GARTENO.Device.Messages.FluentSyntax
{
    internal interface IDeviceFeedback
    {
        IDeviceSend Send { get; }
    }
}
