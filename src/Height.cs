/*
 * Represents a height as a decimal value in meters, feet or inches. It converts between these
 * units through ConversionHelper from two listed factors, meter to foot and foot to inch, from
 * which meter to inch and all reverse factors are derived. FootInch holds feet as a decimal
 * fraction, and parsing and formatting split it into whole feet and inches through UnitHelper.
 * Addition, comparison and formatting first call ConvertUnit; <=, >=, CompareTo and Equals rest on
 * the tolerant ==, while < and > compare exactly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using static ALBELOR.Units.ConversionHelper<ALBELOR.Units.HeightUnit>;

namespace ALBELOR.Units
{
    public enum HeightUnit
    {
        Meter,
        FootInch,
        Inch,
    }

    public struct Height : IMeasurement<Height, HeightUnit>
    {
        /// <summary>
        /// One meter is 3.28084 feet, and FootInch values are in feet, so this is the Meter to
        /// FootInch factor.
        /// </summary>
        private const decimal FeetInMeter = 3.28084M;
        private const decimal InchesInFoot = 12;
        /// <summary>
        /// Meter to Inch has no direct entry, so the search chains both entries to get 3.28084 × 12
        /// = 39.37008 inches per meter.
        /// </summary>
        private static readonly Conversion[] KnownConversions =
        {
            new(HeightUnit.Meter, HeightUnit.FootInch, FeetInMeter),
            new(HeightUnit.FootInch, HeightUnit.Inch, InchesInFoot),
        };

        public decimal Value { get; }
        public HeightUnit Unit { get; }

        public Height(decimal value, HeightUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        /// <summary>
        /// FootInch input is whole feet, a space, then inches; for example, "5 6" parses to 5 + 6 /
        /// 12 = 5.5 feet. The inch part may be left out, but the feet part must parse as an
        /// integer.
        /// </summary>
        public static Height Parse(string input, HeightUnit unit) => unit switch
        {
            HeightUnit.Meter => new(decimal.Parse(input), unit),
            HeightUnit.FootInch => new(UnitHelper.ParseDoubleValue(input, InchesInFoot), unit),
            HeightUnit.Inch => new(decimal.Parse(input), unit),
            _ => throw new NotImplementedException(),
        };

        public override string ToString() => ToString(Unit);
        /// <summary>
        /// Enum.Parse throws ArgumentException when the string names no HeightUnit member.
        /// </summary>
        public string ToString(string unit, string format) => ToString(Enum.Parse<HeightUnit>(unit), format);
        /// <summary>
        /// A null format defaults to N2, which also sets the two decimals on the inch part of
        /// FootInch output.
        /// </summary>
        public string ToString(HeightUnit unit, string? format = null) => ToString(this, unit, format ?? "N2");
        private static string ToString(Height height, HeightUnit renderUnit, string format)
        {
            // For example, 1.8 m rendered as FootInch becomes 5.905512 feet, and the fraction
            // 0.905512 × 12 = 10.866144 inches prints as "5 10.87".
            height = height.ConvertUnit(renderUnit);

            return height.Unit switch
            {
                HeightUnit.Meter => height.Value.ToString(format),
                HeightUnit.FootInch => UnitHelper.DoubleValueToString(height.Value, InchesInFoot, format),
                HeightUnit.Inch => height.Value.ToString(format),
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Add two heights, converting all of them to the unit of the first height.
        /// </summary>
        /// <returns>Sum of Height 1 and 2</returns>
        public static Height operator +(Height height1, Height height2)
        {
            // The sum takes the left operand's unit; for example, 1 m + 12 Inch first turns the
            // inches into about 0.3048 m.
            height2 = height2.ConvertUnit(height1.Unit);
            return new(height1.Value + height2.Value, height1.Unit);
        }

        public Height ConvertUnit(HeightUnit newUnit)
        {
            if (Unit == newUnit)
                return this;
            // The factor comes from the cached path search, so Inch to Meter multiplies by 1/12
            // and then by 1/3.28084.
            return new(Value * GetConversionFactor(Unit, newUnit), newUnit);
        }

        private static decimal GetConversionFactor(HeightUnit from, HeightUnit to) => ConversionHelper<HeightUnit>.GetConversionFactor(from, to, KnownConversions);

        /// <summary>
        /// A difference under 0.001 in each operand's unit counts as equal, so between meters and
        /// inches the tolerance is 0.001 inch, whichever is on the left.
        /// </summary>
        public static bool operator ==(Height left, Height right) => Math.Abs(left.Value - right.ConvertUnit(left.Unit).Value) < 0.001M && Math.Abs(right.Value - left.ConvertUnit(right.Unit).Value) < 0.001M;
        public static bool operator !=(Height left, Height right) => !(left == right);
        /// <summary>
        /// &lt; and &gt; convert the right operand into the left's unit and compare exactly,
        /// without the tolerance that == uses.
        /// </summary>
        public static bool operator <(Height left, Height right) => left.Value < right.ConvertUnit(left.Unit).Value;
        /// <summary>
        /// Through ==, this is also true when left exceeds right by less than 0.001 in both units.
        /// </summary>
        public static bool operator <=(Height left, Height right) => left == right || left < right;
        public static bool operator >(Height left, Height right) => left.Value > right.ConvertUnit(left.Unit).Value;
        public static bool operator >=(Height left, Height right) => left == right || left > right;
        /// <summary>
        /// Values within the tolerance compare equal, across units too, and chains of such values
        /// link any two, so only a constant hash agrees with ==; hashed collections use Equals.
        /// </summary>
        public override int GetHashCode() => 0;

        /// <summary>
        /// A null argument sorts before any height, and any other non-Height object throws.
        /// </summary>
        public int CompareTo(object? obj)
        {
            if (obj is null)
                return 1;
            if (obj is not Height)
                throw new ArgumentException($"the object has to be a {nameof(Height)} to compare");
            return CompareTo((Height)obj);
        }
        /// <summary>
        /// Values within the equality tolerance return 0 before the exact &gt; check runs.
        /// </summary>
        public int CompareTo(Height other)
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
            return obj is Height
                && Equals((Height)obj);
        }
        public bool Equals(Height other) => this == other;
    }
}
