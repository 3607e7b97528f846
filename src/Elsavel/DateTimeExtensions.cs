/*
 * Converts a DateTime to milliseconds or whole seconds since the Unix epoch, or moves a date to
 * the last whole second of its day.
 */
using System;

namespace Elsavel
{
	public static class DateTimeExtensions
	{
		public static long EpochTime(this DateTime date)
		{
			var epochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			if (date < epochTime)
				throw new ArgumentOutOfRangeException("Date is before epoch time begins, 1970.");

			// Local and unspecified kinds are converted to UTC first, and the cast to long drops
			// any fractional remainder.
			return (long)TimeZoneInfo.ConvertTimeToUtc(date).Subtract(epochTime).TotalMilliseconds;
		}

		public static long EpochTimeSeconds(this DateTime date)
		{
			var epochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			if (date < epochTime)
				throw new ArgumentOutOfRangeException("Date is before epoch time begins, 1970.");

			return (long)TimeZoneInfo.ConvertTimeToUtc(date).Subtract(epochTime).TotalSeconds;
		}

		public static DateTime EndOfDay(this DateTime date)
		{
			return date.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
		}
	}
}
