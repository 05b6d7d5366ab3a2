/*
 * Describes a morning, afternoon or whole-day time range, and builds the list of selectable times
 * at a fixed minute interval. Every value sits on one fixed base day, so only the time of day
 * counts. The hard-coded defaults are overridden in each instance's LoadTimes from a
 * PlannerModuleSetting. That setting is held in a static field and read from the database at most
 * once for all instances. The static mappers convert between this enum and
 * ActivityVO.ActivityTimeRangeType.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects;

public class TimeRangeBO
{
	#region Fields

	/// <summary>
	/// Shared by every instance and filled on the first LoadTimes call. If that load leaves
	/// IsLoaded false, the defaults stay in force, and no later instance tries again because the
	/// field is no longer null.
	/// </summary>
	private static PlannerModuleSetting _moduleSetting;
	private bool _timesLoaded;
	/// <summary>
	/// With the defaults (08:00 to 22:00 every 30 minutes), TimeList yields 29 entries, since the
	/// end is inclusive: 840 minutes / 30 = 28 steps, plus the start.
	/// </summary>
	private DateTime _timeListEnd = new DateTime(2000, 1, 1, 22, 0, 0);

	private int _timeListIntervalInMinutes = 30;
	private DateTime _timeListStart = new DateTime(2000, 1, 1, 8, 0, 0);

	#endregion Fields

	#region Constructors

	/// <summary>
	/// Type keeps its default, Custom (0), so Caption is "(?)" and TimeStart and TimeEnd are
	/// DateTime.MinValue.
	/// </summary>
	public TimeRangeBO()
	{
		LoadTimes();
	}

	public TimeRangeBO(TimeRangeType pType)
	{
		Type = pType;
		LoadTimes();
	}

	#endregion Constructors

	#region Properties

	public TimeRangeType Type { get; set; }

	public string Caption
	{
		get
		{
			string ret;
			// Custom and CURRENT both fall to the default case.
			switch (Type)
			{
				case TimeRangeType.Morning:
					ret = "AM";
					break;
				case TimeRangeType.Afternoon:
					ret = "PM";
					break;
				case TimeRangeType.Day:
					ret = "DAY";
					break;
				default:
					ret = "(?)";
					break;
			}

			return ret;
		}
	}

	public DateTime TimeStart
	{
		get
		{
			DateTime ret;
			// Day spans from the morning start to the afternoon end, as the TimeEnd switch also
			// shows. Custom gives MinValue.
			switch (Type)
			{
				case TimeRangeType.Morning:
					ret = TimeMorningStart;
					break;
				case TimeRangeType.Afternoon:
					ret = TimeAfternoonStart;
					break;
				case TimeRangeType.Day:
					ret = TimeMorningStart;
					break;
				default:
					ret = DateTime.MinValue;
					break;
			}

			return ret;
		}
	}

	public object TimeStartObj
	{
		get
		{
			// Gives DBNull.Value, the ADO.NET value for a database NULL, in place of MinValue for
			// Custom and unknown types.
			if (!TimeStart.Equals(DateTime.MinValue))
				return TimeStart;
			return DBNull.Value;
		}
	}

	public DateTime TimeEnd
	{
		get
		{
			DateTime ret;
			switch (Type)
			{
				case TimeRangeType.Morning:
					ret = TimeMorningEnd;
					break;
				case TimeRangeType.Afternoon:
					ret = TimeAfternoonEnd;
					break;
				case TimeRangeType.Day:
					ret = TimeAfternoonEnd;
					break;
				default:
					ret = DateTime.MinValue;
					break;
			}

			return ret;
		}
	}

	public object TimeEndObj
	{
		get
		{
			if (!TimeEnd.Equals(DateTime.MinValue))
				return TimeEnd;
			return DBNull.Value;
		}
	}

	public DateTime TimeListStart
	{
		get => _timeListStart;
		set => _timeListStart = value;
	}

	public DateTime TimeListEnd
	{
		get => _timeListEnd;
		set => _timeListEnd = value;
	}

	public int TimeListIntervalInMinutes
	{
		get => _timeListIntervalInMinutes;
		set => _timeListIntervalInMinutes = value;
	}

	/// <summary>
	/// Defaults are morning 08:00–12:00 and afternoon 12:00–16:30. LoadTimes replaces each one the
	/// module setting provides.
	/// </summary>
	public DateTime TimeMorningStart { get; set; } = new DateTime(2000, 1, 1, 8, 0, 0);

	public DateTime TimeMorningEnd { get; set; } = new DateTime(2000, 1, 1, 12, 0, 0);

	public DateTime TimeAfternoonStart { get; set; } = new DateTime(2000, 1, 1, 12, 0, 0);

	public DateTime TimeAfternoonEnd { get; set; } = new DateTime(2000, 1, 1, 16, 30, 0);

	#endregion Properties

	#region Business Methods

	/// <summary>
	/// Yields new instances in the order Custom, Morning, Afternoon, Day. CURRENT is not included.
	/// </summary>
	public static IEnumerable<TimeRangeBO> List()
	{
		yield return new TimeRangeBO(TimeRangeType.Custom);
		yield return new TimeRangeBO(TimeRangeType.Morning);
		yield return new TimeRangeBO(TimeRangeType.Afternoon);
		yield return new TimeRangeBO(TimeRangeType.Day);
	}

	public IEnumerable<TimeEntry> TimeList(bool pAddBlankEntry = false)
	{
		// The blank entry holds MinValue, and its caption is a single space.
		if (pAddBlankEntry)
			yield return new TimeEntry(DateTime.MinValue);
		// Each entry is recomputed from the start, and the end is inclusive. For example, 08:00 to
		// 09:00 every 30 minutes yields 08:00, 08:30 and 09:00.
		for (var i = 0; _timeListStart.AddMinutes(i * _timeListIntervalInMinutes) <= _timeListEnd; i++)
		{
			yield return new TimeEntry(_timeListStart.AddMinutes(i * _timeListIntervalInMinutes));
		}
	}

	public TimeEntry getClosestTimeEntry(DateTime pTimeValue)
	{
		if (pTimeValue == DateTime.MinValue)
			return null;
		// Moves the value onto the base day and drops the seconds.
		pTimeValue = new DateTime(2000, 1, 1, pTimeValue.Hour, pTimeValue.Minute, 0);
		// The clamp compares only hours. So 07:45 becomes the list start, while 22:30 with an end
		// of 22:00 is returned unchanged, because hour 22 is not greater than 22. This overload
		// does not round to the interval.
		if (pTimeValue.Hour < _timeListStart.Hour)
			return new TimeEntry(_timeListStart);
		if (pTimeValue.Hour > _timeListEnd.Hour)
			return new TimeEntry(_timeListEnd);
		return new TimeEntry(pTimeValue);
	}

	public TimeEntry getClosestTimeEntry(DateTime pTimeValue, int pBaseYear)
	{
		if (pTimeValue == DateTime.MinValue)
			return null;
		pTimeValue = new DateTime(pBaseYear, 1, 1, pTimeValue.Hour, pTimeValue.Minute, 0);
		// With a 30-minute interval, 10:10 rounds up to 10:30 and 10:45 rounds up to 11:00. 10:30
		// is left as it is, because it matches neither branch. The clamp after this uses the
		// rounded hour.
		if (pTimeValue.Minute != 0 && pTimeValue.Minute < _timeListIntervalInMinutes)
			pTimeValue = pTimeValue.AddMinutes(_timeListIntervalInMinutes - pTimeValue.Minute);
		if (pTimeValue.Minute != 0 && pTimeValue.Minute > _timeListIntervalInMinutes)
			pTimeValue = pTimeValue.AddMinutes(60 - pTimeValue.Minute);
		if (pTimeValue.Hour < _timeListStart.Hour)
			return new TimeEntry(_timeListStart);
		if (pTimeValue.Hour > _timeListEnd.Hour)
			return new TimeEntry(_timeListEnd);
		return new TimeEntry(pTimeValue);
	}

	/// <summary>
	/// CURRENT and any unknown value map to Custom.
	/// </summary>
	public static ActivityVO.ActivityTimeRangeType getActivityTimeRange(TimeRangeType pType)
	{
		switch (pType)
		{
			case TimeRangeType.Custom: return ActivityVO.ActivityTimeRangeType.Custom;
			case TimeRangeType.Morning: return ActivityVO.ActivityTimeRangeType.Morning;
			case TimeRangeType.Afternoon: return ActivityVO.ActivityTimeRangeType.Afternoon;
			case TimeRangeType.Day: return ActivityVO.ActivityTimeRangeType.Day;
			default: return ActivityVO.ActivityTimeRangeType.Custom;
		}
	}

	public static TimeRangeType mapActivityTimeRange(ActivityVO.ActivityTimeRangeType pType)
	{
		switch (pType)
		{
			case ActivityVO.ActivityTimeRangeType.Custom: return TimeRangeType.Custom;
			case ActivityVO.ActivityTimeRangeType.Morning: return TimeRangeType.Morning;
			case ActivityVO.ActivityTimeRangeType.Afternoon: return TimeRangeType.Afternoon;
			case ActivityVO.ActivityTimeRangeType.Day: return TimeRangeType.Day;
			default: return TimeRangeType.Custom;
		}
	}

	private void LoadTimes()
	{
		if (_timesLoaded)
			return;
		
		// Loads once for all instances. Later instances reuse the stored setting without another
		// lookup.
		if (_moduleSetting is null)
		{
			_moduleSetting = new PlannerModuleSetting();
			var bo = new ModuleSettingBO(_moduleSetting);
			bo.FindByKey(_moduleSetting.SettingsKey);
		}
		// MinValue, or -1 for the interval, means "not set", so only the values that are present
		// replace the defaults.
		if (_moduleSetting != null && _moduleSetting.IsLoaded)
		{
			if (_moduleSetting.ActivityTimeRangeTimeAfternoonStart != DateTime.MinValue)
				TimeAfternoonStart = _moduleSetting.ActivityTimeRangeTimeAfternoonStart;
			if (_moduleSetting.ActivityTimeRangeTimeAfternoonEnd != DateTime.MinValue)
				TimeAfternoonEnd = _moduleSetting.ActivityTimeRangeTimeAfternoonEnd;
			if (_moduleSetting.ActivityTimeRangeTimeMorningStart != DateTime.MinValue)
				TimeMorningStart = _moduleSetting.ActivityTimeRangeTimeMorningStart;
			if (_moduleSetting.ActivityTimeRangeTimeMorningEnd != DateTime.MinValue)
				TimeMorningEnd = _moduleSetting.ActivityTimeRangeTimeMorningEnd;
			if (_moduleSetting.ActivityTimeRangeTimeListStart != DateTime.MinValue)
				TimeListStart = _moduleSetting.ActivityTimeRangeTimeListStart;
			if (_moduleSetting.ActivityTimeRangeTimeListEnd != DateTime.MinValue)
				TimeListEnd = _moduleSetting.ActivityTimeRangeTimeListEnd;
			if (_moduleSetting.ActivityTimeRangeTimeListIntervalInMinutes != -1)
				TimeListIntervalInMinutes = _moduleSetting.ActivityTimeRangeTimeListIntervalInMinutes;
		}

		_timesLoaded = true;
	}

	#endregion Business Methods

	#region Embedded Classes

	public class TimeEntry
	{
		#region Constructors

		public TimeEntry(DateTime pTimeValue)
		{
			TimeValue = pTimeValue;
			// "HH:mm" gives a 24-hour caption such as 16:30.
			Caption = pTimeValue.Equals(DateTime.MinValue) ? " " : pTimeValue.ToString("HH:mm");
		}

		#endregion Constructors

		#region Properties

		public DateTime TimeValue { get; }

		public string Caption { get; }

		#endregion Properties
	}

	public enum TimeRangeType : byte
	{
		#region Values

		Custom = 0,
		Morning = 1,
		Afternoon = 2,
		Day = 3,
		/// <summary>
		/// Takes the value 4. Neither mapper converts it, so it becomes Custom when mapped.
		/// </summary>
		CURRENT

		#endregion Values
	}

	#endregion Embedded Classes
}
