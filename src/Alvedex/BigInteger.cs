/*
 * Wraps System.Numerics.BigInteger in a class so that a value can be null. Each arithmetic
 * operator builds a new instance and leaves its operands unchanged. Equality and ordering accept
 * null: two nulls are equal, but an ordering test with a null side is false, through the nullable
 * result of Compare.
 */
using System.Globalization;

namespace Alvedex
{
	/// <summary>
	/// Whole number of any size, held by reference so that it can be null; comparisons accept null.
	/// </summary>
	public class BigInteger
	{
		private readonly System.Numerics.BigInteger m_value;

		/// <summary>
		/// Holds zero.
		/// </summary>
		public BigInteger()
		{
		}

		public BigInteger(long value)
		{
			m_value = value;
		}

		public BigInteger(string value)
		{
			// Parses with the invariant culture; text that isn't a whole number throws
			// FormatException.
			m_value = System.Numerics.BigInteger.Parse(value, CultureInfo.InvariantCulture);
		}

		private BigInteger(System.Numerics.BigInteger value)
		{
			m_value = value;
		}

		public bool IsZero
		{
			get { return m_value.IsZero; }
		}

		public static implicit operator BigInteger(int value)
		{
			return new BigInteger(value);
		}

		public static BigInteger operator +(BigInteger a, BigInteger b)
		{
			// Both operands must be non-null, as in the other arithmetic operators, since each
			// reads m_value.
			return new BigInteger(a.m_value + b.m_value);
		}

		public static BigInteger operator -(BigInteger a, BigInteger b)
		{
			return new BigInteger(a.m_value - b.m_value);
		}

		public static BigInteger operator *(BigInteger a, BigInteger b)
		{
			return new BigInteger(a.m_value * b.m_value);
		}

		public static BigInteger operator /(BigInteger a, BigInteger b)
		{
			// Truncates toward zero: 7 / 2 is 3 and -7 / 2 is -3. A zero divisor throws.
			return new BigInteger(a.m_value / b.m_value);
		}

		public static BigInteger operator ++(BigInteger a)
		{
			return new BigInteger(a.m_value + 1);
		}

		public static bool operator ==(BigInteger a, BigInteger b)
		{
			return ReferenceEquals(a, null) || ReferenceEquals(b, null) ? ReferenceEquals(a, b) : a.m_value == b.m_value;
		}

		public static bool operator !=(BigInteger a, BigInteger b)
		{
			return !(a == b);
		}

		/// <summary>The ordering operators are false when either side is null.</summary>
		private static int? Compare(BigInteger a, BigInteger b)
		{
			return ReferenceEquals(a, null) || ReferenceEquals(b, null) ? (int?)null : a.m_value.CompareTo(b.m_value);
		}

		public static bool operator <(BigInteger a, BigInteger b)
		{
			return Compare(a, b) < 0;
		}

		public static bool operator >(BigInteger a, BigInteger b)
		{
			return Compare(a, b) > 0;
		}

		public static bool operator <=(BigInteger a, BigInteger b)
		{
			// null <= null is false, since Compare gives null, even though null == null is true.
			return Compare(a, b) <= 0;
		}

		public static bool operator >=(BigInteger a, BigInteger b)
		{
			return Compare(a, b) >= 0;
		}

		public BigInteger Clone()
		{
			return new BigInteger(m_value);
		}

		public static BigInteger Multiply(BigInteger a, BigInteger b)
		{
			return a * b;
		}

		public static int ToInt32(BigInteger value)
		{
			// Throws OverflowException outside the Int32 range.
			return (int)value.m_value;
		}

		public override bool Equals(object obj)
		{
			return obj is BigInteger && this == (BigInteger)obj;
		}

		public override int GetHashCode()
		{
			// Agrees with ==, which compares the wrapped values.
			return m_value.GetHashCode();
		}

		public override string ToString()
		{
			return m_value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
