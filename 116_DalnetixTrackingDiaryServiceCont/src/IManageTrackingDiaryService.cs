/*
 * Declares the diary operations: reading a user's cars, reading and updating entries and single
 * values for a car and date, and computing default values for fields.
 */
namespace Dalnetix.TrackingDiary.Service.Contract
{
    using System;
    using System.Collections.Generic;
    using Dto;

    public interface IManageTrackingDiaryService
    {
        TrackingValueDto UpdateTrackingValue(Guid carid, DateTime date, TrackingValueDto valdto);

        /// <summary>
        /// validForDateOnly defaults to true, so callers that omit it pass true.
        /// </summary>
        IList<CarDto> GetUserCars(Guid userId, DateTime date, bool validForDateOnly = true);

        /// <summary>
        /// Both load flags default to true when omitted.
        /// </summary>
        TrackingEntryDto GetTrackingEntry(DateTime date, Guid carId, bool loadDiary = true, bool loadValues = true);

        TrackingEntryDto Update(Guid carId, DateTime date, TrackingEntryDto dto);

        IList<TrackingEntryDto> GetTrackingEntries(DateTime dateFrom, DateTime dateTo, Guid userId);

        IDictionary<string, string> GetDefaultValues(Guid carId, DateTime date, Guid userId, IEnumerable<TDFieldDto> fields);
    }
}
