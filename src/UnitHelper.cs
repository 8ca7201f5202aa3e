using System;

namespace ALBELOR.Units
{
    internal static class UnitHelper
    {
        /// <summary>
        /// Expects "major minor" separated by one space; the major part must be a whole number, and
        /// a missing minor part counts as zero.
        /// </summary>
        public static decimal ParseDoubleValue(string input, decimal minorsInMajor)
        {
            var split = input.Split(' ');
            int major = int.Parse(split[0]);
            decimal minor = default;
            if (split.Length > 1)
                minor = decimal.Parse(split[1]);
            // For stones-pounds with 14: "10 7" gives 10 + 7/14 = 10.5.
            return major + minor / minorsInMajor;
        }

        public static string DoubleValueToString(decimal value, decimal minorsInMajor, string format)
        {
            // Truncation moves toward zero, so a negative value yields a negative minor part too.
            decimal major = Math.Truncate(value);
            // 10.5 stone becomes major 10 and minor 0.5 * 14 = 7.
            decimal minor = (value - Math.Truncate(value)) * minorsInMajor;
            // A minor part that the format rounds up to a whole major one (13.999 lb to "14.00")
            // carries into the major part instead.
            if (Math.Abs(minor).ToString(format) == minorsInMajor.ToString(format))
            {
                major += Math.Sign(value);
                minor = 0;
            }
            return string.Format("{0} {1}", major, minor.ToString(format));
        }
    }
}
