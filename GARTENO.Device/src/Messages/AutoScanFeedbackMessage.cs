/*
 * Feedback message for an automatic scan; its constructors pass the base message either the found
 * connection parameters with the Feedback state, an error text, or an explicit state.
 */
namespace GARTENO.Device.Messages
{
    public class AutoScanFeedbackMessage : FeedbackMessage
    {
        public ConnectionParams ConnectionInfo { get; private set; }
        /// <summary>
        /// Can be set after construction, unlike ConnectionInfo, which only the first constructor
        /// fills and which stays null otherwise.
        /// </summary>
        public ConnectionParams TryingPort { get; set; }

        public AutoScanFeedbackMessage(int referenceId, ConnectionParams p = null) : base(referenceId, States.Feedback)
        {
            this.ConnectionInfo=p;
		}

		public AutoScanFeedbackMessage(int referenceId, string error) : base(referenceId, error)
		{}
		
		public AutoScanFeedbackMessage(int referenceId, States state) : base(referenceId, state)
		{}

		public static string Name = "GARTENO.Device.Messages.FeedbackMessage.AutoScan";
	}
}
