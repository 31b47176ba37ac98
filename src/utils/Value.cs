/*
 * Holds large amounts as a double mantissa and a power of ten, kept in range by Normalize after
 * every construction. The arithmetic operators and the comparisons first rewrite both sides at the
 * larger exponent with At. ValueString groups the magnitude by thousands into a unit suffix.
 */
using System;
using System.Globalization;

namespace utils
{
    /// <summary>
    /// A money amount, value times ten to the coreExponent, as the save and the settings hold it.
    /// The exponent grows only when value alone would lose whole units.
    /// </summary>
    [Serializable]
    public struct Value
    {
        public double value;
        public long coreExponent;

        private static readonly string[] units = { "", "K", "M", "B", "T" };

        public Value(double value, long coreExponent = 0)
        {
            this.value = value;
            this.coreExponent = coreExponent;
            Normalize();
        }

        /// <summary>
        /// Afterwards, a nonzero finite amount has an exponent of at least 0. A positive exponent
        /// means the absolute value lies from 1e12 up to, but not including, 1e15. For example, (5,
        /// 3) becomes 5000 with exponent 0, and 2e16 becomes 2e14 with exponent 2. NaN and
        /// infinities keep their value and get exponent 0.
        /// </summary>
        private void Normalize()
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
            {
                coreExponent = 0;
                return;
            }
            while (coreExponent > 0 && Math.Abs(value) < 1e12)
            {
                value *= 10;
                coreExponent--;
            }
            // Negative exponents are folded into value, so fractions of a unit live in the double
            // rather than in the exponent.
            while (coreExponent < 0)
            {
                value /= 10;
                coreExponent++;
            }
            while (Math.Abs(value) >= 1e15)
            {
                value /= 10;
                coreExponent++;
            }
        }

        /// <summary>
        /// value written with the given exponent.
        /// </summary>
        private double At(long exponent)
        {
            // For example, value 2e14 with coreExponent 2 gives 2e16 at exponent 0.
            return value * Math.Pow(10, coreExponent - exponent);
        }

        public void SetValue(Value v)
        {
            value = v.value;
            coreExponent = v.coreExponent;
        }

        public long ToLong()
        {
            double d = At(0);
            // Amounts outside the range of long are clamped to its limits instead of being cast.
            if (d >= long.MaxValue) return long.MaxValue;
            if (d <= long.MinValue) return long.MinValue;
            return (long)d;
        }

        /// <summary>
        /// Up to two decimals, with K, M, B, T and then aa, ab... for each thousand; 1234 reads
        /// "1.23K".
        /// </summary>
        public string ValueString
        {
            get
            {
                if (value == 0) return "0";
                // magnitude is the power of ten of the whole amount, and k is the number of whole
                // thousands it spans; below 1000, k is 0 and no unit is used.
                double magnitude = Math.Floor(Math.Log10(Math.Abs(value)) + coreExponent);
                long k = magnitude < 3 ? 0 : (long)(magnitude / 3);
                string unit;
                if (k < units.Length)
                {
                    unit = units[k];
                }
                else
                {
                    long i = k - units.Length;
                    // After T (k = 4), k = 5 gives "aa", k = 30 gives "az" and k = 31 gives "ba";
                    // an amount of 5e15 reads "5aa". The pairs start again after 676 suffixes.
                    unit = new string(new[] { (char)('a' + i / 26 % 26), (char)('a' + i % 26) });
                }
                // Floored at float precision: prices carry a float multiplier, whose noise must not
                // take a cent off (293 is not 292.99).
                double mantissa = Math.Floor((float)(At(k * 3) * 100)) / 100;
                // "0.##" drops trailing zeros, so 1.50 reads "1.5". The invariant culture keeps
                // the decimal point whatever the device's locale.
                return mantissa.ToString("0.##", CultureInfo.InvariantCulture) + unit;
            }
        }

        public override string ToString()
        {
            return ValueString;
        }

        public int CompareTo(Value other)
        {
            // The side with the smaller exponent is scaled down. For example, 5 against 2e14 at
            // exponent 2 compares 0.05 with 2e14.
            long e = Math.Max(coreExponent, other.coreExponent);
            return At(e).CompareTo(other.At(e));
        }

        public override bool Equals(object obj)
        {
            return obj is Value && CompareTo((Value)obj) == 0;
        }

        public override int GetHashCode()
        {
            return At(0).GetHashCode();
        }

        public static implicit operator Value(double v) { return new Value(v); }

        public static Value operator +(Value a, Value b)
        {
            long e = Math.Max(a.coreExponent, b.coreExponent);
            // For example, 1e14 at exponent 2 plus 300 gives 1e14 + 3 at exponent 2, which is 1e16
            // + 300.
            return new Value(a.At(e) + b.At(e), e);
        }

        public static Value operator -(Value a, Value b)
        {
            long e = Math.Max(a.coreExponent, b.coreExponent);
            return new Value(a.At(e) - b.At(e), e);
        }

        /// <summary>
        /// Mantissas multiply and exponents add, and Normalize brings the product back under 1e15:
        /// (2e14, 2) squared gives (4e14, 18). A zero divisor gives an infinite or NaN value, which
        /// Normalize leaves with exponent 0.
        /// </summary>
        public static Value operator *(Value a, Value b) { return new Value(a.value * b.value, a.coreExponent + b.coreExponent); }
        public static Value operator /(Value a, Value b) { return new Value(a.value / b.value, a.coreExponent - b.coreExponent); }

        public static bool operator ==(Value a, Value b) { return a.CompareTo(b) == 0; }
        public static bool operator !=(Value a, Value b) { return a.CompareTo(b) != 0; }
        public static bool operator <(Value a, Value b) { return a.CompareTo(b) < 0; }
        public static bool operator >(Value a, Value b) { return a.CompareTo(b) > 0; }
    }
}
