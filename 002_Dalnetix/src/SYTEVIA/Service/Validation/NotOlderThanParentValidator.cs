/*
 * Accepts a sign date on or after the parent's date, so the same day passes.
 */
using System;

namespace Dalnetix.SYTEVIA.Service.Validation
{
    public class NotOlderThanParentValidator : BaseParentDateValidator
    {
        protected override bool Validate(Guid contractId, DateTime signDate, Guid parentId, DateTime parentSignDate)
        {
            return parentSignDate <= signDate;
        }
    }
}
