/*
 * Converts loosely typed values, such as database fields that may be null or DBNull, into strings,
 * numbers, dates and booleans. The converters share one pattern: null or DBNull returns the
 * caller's default, otherwise the value's ToString() is parsed with TryParse, and a failed parse
 * also returns the default. None of them throw for bad input. The month-year parsers instead catch
 * any exception and return null, and IfEqualReturn maps a value through pairs of matches and
 * results.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel
{
    public static class ObjectExtensions
    {
        public static bool IsSet(this object value)
		{
			// Whitespace-only text counts as not set, because the string form is trimmed before it
			// is compared with empty.
			return value != null && value != DBNull.Value && value.ToString().Trim() != "";
		}

		public static bool NotSet(this object value)
		{
			// Safe to call on null, since extension methods are static calls and IsSet checks null
			// first.
			return !value.IsSet();
		}

		public static bool EqualsAny(this object obj, params object[] matches)
		{
			foreach (var o in matches)
			{
				// obj must not be null, since Equals is called on it; matches are compared with
				// the object's own Equals, so a boxed 3 does not equal a boxed 3L.
				if (obj.Equals(o))
					return true;
			}

			return false;
		}

		public static string ToStringOrNull(this object value)
		{
			return value == null || value == DBNull.Value ? null : value.ToString();
		}

		public static string ToStringOr(this object value, string valueIfNull = null) =>
			value == null || value == DBNull.Value ? valueIfNull : value.ToString();

		public static int ToInt(this object value, int @default = 0)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			// Parsing goes through ToString(), so a boxed int round-trips, while "12abc" or "3.5"
			// fail and give the default.
			var isSuccessValue = Int32.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}

		public static int? ToNullableInt(this object value, int? @default = null)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			var isSuccessValue = Int32.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}

		public static ReturnT IfEqualReturn<InputT, ReturnT>(this object value, InputT input, ReturnT returnValue, params object[] parameters)
		{
			// value is cast to InputT before the first comparison, so it must be of that type or
			// this cast throws.
			if (input.Equals((InputT)value))
				return returnValue;

			// parameters are read as pairs of match and result; an odd-length array's last element
			// is the fallback. With value 3, input 1 and parameters (2, "b", 3, "c", "z"), i=0
			// misses, i=2 returns "c"; had nothing matched, i=4 would return "z".
			for (var i = 0; i < parameters.Length;)
			{
				if (parameters.Length % 2 != 0 && parameters.Length - 1 == i)
					return (ReturnT)parameters[i];

				if (value.Equals(parameters[i]))
					return (ReturnT)parameters[i + 1];

				i = i + 2;
			}

			// Reached only when nothing matched and there is no odd fallback element.
			return default(ReturnT);
		}

		public static DateTime? FromMMYYToDate(this string value)
		{
			try
			{
				// The first two characters are the month; non-digits make ToInt give 0, and month
				// 0 makes DaysInMonth throw, which is caught below.
				var month = ToInt(value.Substring(0, 2));
				// The two-digit year is prefixed with "20", so "0730" gives month 7 of year 2030,
				// and day 31 is that month's last day.
				var year = ToInt("20" + value.Substring(2, 2));
				var daysInMonth = DateTime.DaysInMonth(year, month);
				
				return new DateTime(year, month, daysInMonth)
					.AddHours(23)
					.AddMinutes(59)
					.AddSeconds(59);
			}
			catch (Exception)
			{
				// Any failure, such as a null or too-short string or an out-of-range month, yields
				// null.
				return default(DateTime?);
			}
		}

		public static DateTime? FromMMYYYYToDate(this string value)
		{
			try
			{
				var month = ToInt(value.Substring(0, 2));
				// Needs at least six characters; characters after the first six are ignored.
				var year = ToInt(value.Substring(2, 4));
				var daysInMonth = DateTime.DaysInMonth(year, month);

				return new DateTime(year, month, daysInMonth)
					.AddHours(23)
					.AddMinutes(59)
					.AddSeconds(59);
			}
			catch (Exception)
			{
				return default(DateTime?);
			}
		}

		/// <summary>
		/// Unparseable or missing values come back as DateTime.MinValue.
		/// </summary>
		public static DateTime ToDate(this object value) => value.ToDate(DateTime.MinValue);

		public static DateTime ToDate(this object value, DateTime @default)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			// DateTime.TryParse uses the current culture, so the same text can parse differently
			// on machines with different settings.
			var isSuccessValue = DateTime.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}

		public static DateTime? ToNullableDate(this object value) => value.ToNullableDate(default(DateTime?));

		public static DateTime? ToNullableDate(this object value, System.DateTime? @default)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			var isSuccessValue = DateTime.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}

		public static long ToLong(this object value, long @default = 0)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			var isSuccessValue = Int64.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}

		public static double ToDouble(this object value, double @default = 0)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			// Double and decimal parsing also follow the current culture, for example whether a
			// comma or a dot is the decimal separator.
			var isSuccessValue = Double.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}

		public static decimal ToDecimal(this object value, decimal @default = 0)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			var isSuccessValue = Decimal.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}

		public static bool ToBoolean(this object value, bool @default = false)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			// bool.TryParse accepts only "true" or "false" in any letter case, with surrounding
			// whitespace allowed, so "1" or "yes" give the default.
			var isSuccessValue = bool.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}

		public static bool? ToNullableBoolean(this object value) => value.ToNullableBoolean(default(bool?));

		public static bool? ToNullableBoolean(this object value, bool? @default)
		{
			if (value == null || value == DBNull.Value)
				return @default;

			var isSuccessValue = bool.TryParse(value.ToString(), out var returnValue);

			if (isSuccessValue == false)
				return @default;

			return returnValue;
		}
	}
}
