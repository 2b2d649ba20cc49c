/*
 * Public view of an error feedback message, exposing its error text.
 */
namespace GARTENO.Device.Messages.Base
{
    public interface IErrorMessage : IFeedbackMessage
    {
        string ErrorString { get; }
    }
}
