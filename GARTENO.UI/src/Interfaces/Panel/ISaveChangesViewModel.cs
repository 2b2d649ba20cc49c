/*
 * Lets a panel apply or revert pending edits and report whether either is possible.
 */
namespace GARTENO.UI.Interfaces.Panel
{
    interface ISaveChangesViewModel
    {
        void ApplyChanges();

        void RevertChanges();

        bool CanApplyChanges { get; }

        bool CanRevertChanges { get; }
    }
}
