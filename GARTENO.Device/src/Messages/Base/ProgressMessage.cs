/*
 * Progress feedback message whose state is always Progress. It carries a percentage and the
 * current part's position, count and name.
 */
namespace GARTENO.Device.Messages.Base
{
    internal class ProgressMessage : FeedbackMessage, IProgressMessage
    {
        public int NumParts { get; private set; }
        public int CurrentPart { get; private set; }
        public string PartName { get; private set; }

        public int Percentage { get; private set; }

        /// <summary>
        /// The defaults describe a single unnamed part, so callers that don't split work into parts
        /// pass only the percentage.
        /// </summary>
        public ProgressMessage(int referenceId, int percentage, int currentPart = 1, int numParts = 1, string partName = "")
            : base(referenceId, FeedbackStates.Progress)
        {
            Percentage = percentage;
            NumParts = numParts;
            CurrentPart = currentPart;
            PartName = partName;
        }
    }
}
