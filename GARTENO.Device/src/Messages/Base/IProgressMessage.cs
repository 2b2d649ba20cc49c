/*
 * Public progress view: the overall percentage, which part is running out of how many, and that
 * part's name.
 */
namespace GARTENO.Device.Messages.Base
{
    public interface IProgressMessage : IFeedbackMessage
    {
        int NumParts { get; }
        int CurrentPart { get; }
        string PartName { get; }
        int Percentage { get; }
    }
}
