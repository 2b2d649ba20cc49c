/*
 * Converts between Unix seconds and local DateTime values and formats a driver's DriverDate, where
 * zero means no date and gives an empty string.
 */
using System;
using FENTATIA.ObjectModel.ModbusDriverEditor.Models;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Extensions
{
    public static class DateTimeEpochExtensions
    {
        public static DateTime EpochToLocalTime(int timestamp)
        {
            // FromUnixTimeSeconds yields a UTC offset; its DateTime has Unspecified kind, which
            // ToLocalTime treats as UTC, so the shift to local time is applied.
            var result = DateTimeOffset.FromUnixTimeSeconds(timestamp).DateTime.ToLocalTime();
            return result;
        }

        public static long LocalTimeToEpoch(this DateTime dateTime)
        {
            DateTimeOffset dto = new DateTimeOffset(dateTime);
            long unixTime = dto.ToUnixTimeSeconds();
            return unixTime;
        }

        public static string DriverDateFormatGet(this DriverItem driver, 
            string format = "dd-MM-yyyy HH:mm:ss")
        {
            if (driver.DriverDate == 0)
            {
                return string.Empty;
            }

            return DateTimeEpochExtensions.EpochToLocalTime(driver.DriverDate).ToString(format);
        }
    }
}
