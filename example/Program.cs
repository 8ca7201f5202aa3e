/*
 * Walks one value of each measurement type through parsing, unit conversion, formatting,
 * mixed-unit addition, equality and sorting, and prints one console line per step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ALBELOR.Units;

// The culture is set before anything is parsed or printed, because the decimal points and group
// separators in the output below depend on it.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

var weight = Weight.Parse("10 7", WeightUnit.StonePound);
var height = Height.Parse("5 6", HeightUnit.FootInch);
var altitude = Altitude.Parse("1234.6", AltitudeUnit.Meter);
Console.WriteLine($"parsed: {weight} st-lb, {height} ft-in, {altitude} m");

Console.WriteLine($"converted: {weight.ConvertUnit(WeightUnit.Kilogram).Value:0.###} kg, "
    + $"{height.ConvertUnit(HeightUnit.Meter).Value:0.###} m, {altitude.ConvertUnit(AltitudeUnit.Foot).Value:0.###} ft");

// Held as the interface so the call below can use the overload that names the unit as a string.
IMeasurement untyped = altitude;
Console.WriteLine($"formatted: {weight.ToString(WeightUnit.Pound, "N1")} lb, "
    + $"{height.ToString(HeightUnit.Inch, "N0")} in, {untyped.ToString("Foot", "N0")} ft");

Console.WriteLine($"added: {weight + new Weight(1, WeightUnit.Kilogram)} st-lb, "
    + $"{height + new Height(1, HeightUnit.Inch)} ft-in, {altitude + new Altitude(100, AltitudeUnit.Foot)} m");

var heights = new List<Height> { height, new Height(1.6M, HeightUnit.Meter), new Height(70, HeightUnit.Inch) };
heights.Sort();
Console.WriteLine($"compared: {weight == new Weight(147, WeightUnit.Pound)} (10 st 7 lb == 147 lb), "
    + $"sorted heights {string.Join(" < ", heights.ConvertAll(h => h.ToString(HeightUnit.Meter)))} m");
