/*
 * Blocks edits to an activity whose stored date falls in the current month or earlier, unless an
 * exemption applies. The exemptions are: the activity is being closed, it is new (empty Id), it is
 * already closed, or the user holds SuperUserRole. In every other case the stored activity is
 * loaded and its DateFrom is compared with the last day of this month. The outcome is passed to
 * ProcessActions before being returned.
 */
using System;
using Serilog;
using Dalnetix.Security.Service.Contract;
using Spring.Validation;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class NoEditOfPlannedValidator : BaseValidator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<NoEditOfPlannedValidator>();
        public string SuperUserRole { get; set; }

        public ISecurityService SecurityService { get; set;}

        public IManageActivityService ManageActivityService { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool result = false;
            bool isClosing = false;
            // If IsClosing is present, it must hold a bool, or the cast throws.
            if(contextParams.ContainsKey("IsClosing")) {
                isClosing = (bool)contextParams["IsClosing"];
            }

            if (isClosing) {
                result = true;
            }

            var act = validationContext as ActivityDto;
            if (act.Id == Guid.Empty) {
                result = true;
            }

            if (act.IsClosed) {
                result = true;
            }

            if(SecurityService.IsUserInRole(SuperUserRole)) {
                result = true;
            }

            if(!result) {
                // The stored DateFrom is checked, not the incoming one, so moving a past activity
                // into a later month is still blocked.
                var activity = AsyncHelpers.RunSync(() => ManageActivityService.GetActivityDetailAsync(act.Id, false));
                if (activity != null) {
                    // If today is in month M, this is the first day of M+1. Subtracting a day
                    // gives the last day of M, and any stored DateFrom on or before it is
                    // rejected.
                    var firstDayOfNextMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
                    if (activity.DateFrom.Date <= firstDayOfNextMonth.AddDays(-1)) {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    // An activity that can no longer be found is allowed through.
                    result = true;
                }
            }

            ProcessActions(result, validationContext, contextParams, errors);

            return result;
        }
    }
}
