using System;
using System.Globalization;

namespace UnifiedLuminaireDataTools.Extensions
{
    public static class TimestampExtensions
    {
        /// <summary>
        /// A Ralneren timestamp is the date written as hexadecimal digits yyyymmdd, e.g. 0x20000101 for
        /// 1 January 2000 (the model's DEFAULT_TIMESTAMP).
        /// </summary>
        public static DateTime CreateRalnerenTimestamp(this int timestamp)
        {
            return DateTime.ParseExact(timestamp.ToString("X8"), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public static int ToRalnerenTimestamp(this DateTime timestamp)
        {
            return int.Parse(timestamp.ToString("yyyyMMdd", CultureInfo.InvariantCulture), NumberStyles.HexNumber);
        }
    }

    public static class VersionExtensions
    {
        /// <summary>
        /// Major and minor as one number, e.g. 1.3 gives 103.
        /// </summary>
        public static int ToInt32(this Version version)
        {
            return version.Major * 100 + version.Minor;
        }
    }
}
