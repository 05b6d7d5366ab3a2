using System;

namespace Dalnetix.Core;

public static class DateTimeExtension
{
	public static DateTime FromEpoch(this long unixTime)
	{
		// The Unspecified epoch is treated as local by ToUniversalTime, so it is shifted by the
		// machine's UTC offset.
		var epoch = new DateTime(1970, 1, 1);
		epoch = epoch.ToUniversalTime();
		return epoch.AddSeconds(unixTime);
	}

	public static DateTime FromExcel(int excelDate)
	{
		// Uses the 1899-12-30 base, so serial 1 maps to 1899-12-31.
		var epoch = new DateTime(1899, 12, 30);
		return epoch.AddDays(excelDate);
	}

	public static long ToEpoch(this DateTime dt)
	{
		// Fractional seconds are truncated toward zero by the cast to long.
		return (long)(dt.ToUniversalTime() - new DateTime(1970, 1, 1).ToUniversalTime()).TotalSeconds;
	}

	/// <summary>
	/// Converts a datetime to a date in the UTC timezone
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public static DateTime ToUtcDate(this DateTime dt)
	{
		return DateTime.SpecifyKind(dt.Date, DateTimeKind.Utc);
	}

	/// <summary>
	/// Converts a datetime to a date in the UTC timezone
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public static DateTime? ToUtcDate(this DateTime? dt)
	{
		if (!dt.HasValue) return null;
		return dt.Value.ToUtcDate();
	}

	/// <summary>
	/// Converts a datetime to utc with fallback to the Timezone Converter
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public static DateTime ToUtcKindWithConverter(this DateTime dt)
	{
		var converter = BaseTimeZoneConverterFactory.Factory?.CurrentConverter;
		// Without an enabled converter, the value is relabelled as UTC and the clock time is not
		// shifted.
		if (converter == null || !converter.IsEnabled) return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
		return converter.ConvertTimeToUtc(dt);
	}

	/// <summary>
	/// Converts a datetime to utc with fallback to the Timezone Converter
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public static DateTime? ToUtcKindWithConverter(this DateTime? dt)
	{
		if (!dt.HasValue) return null;
		return dt.Value.ToUtcKindWithConverter();
	}

	/// <summary>
	/// Converts a datetime to utc
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public static DateTime ToUtc(this DateTime dt)
	{
		// Unspecified values are taken as already UTC. Local values are converted.
		var date = dt.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dt, DateTimeKind.Utc) : dt;
		return date.ToUniversalTime();
	}

	/// <summary>
	/// Converts the datetime kind to UTC (used e.g. for Date as need some types are dropping the kind)
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public static DateTime ToUtcKind(this DateTime dt)
	{
		return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
	}

	/// <summary>
	/// Converts the Datetime kind to local (used eg. InsertOnSubmit as the Datetime got converted to UTC for sending to Linq2SQL)
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public static DateTime ToLocalKind(this DateTime dt)
	{
		return DateTime.SpecifyKind(dt, DateTimeKind.Local);
	}

	public static DateTime RoundUp(this DateTime dt, TimeSpan d)
	{
		// The outer modulo makes delta zero when dt is already a multiple of d. For example, with
		// d = 15 min and 10:05, the delta is 10 min, giving 10:15.
		long delta = (d.Ticks - (dt.Ticks % d.Ticks)) % d.Ticks;
		return new DateTime(dt.Ticks + delta, dt.Kind);
	}

	public static DateTime RoundDown(this DateTime dt, TimeSpan d)
	{
		var delta = dt.Ticks % d.Ticks;
		return new DateTime(dt.Ticks - delta, dt.Kind);
	}

	public static DateTime RoundToNearest(this DateTime dt, TimeSpan d)
	{
		var delta = dt.Ticks % d.Ticks;
		// An exact half does not round up, so it goes down. For example, with d = 10 min, 10:05
		// becomes 10:00.
		bool roundUp = delta > d.Ticks / 2;
		return roundUp ? dt.RoundUp(d) : dt.RoundDown(d);
	}

	/// <summary>
	/// Checks intervals for intersections
	/// </summary>
	/// <param name="pValidFrom1">Interval 1 start (pass null if no start)</param>
	/// <param name="pValidTo1">Interval 1 end (pass null if no end)</param>
	/// <param name="pValidFrom2">Interval 2 start (pass null if no start)</param>
	/// <param name="pValidTo2">Interval 2 end (pass null if no end)</param>
	/// <returns></returns>
	public static bool AreDateRangesIntersecting(this DateTime? pValidFrom1, DateTime? pValidTo1, DateTime? pValidFrom2, DateTime? pValidTo2)
	{
		var validFrom1 = pValidFrom1 == null ? DateTime.MinValue : pValidFrom1.Value;
		var validTo1 = pValidTo1 == null ? DateTime.MaxValue : pValidTo1.Value;
		var validFrom2 = pValidFrom2 == null ? DateTime.MinValue : pValidFrom2.Value;
		var validTo2 = pValidTo2 == null ? DateTime.MaxValue : pValidTo2.Value;

		// Both ends are inclusive, so ranges that touch at a single instant count as intersecting.
		// A null end is treated as unbounded via MinValue or MaxValue.
		return validFrom1 <= validTo2 && validFrom2 <= validTo1;
	}
}
