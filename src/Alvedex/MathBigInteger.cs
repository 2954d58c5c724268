/*
 * Integer math on BigInteger: whole-number powers, powers of a float kept as fixed-point with two
 * decimal digits, and a floor square root by Newton iteration, all static and stateless.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace Alvedex
{
	public class MathBigInteger
	{
		public static BigInteger Pow(BigInteger baseValue, BigInteger exponent)
		{
			if (exponent == 0)
			{
				return 1;
			}
			if (exponent == 1)
			{
				return baseValue;
			}
			
			// Starts from baseValue and multiplies exponent-1 more times, so Pow(3, 4) does three
			// multiplications: 9, 27, 81.
			BigInteger result = baseValue;
			for (BigInteger i = new BigInteger(); i < (exponent - 1); i++)
			{
				result = BigInteger.Multiply(result, baseValue);
			}
			
			return result;
		}

		public static BigInteger Pow(float baseValue, BigInteger exponent)
		{
			if (exponent == 0)
			{
				return 1;
			}

			// Invariant culture makes '.' the separator; the base becomes an integer scaled by
			// 100, keeping two decimal digits and dropping any further ones.
			string[] numbers = baseValue.ToString(CultureInfo.InvariantCulture).Split('.');
			if (numbers.Length == 1)
			{
				return Pow(new BigInteger(numbers[0]), exponent);
			}
			else if (numbers.Length == 2)
			{
				string powString = "0";
				if (numbers[1].Length == 1)
				{
					powString = numbers[1][0] + "0";
				}
				else if (numbers[1].Length >= 2)
				{
					powString = numbers[1][0] + "" + numbers[1][1];
				}
				int negativeMultiplier = numbers[0][0] == '-' ? -1 : 1;
				string originalString = numbers[0].Replace("-",string.Empty);
				powString = originalString + powString;

				// Example: 1.5 squared gives 150 over divisor 100, then 22500 over 10000, which
				// integer division truncates to 2.
				BigInteger valueMultiplier = negativeMultiplier * new BigInteger(powString);
				BigInteger divisor = 100;
				for (BigInteger i = new BigInteger(); i < (exponent - 1); i++)
				{
					valueMultiplier *= negativeMultiplier * new BigInteger(powString);
					divisor *= 100;
				}

				return valueMultiplier / divisor;
			}

			throw new UnityException("Big int power float in incorrect format");
		}

		public static BigInteger Sqrt(BigInteger value)
		{
			if (value == 0)
			{
				return 0;
			}
			// Newton steps start at value/2+1 and continue while the estimate shrinks, so 10 goes
			// 6, 3, 3 and returns 3.
			BigInteger n = (value / 2) + 1;
			BigInteger n1 = (n + value / n) / 2;
			while (n1 < n) {
				n = n1;
				n1 = (n + value / n) / 2;
			}
			return n;
		}
	}
}
