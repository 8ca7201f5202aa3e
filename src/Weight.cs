/*
 * Represents a weight as a decimal value in kilograms, pounds or stones. It converts through
 * ConversionHelper using two listed factors, stone to pound and kilogram to pound, so kilograms
 * and stones link only by way of pounds. StonePound holds stones as a decimal fraction, and
 * parsing and formatting split it into whole stones and pounds through UnitHelper. Addition,
 * comparison and formatting first call ConvertUnit; <=, >=, CompareTo and Equals rest on the
 * tolerant ==, while < and > compare exactly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using static ALBELOR.Units.ConversionHelper<ALBELOR.Units.WeightUnit>;

namespace ALBELOR.Units
{
    public enum WeightUnit
    {
        Kilogram,
        Pound,
        StonePound,
    }

    public struct Weight : IMeasurement<Weight, WeightUnit>
    {
        /// <summary>
        /// One kilogram is 2.20462 pounds, so this is the Kilogram to Pound factor.
        /// </summary>
        private const decimal PoundsInKilogram = 2.20462M;
        /// <summary>
        /// StonePound values are in stones, so a stone value times 14 gives pounds.
        /// </summary>
        private const int PoundsInStone = 14;
        /// <summary>
        /// Kilogram to StonePound chains both entries: 70 kg gives 154.3234 lb, and multiplying by
        /// the reciprocal 1/14 gives about 11.0231 stones.
        /// </summary>
        private static readonly Conversion[] KnownConversions =
        {
            new(WeightUnit.StonePound, WeightUnit.Pound, PoundsInStone),
            new(WeightUnit.Kilogram, WeightUnit.Pound, PoundsInKilogram),
        };

        public decimal Value { get; }
        public WeightUnit Unit { get; }

        public Weight(decimal value, WeightUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        /// <summary>
        /// StonePound input is whole stones, a space, then pounds; for example, "11 4" gives 11 + 4
        /// / 14, about 11.2857 stones. The stone part must parse as an integer.
        /// </summary>
        public static Weight Parse(string input, WeightUnit unit) => unit switch
        {
            WeightUnit.Kilogram => new(decimal.Parse(input), unit),
            WeightUnit.Pound => new(decimal.Parse(input), unit),
            WeightUnit.StonePound => new(UnitHelper.ParseDoubleValue(input, PoundsInStone), unit),
            _ => throw new NotImplementedException(),
        };

        public override string ToString() => ToString(Unit);
        /// <summary>
        /// Enum.Parse throws ArgumentException when the string names no WeightUnit member.
        /// </summary>
        public string ToString(string unit, string format) => ToString(Enum.Parse<WeightUnit>(unit), format);
        /// <summary>
        /// A null format defaults to N2, which also sets the two decimals on the pound part of
        /// StonePound output.
        /// </summary>
        public string ToString(WeightUnit unit, string? format = null) => ToString(this, unit, format ?? "N2");
        private static string ToString(Weight weight, WeightUnit renderUnit, string format)
        {
            // For example, 70 kg as StonePound is about 11.0231 stones, and the fraction times 14
            // is about 0.3234 lb, so it prints "11 0.32".
            weight = weight.ConvertUnit(renderUnit);

            return weight.Unit switch
            {
                WeightUnit.Kilogram => weight.Value.ToString(format),
                WeightUnit.Pound => weight.Value.ToString(format),
                WeightUnit.StonePound => UnitHelper.DoubleValueToString(weight.Value, PoundsInStone, format),
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Add two weights, converting all of them to the unit of the first weight.
        /// </summary>
        /// <returns>Sum of weight 1 and 2</returns>
        public static Weight operator +(Weight weight1, Weight weight2)
        {
            // The sum takes the left operand's unit; for example, 1 kg + 2.20462 lb gives 2 kg.
            weight2 = weight2.ConvertUnit(weight1.Unit);
            return new(weight1.Value + weight2.Value, weight1.Unit);
        }

        public Weight ConvertUnit(WeightUnit newUnit)
        {
            if (Unit == newUnit)
                return this;
            // The factor comes from the cached path search, so StonePound to Kilogram multiplies
            // by 14 and then by 1/2.20462.
            return new(Value * GetConversionFactor(Unit, newUnit), newUnit);
        }

        private static decimal GetConversionFactor(WeightUnit from, WeightUnit to) => ConversionHelper<WeightUnit>.GetConversionFactor(from, to, KnownConversions);

        /// <summary>
        /// A difference under 0.001 in each operand's unit counts as equal, so the finer unit sets
        /// the tolerance and the order of the operands does not matter.
        /// </summary>
        public static bool operator ==(Weight left, Weight right) => Math.Abs(left.Value - right.ConvertUnit(left.Unit).Value) < 0.001M && Math.Abs(right.Value - left.ConvertUnit(right.Unit).Value) < 0.001M;
        public static bool operator !=(Weight left, Weight right) => !(left == right);
        /// <summary>
        /// &lt; and &gt; convert the right operand into the left's unit and compare exactly,
        /// without the tolerance that == uses.
        /// </summary>
        public static bool operator <(Weight left, Weight right) => left.Value < right.ConvertUnit(left.Unit).Value;
        /// <summary>
        /// Through ==, this is also true when left exceeds right by less than 0.001 in both units.
        /// </summary>
        public static bool operator <=(Weight left, Weight right) => left == right || left < right;
        public static bool operator >(Weight left, Weight right) => left.Value > right.ConvertUnit(left.Unit).Value;
        public static bool operator >=(Weight left, Weight right) => left == right || left > right;
        /// <summary>
        /// Values within the tolerance compare equal, across units too, and chains of such values
        /// link any two, so only a constant hash agrees with ==; hashed collections use Equals.
        /// </summary>
        public override int GetHashCode() => 0;

        /// <summary>
        /// A null argument sorts before any weight, and any other non-Weight object throws.
        /// </summary>
        public int CompareTo(object? obj)
        {
            if (obj is null)
                return 1;
            if (obj is not Weight)
                throw new ArgumentException($"the object has to be a {nameof(Weight)} to compare");
            return CompareTo((Weight)obj);
        }
        /// <summary>
        /// Values within the equality tolerance return 0 before the exact &gt; check runs.
        /// </summary>
        public int CompareTo(Weight other)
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
            return obj is Weight
                && Equals((Weight)obj);
        }
        public bool Equals(Weight other) => this == other;
    }
}
