// Stands in for the engine's script runtime helpers (Boo.Lang / UnityScript.Lang) that decompiled scripts call: a plain replacement.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>
		/// Converts value to toType: null stays null, a value already of that type comes back as is,
		/// anything goes to string through ToString, numbers and other IConvertible values through
		/// Convert.ChangeType (invariant culture). Anything else throws InvalidCastException.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return value.ToString();
			Type t = Nullable.GetUnderlyingType(toType) ?? toType;
			if (value is IConvertible)
			{
				if (t.IsEnum) return Enum.ToObject(t, Convert.ChangeType(value, Enum.GetUnderlyingType(t), CultureInfo.InvariantCulture));
				return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
			}
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();
	}

	public static class UnityBuiltins
	{
		/// <summary>
		/// Like JavaScript's parseFloat: skips leading white space, reads the longest leading decimal
		/// number (sign, digits, '.', exponent) or "Infinity", ignores the rest; NaN when none.
		/// </summary>
		public static float parseFloat(string s)
		{
			if (s == null) return float.NaN;
			int i = 0, n = s.Length;
			while (i < n && char.IsWhiteSpace(s[i])) i++;
			int start = i;
			if (i < n && (s[i] == '+' || s[i] == '-')) i++;
			if (string.CompareOrdinal(s, i, "Infinity", 0, 8) == 0)
				return s[start] == '-' ? float.NegativeInfinity : float.PositiveInfinity;
			int digits = 0;
			while (i < n && IsDigit(s[i])) { i++; digits++; }
			if (i < n && s[i] == '.') { i++; while (i < n && IsDigit(s[i])) { i++; digits++; } }
			if (digits == 0) return float.NaN;
			if (i < n && (s[i] == 'e' || s[i] == 'E'))
			{
				int j = i + 1;
				if (j < n && (s[j] == '+' || s[j] == '-')) j++;
				if (j < n && IsDigit(s[j])) { while (j < n && IsDigit(s[j])) j++; i = j; }
			}
			return float.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static bool IsDigit(char c) { return c >= '0' && c <= '9'; }
	}
}
