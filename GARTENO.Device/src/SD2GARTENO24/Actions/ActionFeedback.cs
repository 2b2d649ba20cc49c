/*
 * Combinable feedback flags: All is 15 (every flag), and ProblemsOnly is 12 (Error plus
 * Exception).
 */
using System;

namespace GARTENO.Device.SD2GARTENO24.Actions
{
    [Flags]
    internal enum ActionFeedback
    {
        Start = 1,
        Stop = 2,
        Error = 4,
        Exception = 8,

        None = 0,
        All = 15,
        ProblemsOnly = 12,
        Default = All,
    }
}
