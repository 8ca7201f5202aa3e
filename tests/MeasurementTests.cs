/*
 * These xUnit tests fix the observable behaviour of Weight, Height and Altitude: parsing composite
 * major and minor text, converting in both directions, formatting in a chosen unit, addition, and
 * equality and ordering across units within a tolerance. xUnit builds a new instance for each
 * test, so the constructor resets the culture before every test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

namespace ALBELOR.Units.Tests
{
    public class MeasurementTests
    {
        public MeasurementTests()
        {
            // Parsing and formatting follow the current culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void ParsesTextInEachUnit()
        {
            var weight = Weight.Parse("10 7", WeightUnit.StonePound);
            // The minor part is folded into the major unit as a fraction, so "10 7" is stored as
            // 10.5 in the composite unit rather than as two fields.
            Assert.Equal((10.5M, WeightUnit.StonePound), (weight.Value, weight.Unit));
            Assert.Equal(5.5M, Height.Parse("5 6", HeightUnit.FootInch).Value);
            Assert.Equal(1234.5M, Altitude.Parse("1234.5", AltitudeUnit.Foot).Value);
        }

        [Fact]
        public void ConvertsThroughTheChainOfKnownFactors()
        {
            var stones = new Weight(1, WeightUnit.Kilogram).ConvertUnit(WeightUnit.StonePound);
            Assert.Equal(WeightUnit.StonePound, stones.Unit);
            // Both sides are rounded to 20 places, so the conversion must reproduce this exact
            // decimal quotient, not a rounded approximation.
            Assert.Equal(2.20462M / 14, stones.Value, 20);
            Assert.Equal(39.37008M, new Height(1, HeightUnit.Meter).ConvertUnit(HeightUnit.Inch).Value, 20);
            // With no precision argument, the result of 100 m must equal 328.084 exactly.
            Assert.Equal(328.084M, new Altitude(100, AltitudeUnit.Meter).ConvertUnit(AltitudeUnit.Foot).Value);
        }

        [Fact]
        public void ConvertsBackThroughTheReverseOfEachFactor()
        {
            Assert.Equal(14 / 2.20462M, new Weight(1, WeightUnit.StonePound).ConvertUnit(WeightUnit.Kilogram).Value, 20);
            Assert.Equal(1, new Height(39.37008M, HeightUnit.Inch).ConvertUnit(HeightUnit.Meter).Value, 20);
            Assert.Equal(100, new Altitude(328.084M, AltitudeUnit.Foot).ConvertUnit(AltitudeUnit.Meter).Value, 20);
        }

        [Fact]
        public void ConversionToAUnitOutsideTheChainFails()
        {
            // (WeightUnit)9 is a value that matches no declared member, and Assert.Throws requires
            // the exact type Exception, not a subclass.
            Assert.Throws<Exception>(() => new Weight(1, WeightUnit.Kilogram).ConvertUnit((WeightUnit)9));
        }

        [Fact]
        public void FormatsInTheChosenUnitAndFormat()
        {
            // With no arguments, ToString uses the stored unit and shows the minor part with two
            // decimals: 10.5 becomes "10 7.00".
            Assert.Equal("10 7.00", new Weight(10.5M, WeightUnit.StonePound).ToString());
            Assert.Equal("10 7", new Weight(147, WeightUnit.Pound).ToString(WeightUnit.StonePound, "N0"));
            // An exact whole major value still prints a minor part of zero.
            Assert.Equal("10 0.00", new Weight(140, WeightUnit.Pound).ToString(WeightUnit.StonePound));
            // 1.7 m is 66.93 inches, as the next line shows, which splits into 5 feet and 6.93
            // inches.
            Assert.Equal("5 6.93", new Height(1.7M, HeightUnit.Meter).ToString(HeightUnit.FootInch));
            Assert.Equal("66.93", new Height(1.7M, HeightUnit.Meter).ToString(HeightUnit.Inch));
            // By default Altitude rounds to a whole number with a group separator, so 1234.6
            // prints as "1,235".
            Assert.Equal("1,235", new Altitude(1234.6M, AltitudeUnit.Meter).ToString());
            IMeasurement altitude = new Altitude(100, AltitudeUnit.Meter);
            Assert.Equal("328.1", altitude.ToString("Foot", "N1"));
        }

        [Fact]
        public void FormattingInAnUnknownUnitNameFails()
        {
            IMeasurement weight = new Weight(1, WeightUnit.Kilogram);
            // A unit name that matches none of the type's units throws ArgumentException.
            Assert.Throws<ArgumentException>(() => weight.ToString("Gram", "N2"));
        }

        [Fact]
        public void AdditionKeepsTheLeftOperandsUnit()
        {
            var weight = new Weight(1, WeightUnit.Kilogram) + new Weight(1, WeightUnit.Pound);
            Assert.Equal(WeightUnit.Kilogram, weight.Unit);
            // The pound is converted into kilograms before it is added, and the sum stays in
            // kilograms.
            Assert.Equal(1 + 1 / 2.20462M, weight.Value, 20);
            var height = new Height(12, HeightUnit.Inch) + new Height(1, HeightUnit.Meter);
            Assert.Equal(HeightUnit.Inch, height.Unit);
            // 12 in plus 1 m (39.37008 in) gives 51.37008 in.
            Assert.Equal(51.37008M, height.Value, 20);
            var altitude = new Altitude(1, AltitudeUnit.Meter) + new Altitude(1, AltitudeUnit.Foot);
            Assert.Equal(AltitudeUnit.Meter, altitude.Unit);
            // Only 4 places are compared, because 1 ft converted into meters is not an exact
            // decimal.
            Assert.Equal(1.3048M, altitude.Value, 4);
        }

        [Fact]
        public void ComparesAcrossUnitsAndSorts()
        {
            var kilogram = new Weight(1, WeightUnit.Kilogram);
            var pounds = new Weight(2.20462M, WeightUnit.Pound);
            var stone = new Weight(1, WeightUnit.StonePound);
            // The operators, the typed Equals and the object Equals must all agree across units.
            Assert.True(kilogram == pounds && kilogram.Equals(pounds) && kilogram.Equals((object)pounds));
            Assert.True(kilogram < stone && stone > pounds && kilogram != stone && kilogram <= pounds && stone >= pounds);
            var weights = new List<Weight> { stone, kilogram };
            weights.Sort();
            Assert.Equal(WeightUnit.Kilogram, weights[0].Unit);

            var meter = new Height(1, HeightUnit.Meter);
            var inches = new Height(39.37008M, HeightUnit.Inch);
            var feet = new Height(5, HeightUnit.FootInch);
            Assert.True(meter == inches && meter.Equals((object)inches) && meter < feet && feet > inches && meter != feet);
            Assert.Equal(-1, meter.CompareTo(feet));
            // Values that are equal across units must hash alike, so the set keeps only one of
            // them.
            Assert.Single(new HashSet<Height> { meter, inches });

            var meters = new Altitude(100, AltitudeUnit.Meter);
            var foot = new Altitude(328.084M, AltitudeUnit.Foot);
            var lower = new Altitude(50, AltitudeUnit.Meter);
            Assert.True(meters == foot && meters.Equals((object)foot) && lower < foot && foot > lower && meters != lower);
            Assert.Equal(1, meters.CompareTo((object)lower));
            Assert.Single(new HashSet<Altitude> { meters, foot });
            var altitudes = new List<IMeasurement> { foot, lower };
            // A list typed by the interface sorts with the default comparer, which works only if
            // the elements can compare themselves; the 50 m value comes first.
            altitudes.Sort();
            Assert.Equal(50, altitudes[0].Value);
        }

        [Fact]
        public void ParsesAMajorPartWithoutAMinorPart()
        {
            // With no minor part, the major number alone becomes the value.
            Assert.Equal(10, Weight.Parse("10", WeightUnit.StonePound).Value);
            Assert.Equal(5, Height.Parse("5", HeightUnit.FootInch).Value);
        }

        [Fact]
        public void EmptyOrBadInputFailsToParse()
        {
            Assert.Throws<FormatException>(() => Weight.Parse("", WeightUnit.Kilogram));
            // A fractional major part is rejected when the unit is composite.
            Assert.Throws<FormatException>(() => Weight.Parse("10.5 3", WeightUnit.StonePound));
            Assert.Throws<FormatException>(() => Height.Parse("5 six", HeightUnit.FootInch));
            Assert.Throws<FormatException>(() => Altitude.Parse("high", AltitudeUnit.Meter));
        }

        [Fact]
        public void ValuesWithinTheToleranceCompareEqual()
        {
            var weight = new Weight(1, WeightUnit.Kilogram);
            // A difference of 0.0009 kg counts as equal, but 0.001 does not.
            Assert.True(weight == new Weight(1.0009M, WeightUnit.Kilogram));
            Assert.False(weight == new Weight(1.001M, WeightUnit.Kilogram));
            var height = new Height(1, HeightUnit.Meter);
            Assert.Equal(0, height.CompareTo(new Height(1.0009M, HeightUnit.Meter)));
            Assert.Equal(-1, height.CompareTo(new Height(1.001M, HeightUnit.Meter)));
            var altitude = new Altitude(100, AltitudeUnit.Meter);
            var slightlyLower = new Altitude(99.95M, AltitudeUnit.Meter);
            // For altitude the tolerance is wider: 99.95 m counts as equal to 100 m, so <= holds
            // and < does not, while 99.9 m is already different.
            Assert.True(altitude <= slightlyLower && !(altitude < slightlyLower));
            Assert.True(altitude != new Altitude(99.9M, AltitudeUnit.Meter));
        }

        [Fact]
        public void ComparingWithNullOrAnotherTypeOfObject()
        {
            var weight = new Weight(1, WeightUnit.Kilogram);
            // Null compares as smaller, so CompareTo returns 1.
            Assert.Equal(1, weight.CompareTo(null));
            // Comparing with another measurement type throws ArgumentException.
            Assert.Throws<ArgumentException>(() => weight.CompareTo(new Height(1, HeightUnit.Meter)));
            Assert.Equal(1, new Height(1, HeightUnit.Meter).CompareTo(null));
            Assert.Throws<ArgumentException>(() => new Altitude(1, AltitudeUnit.Meter).CompareTo(weight));
            // Equals with another measurement type returns false instead of throwing.
            Assert.False(weight.Equals(new Altitude(1, AltitudeUnit.Meter)));
        }
    }
}
