/*
 * Requires the sign date to be at least DaysFromSignature days after the parent's date. With 30
 * days and a parent date of 1 Mar, 31 Mar passes and 30 Mar fails.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Validation;
using Dalnetix.Core.Dao;
using System;

namespace Dalnetix.SYTEVIA.Service.Validation;
public class MinimalPeriodValidator : BaseParentDateValidator
{
    protected int DaysFromSignature { get; set; }

    protected override bool Validate(Guid contractId, DateTime signDate, Guid parentId, DateTime parentSignDate)
    {
        return parentSignDate.AddDays(DaysFromSignature) <= signDate;
    }
}
