namespace GARTENO.Device.Messages
{
    /// <summary>
    /// Start and Stop bracket an action. Progress, Data and Error may arrive in between.
    /// </summary>
    public enum FeedbackStates
    {
        Start,
        Progress,
        Data,
        Stop,
        Error,
    }
}
