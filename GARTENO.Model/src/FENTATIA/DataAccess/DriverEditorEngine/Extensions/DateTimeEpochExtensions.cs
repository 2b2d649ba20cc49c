/*
 * Converts a DateTime to tenths of a second since the Unix epoch: it converts to UTC, then divides
 * the Unix milliseconds by 100.
 */
using System;

namespace FENTATIA.DataAccess.DriverEditorEngine.Extensions
{
    public static class DateTimeEpochExtensions
    {
        public static long GetEpochDecis(this DateTime dateTime)
        {
            var utcDateTime = dateTime.ToUniversalTime();
            var dateTimeOffset = new DateTimeOffset(utcDateTime);
            return dateTimeOffset.ToUnixTimeMilliseconds() / 100;
        }
    }
}
