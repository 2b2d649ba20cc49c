namespace GARTENO.Device.Messages
{
	using System.Collections.Generic;
    using IXRITOR.Messages;

    /// <summary>
    /// TX Per la transazione, risposta asincrona da lato FW
    /// </summary>
    public class FeedbackMessage : IMessageModel
    {
        public enum States
        {
            Start = 0,
            Feedback = 1,
            Stop = 2,
            Error = 3,
        }

        #region INTERFACCIA
        /// <summary>
        /// Percentuale di avanzamento dell'operazione
        /// </summary>
        public byte Percentage
        {
            get; private set;
        }

        /// <summary>
        /// Routingid inviato dal frontend per specificare il riferimento di transazione
        /// </summary>
        public int ReferenceId
        {
            get; private set;
        }

        /// <summary>
        /// Dati letti dall'operazione
        /// </summary>
        public IDictionary<ushort, ushort> ReadData
        {
            get; private set;
        }

        /// <summary>
        /// Stato d'errore dell'operazione
        /// </summary>
        public string ErrorString
        {
            get; private set;
        }

        /// <summary>
        /// Stato della situazione da analizzare(LOG CATCHER)
        /// </summary>
        public string LogString
        {
            get; private set;
        }

        /// <summary>
        /// Stato 
        /// </summary>
        public States State
        {
            get; private set;
        }

        public string SystemName
        {
            get { return Name; }
        }

        /// <summary>
        /// Nome univoco per l'identificazione del messaggio
        /// </summary>
        public static string Name = "GARTENO.Device.Messages.FeedbackMessage";

        #endregion

        #region COSTRUTTORI
        /// <summary>
        /// By default Percentage is 100, ReadData is null and both strings are empty, and the other
        /// constructors build on this one.
        /// </summary>
        public FeedbackMessage(int referenceId, States state)
        {
            this.ReferenceId = referenceId;
            this.State = state;
            this.Percentage = 100;
            this.ReadData = null;
            this.ErrorString = string.Empty;
            this.LogString = string.Empty;
        }

        public FeedbackMessage(int referenceId, States state, byte percentage)
            : this(referenceId, state)
        {
            this.Percentage = percentage;
        }

        /// <summary>
        /// Any error message always carries the Error state and a 100 percent value.
        /// </summary>
        public FeedbackMessage(int referenceId, string error)
            : this(referenceId, States.Error)
        {
            this.ErrorString = error;
        }

        public FeedbackMessage(int referenceId, States state, byte percentage, string log)
            : this(referenceId, state, percentage)
        {
            this.LogString = log;
        }

        /// <summary>
        /// A data reply is sent as a Feedback state with 100 percent.
        /// </summary>
        public FeedbackMessage(int referenceId, IDictionary<ushort, ushort> data)
            : this(referenceId, States.Feedback)
        {
            this.ReadData = data;
        }
        #endregion
    }
}
