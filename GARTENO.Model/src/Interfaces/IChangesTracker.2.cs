namespace GARTENO.Model.Interfaces {
    /// <summary>
    /// Tracks unsaved edits; ResetChangesFlag clears the flag after a save or load.
    /// </summary>
    public interface IChangesTracker {
        bool HasChanges { get; }

        void ResetChangesFlag();
    }
}
