/*
 * Wraps an action token with its reference id and feedback mode, which are fixed at construction,
 * and can re-type the same data to another token type.
 */
using System;
using System.Linq;

namespace GARTENO.Device.SD2GARTENO24.Actions
{
    internal class ActionContainer<T> where T : IActionToken
    {
        internal ActionContainer(T action, int referenceId, ActionFeedback feedback = ActionFeedback.All)
        {
            Action = action;
            ReferenceId = referenceId;
            Feedback = feedback;
        }


        internal T Action { get; private set; }
        internal int ReferenceId { get; private set; }
        internal ActionFeedback Feedback { get; private set; }

        internal ActionContainer<U> CastActionTo<U>() where U : class, IActionToken
        {
            // If the token is not a U, the as cast yields a null Action instead of throwing.
            return new ActionContainer<U>(Action as U, ReferenceId, Feedback);
        }
    }
}
