namespace GARTENO.Model.Interfaces
{
    /// <summary>
    /// Lets callers ask whether an object was edited since its last reset.
    /// Tracks unsaved edits; ResetChangesFlag clears the flag after a save or load.
    /// </summary>
    public interface IChangesTracker
    {
        #region Public Properties

        bool HasChanges { get; }

        #endregion

        void ResetChangesFlag();
    }
}
