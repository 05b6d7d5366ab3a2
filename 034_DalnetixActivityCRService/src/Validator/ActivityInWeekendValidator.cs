using System;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator
{
	/// <summary>
	/// Checkes that activity date is not in weekend. If is, fails.
	/// </summary>
	public class ActivityInWeekendValidator : BaseSimpleValidator
	{
		public PlannerSettingsProvider PlannerSettingsProvider { get; set; }
		public ActivityInWeekendSettingsProvider SettingsProvider { get; set; }
		public ICalendarService CalendarService { get; set; }  
		public ICalendarDao CalendarDao { get; set; }

		/// <summary>
		/// Fails when any day from DateFrom to DateTo, both by date only and inclusive, is
		/// non-working, holiday or vacation. A non-ActivityDto input throws.
		/// </summary>
		protected override bool Validate(object objectToValidate)
		{
			// is testing enabled
			if(!PlannerSettingsProvider.Settings.ValidateActivityInWeekend)
			{
				return true;
			}

			var activity = objectToValidate as ActivityDto;
			var ignoreActivityIds = SettingsProvider.Settings.IgnoreActivityIds;

			// can activity type is ignored
			if(ignoreActivityIds != null && ignoreActivityIds.ToList().Contains(activity.ActivityTypeId))
				return true;

			// compare from date and to date
			var dateFrom = activity.DateFrom.Date;
			// do-while checks DateFrom even when DateTo lies before it, so at least one day is
			// always tested.
			do
			{
				// get calendar item with date
				var calendar = CalendarDao.FindByDate(dateFrom);

				// is working day
				var isWorkingDay = CalendarService.IsWorkingDay(dateFrom);

				// is not working day or is holiday or is vacation
				if( !isWorkingDay
					|| (calendar != null && (calendar.IsHoliday > 0 || calendar.IsVacation > 0))
				) 
				{
					return false;
				}

				dateFrom = dateFrom.AddDays(1);
			}
			while(dateFrom <= activity.DateTo.Date);

			return true;
		}
	}
}
