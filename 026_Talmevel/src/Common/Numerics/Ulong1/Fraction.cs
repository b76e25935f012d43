using System;
using System.Globalization;

namespace Talmevel.Common.Numerics.Ulong1
{
    /// <summary>
    /// An unsigned fraction as media discovery reports one ("30000/1001" frames per second, "1/1" pixel aspect ratio).
    /// Fractions are not reduced: 1/2 and 2/4 are not equal.
    /// </summary>
    public class Fraction
    {
        public ulong Numerator;

        public ulong Denominator;

        public Fraction() { }

        public Fraction(ulong numerator, ulong denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }

        /// <summary>
        /// Parses "n/d"; null gives null, any other form throws.
        /// </summary>
        public static Fraction Parse(string str)
        {
            if (str == null)
            {
                return null;
            }
            string[] parts = str.Split('/');
            if (parts.Length != 2)
            {
                throw new FormatException(string.Format("Could not parse fraction from string \"{0}\".", str));
            }
            return new Fraction(ulong.Parse(parts[0].Trim(), CultureInfo.InvariantCulture), ulong.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
        }

        public double ToDouble() { return (double)Numerator / Denominator; }

        public override string ToString() { return Numerator + "/" + Denominator; }

        public override bool Equals(object obj)
        {
            return obj is Fraction that && that.Numerator == Numerator && that.Denominator == Denominator;
        }

        public override int GetHashCode() { return (Numerator, Denominator).GetHashCode(); }

        public static bool operator ==(Fraction a, Fraction b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }

        public static bool operator !=(Fraction a, Fraction b) { return !(a == b); }
    }
}
