/*
 * Enforces a per-user yearly cap on activities of configured types. It only acts when the
 * ActivityDto's type has a settings entry. It then fetches the owner's activities in the calendar
 * year of DateFrom, keeps those in accepted states, and counts them per type, including the
 * activity itself. Each count is compared with a number stored in a user profile keyed by year and
 * type. The first failed lookup or exceeded cap adds an error and returns false.
 */
using System;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.ModuleSettings;
using Serilog;
using Spring.Validation;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class MaxYearLimitValidator : IValidator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<MaxYearLimitValidator>();
        public IManageActivityService ActivityService { get; set; }

        public IUniversalProfilesService UniversalProfilesService { get; set; }

        public ISettingsProvider<MaxYearLimitValidationSettingDto> SettingsProvider { get; set; }

        /// <summary>
        /// Context parameters are ignored; the call goes straight to the two-argument overload.
        /// </summary>
        public bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            return Validate(objectToValidate, errors);
        }

        public bool Validate(object objectToValidate, IValidationErrors errors)
        {
            if (objectToValidate == null)
            {
                throw new ArgumentNullException(nameof(objectToValidate));
            }

            var dto = objectToValidate as ActivityDto;
            if (dto == null)
            {
                throw new ArgumentOutOfRangeException(nameof(objectToValidate), objectToValidate.GetType(),
                    "Expects ActivityDto");
            }

            // Only the first entry whose ValidatedTypeId matches is used, so later duplicate
            // entries in settings have no effect.
            var currentValidation = SettingsProvider.Settings.CheckedActivityTypes.FirstOrDefault(t => t.ValidatedTypeId == dto.ActivityTypeId);

            if (currentValidation == null)
            {
                Log.Debug("Validation for type {0} is not turned on", dto.ActivityTypeId);
                return true; // no value == no check
            }

            // The year comes from DateFrom alone, so an activity that spans New Year is counted in
            // its starting year.
            var year = dto.DateFrom.Year;

            // The page size int.MaxValue asks for every match in a single page, so no count is
            // lost to paging.
            var result = ActivityService.SearchWithPaging(new DateTime(year, 1, 1), new DateTime(year, 12, 31), dto.OwnerId,
                    currentValidation.CheckedTypeIds, null, false, new PagingInfoDto(0, int.MaxValue), new SortingInfoDto(null, SortDirection.Ascending));

            // Filter activities by accepted states, group them by type and count them
            var dict = result.CurrentData.Where(a => a.Id != dto.Id && a.FSMState != null &&
                    SettingsProvider.Settings.AcceptedStateIds.Contains(a.FSMState.Id))
                .GroupBy(a => a.ActivityTypeId)
                .ToDictionary(g => g.Key, g => g.Count());

            // Add Current CR
            if (currentValidation.CheckedTypeIds.Contains(dto.ActivityTypeId))
            {
                // The activity itself was dropped from the search results by Id and is added back
                // here once. Editing a stored activity therefore never counts it twice, and it
                // counts whatever its own state is. Example: two accepted activities of the type
                // plus this one gives a count of 3.
                if (dict.ContainsKey(dto.ActivityTypeId))
                {
                    dict[dto.ActivityTypeId]++;
                }
                else
                {
                    dict.Add(dto.ActivityTypeId, 1);
                }
            }

            foreach (var item in dict)
            {
                // The type comes from the enumeration table. If it is missing, the whole
                // validation fails instead of skipping that type.
                var type =
                    AbstractEnumerationTable<ActivityTypeDetails, ActivityTypeDetailDto>.ET[
                        item.Key];
                if (type == null)
                {
                    var msg = "Can't find activity type with ID: " + item.Key;
                    Log.Warning(msg);
                    errors.AddError(msg, null);
                    return false;
                }

                // For year Y and type key K, the profile key is MAX_YEAR_Y_K, so each year needs
                // its own profiles.
                var profileKey = $"MAX_YEAR_{year}_{type.Key}";
                var profile = UniversalProfilesService.FindByKey(UpGroupType.User, profileKey);
                if (profile == null)
                {
                    var msg = $"User profile with key {profileKey} was not found";
                    Log.Warning(msg);
                    errors.AddError(msg, null);
                    return false;
                }
                // Only the first item the owner has for that profile is used as the cap.
                var value = UniversalProfilesService.GetItems(dto.OwnerId, null, profile.Id).FirstOrDefault();
                if (value == null)
                {
                    var msg = $"User id: {dto.OwnerId} has no user value for profile: {profile.Id}";
                    Log.Warning(msg);
                    errors.AddError(msg, null);
                    return false;
                }

                // NumberStyles.Any with the invariant culture accepts forms such as "5", " 5.0 "
                // or "1,000", which parses as 1000.
                if (!decimal.TryParse(value.Value, System.Globalization.NumberStyles.Any, 
                    System.Globalization.CultureInfo.InvariantCulture, out var dValue))
                {
                    var msg = $"Value: {value.Value} for profile id: {profile.Id} for user id: {dto.OwnerId} is not valid number";
                    Log.Warning(msg);
                    errors.AddError(msg, null);
                    return false;
                }


                // The cap is inclusive: with a value of 3, a count of 3 passes and 4 fails. The
                // log gets the detailed message, while the error list gets the configured
                // ErrorMessage.
                if (dValue < item.Value)
                {
                    var msg = $"Activity count {item.Value} exceeds value: {value.Value} for profile id: {profile.Id} for user id: {dto.OwnerId}";
                    Log.Warning(msg);
                    errors.AddError(currentValidation.ErrorMessage, null);
                    return false;
                }
            }

            // Reached when every counted type is within its cap. This also happens when nothing
            // was counted at all.
            return true;
        }
    }
}
