namespace GARTENO.Model.Interfaces
{
    /// <summary>
    /// Lets callers ask whether an object was edited since its last reset.
    /// </summary>
    public interface IChangesTracker
    {
        #region Public Properties

        bool HasChanges { get; }

        #endregion
    }
}
