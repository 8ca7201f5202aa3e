/*
 * Represents an altitude as a decimal value tagged with meters or feet. It converts between the
 * two through ConversionHelper, using the single meter-to-foot factor in KnownConversions.
 * Formatting, addition, equality and ordering first call ConvertUnit to bring one operand into
 * another unit, so a value keeps its original unit until asked otherwise. <=, >=, CompareTo and
 * Equals are built on the tolerant ==, while < and > compare exactly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using static ALBELOR.Units.ConversionHelper<ALBELOR.Units.AltitudeUnit>;

namespace ALBELOR.Units
{
    public enum AltitudeUnit
    {
        Meter,
        Foot,
    }

    public struct Altitude : IMeasurement<Altitude, AltitudeUnit>
    {
        /// <summary>
        /// One meter is 3.28084 feet, so meter values are multiplied by this to get feet; for
        /// example, 100 m becomes 328.084 ft.
        /// </summary>
        private const decimal FeetInMeter = 3.28084M;
        private const decimal InchesInFoot = 12;
        /// <summary>
        /// Only the meter-to-foot direction is listed, and ConversionHelper derives foot-to-meter
        /// as its reciprocal. Conversion here is ConversionHelper&lt;AltitudeUnit&gt;.Conversion,
        /// reached through the using static directive.
        /// </summary>
        private static readonly Conversion[] KnownConversions =
        {
            new(AltitudeUnit.Meter, AltitudeUnit.Foot, FeetInMeter),
        };

        public decimal Value { get; }
        public AltitudeUnit Unit { get; }

        public Altitude(decimal value, AltitudeUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        /// <summary>
        /// Both units parse the input as a plain decimal in the current culture; an enum value
        /// outside the two members throws NotImplementedException.
        /// </summary>
        public static Altitude Parse(string input, AltitudeUnit unit) => unit switch
        {
            AltitudeUnit.Meter => new(decimal.Parse(input), unit),
            AltitudeUnit.Foot => new(decimal.Parse(input), unit),
            _ => throw new NotImplementedException(),
        };

        public override string ToString() => ToString(Unit);
        /// <summary>
        /// Enum.Parse throws ArgumentException when the string names no AltitudeUnit member.
        /// </summary>
        public string ToString(string unit, string format) => ToString(Enum.Parse<AltitudeUnit>(unit), format);
        /// <summary>
        /// A null format falls back to N0, so altitudes render with no decimals and with group
        /// separators.
        /// </summary>
        public string ToString(AltitudeUnit unit, string? format = null) => ToString(this, unit, format ?? "N0");
        private static string ToString(Altitude altitude, AltitudeUnit renderUnit, string format)
        {
            // Converting first lets the switch below format a value already expressed in the
            // requested unit.
            altitude = altitude.ConvertUnit(renderUnit);

            return altitude.Unit switch
            {
                AltitudeUnit.Meter => altitude.Value.ToString(format),
                AltitudeUnit.Foot => altitude.Value.ToString(format),
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Add two altitudes, converting all of them to the unit of the first altitude.
        /// </summary>
        /// <returns>Sum of Altitude 1 and 2</returns>
        public static Altitude operator +(Altitude altitude1, Altitude altitude2)
        {
            // The result keeps the left operand's unit, so a + b and b + a can differ in unit
            // while matching in size; for example, 100 m + 328.084 ft gives about 200 m.
            altitude2 = altitude2.ConvertUnit(altitude1.Unit);
            return new(altitude1.Value + altitude2.Value, altitude1.Unit);
        }

        public Altitude ConvertUnit(AltitudeUnit newUnit)
        {
            // The same unit returns this unchanged, which skips the factor lookup and any
            // reciprocal rounding.
            if (Unit == newUnit)
                return this;
            return new(Value * GetConversionFactor(Unit, newUnit), newUnit);
        }

        private static decimal GetConversionFactor(AltitudeUnit from, AltitudeUnit to) => ConversionHelper<AltitudeUnit>.GetConversionFactor(from, to, KnownConversions);

        /// <summary>
        /// Equality tolerates a difference under 0.1 in each operand's unit, so it is neither exact
        /// nor transitive, and between meters and feet the finer foot sets the tolerance.
        /// </summary>
        public static bool operator ==(Altitude left, Altitude right) => Math.Abs(left.Value - right.ConvertUnit(left.Unit).Value) < 0.1M && Math.Abs(right.Value - left.ConvertUnit(right.Unit).Value) < 0.1M;
        public static bool operator !=(Altitude left, Altitude right) => !(left == right);
        /// <summary>
        /// &lt; and &gt; convert the right operand into the left's unit and compare exactly,
        /// without the tolerance that == uses.
        /// </summary>
        public static bool operator <(Altitude left, Altitude right) => left.Value < right.ConvertUnit(left.Unit).Value;
        /// <summary>
        /// Through ==, this is also true when left is above right by less than 0.1; for example,
        /// 100.05 m &lt;= 100 m holds.
        /// </summary>
        public static bool operator <=(Altitude left, Altitude right) => left == right || left < right;
        public static bool operator >(Altitude left, Altitude right) => left.Value > right.ConvertUnit(left.Unit).Value;
        public static bool operator >=(Altitude left, Altitude right) => left == right || left > right;
        /// <summary>
        /// Values within the tolerance compare equal, across units too, and chains of such values
        /// link any two, so only a constant hash agrees with ==; hashed collections use Equals.
        /// </summary>
        public override int GetHashCode() => 0;

        /// <summary>
        /// A null argument sorts before any altitude, and any other non-Altitude object throws.
        /// </summary>
        public int CompareTo(object? obj)
        {
            if (obj is null)
                return 1;
            if (obj is not Altitude)
                throw new ArgumentException($"the object has to be a {nameof(Altitude)} to compare");
            return CompareTo((Altitude)obj);
        }
        /// <summary>
        /// Values within the equality tolerance return 0 before the exact &gt; check runs.
        /// </summary>
        public int CompareTo(Altitude other)
        {
            if (this == other)
                return 0;
            if (this > other)
                return 1;
            return -1;
        }

        /// <summary>
        /// A boxed value of another type returns false rather than throwing as CompareTo does.
        /// </summary>
        public override bool Equals([NotNullWhen(true)] object? obj)
        {
            return obj is Altitude
                && Equals((Altitude)obj);
        }
        public bool Equals(Altitude other) => this == other;
    }
}
