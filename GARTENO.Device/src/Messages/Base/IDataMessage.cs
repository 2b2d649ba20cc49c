namespace GARTENO.Device.Messages.Base
{
    /// <summary>
    /// A feedback message that carries a payload; it is published with the Data state.
    /// </summary>
    public interface IDataMessage : IFeedbackMessage
    {
    }
}
