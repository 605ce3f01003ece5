using System;
using System.Globalization;
using QuavaVex.Services.SoftwareUpdate;

namespace Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.FirmwareVersions
{
    /// <summary>
    /// A firmware version identified by its build date, as STM firmware reports it.
    /// </summary>
    public class DateBasedFirmwareVersion
    {
        public DateTime date;
        public UpdateState updateState;

        /// <summary>
        /// Parses the C __DATE__ and __TIME__ macros glued together, e.g. "Mar 15 202410:30:00" or
        /// "Mar  5 202410:30:00". Trailing NULs and spaces are ignored. Text that isn't such a date
        /// gives DateTime.MinValue, the oldest possible version.
        /// </summary>
        public static DateBasedFirmwareVersion FromSTMDateTimeMacro(string macro)
        {
            var version = new DateBasedFirmwareVersion { date = DateTime.MinValue, updateState = UpdateState.Unknown };
            string text = (macro ?? "").TrimEnd('\0', ' ');
            // __DATE__ is always 11 characters ("Mmm dd yyyy"), __TIME__ follows it.
            if (text.Length < 12)
                return version;

            string dateText = text.Substring(0, 11).Replace("  ", " ");
            string timeText = text.Substring(11);
            if (DateTime.TryParseExact(dateText + " " + timeText, "MMM d yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed))
                version.date = parsed;
            return version;
        }
    }
}
