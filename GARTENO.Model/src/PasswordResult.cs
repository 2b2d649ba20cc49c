/*
 * Outcome of a password check: ContinueAction, which is 0 and the default, or AbortAction.
 */
namespace GARTENO.Model {
    internal enum PasswordResult {
        ContinueAction,
        AbortAction
    }
}
