/*
 * Accepts a sign date on the day and month after the parent's date, in any year.
 */
using System;

namespace Dalnetix.SYTEVIA.Service.Validation
{
    public class DayAfterLastAnniversaryValidator : BaseParentDateValidator
    {
        protected override bool Validate(Guid contractId, DateTime signDate, Guid parentId, DateTime parentSignDate)
        {
            // Adding the day first handles month and year ends: 31 Dec accepts 1 Jan.
            var parentAnniversary = parentSignDate.AddDays(1);
            return parentAnniversary.Day == signDate.Day && parentAnniversary.Month == signDate.Month;
        }
    }
}
