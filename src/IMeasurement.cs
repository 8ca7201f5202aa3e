/*
 * Declares the contract shared by Altitude, Height and Weight: a decimal value, a unit,
 * conversion, unit-aware formatting, ordering and equality.
 */
using System;

namespace ALBELOR.Units
{
    public interface IMeasurement<T, TUnit> : IMeasurement, IComparable, IComparable<T>, IEquatable<T>
    {
        TUnit Unit { get; }
        string ToString(TUnit unit, string format = null);
        T ConvertUnit(TUnit newUnit);
    }

    public interface IMeasurement : IComparable
    {
        decimal Value { get; }
        string ToString(string unit, string format);
    }
}
