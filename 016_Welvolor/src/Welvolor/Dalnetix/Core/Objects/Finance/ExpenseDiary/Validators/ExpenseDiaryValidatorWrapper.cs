/*
 * Adapts a Spring.Validation validator so that rules written against the expense-diary service
 * contract can check an EntryBO. When the When condition holds, the entry's values are copied into
 * an EdEntryDto, the inner Validator checks that DTO, and the configured actions run with the
 * result and the original entry. Validator has to be assigned before Validate reaches an EntryBO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Spring.Validation;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Validators
{
    public class ExpenseDiaryValidatorWrapper : BaseValidator
    {
        #region Properties

        /// <summary>
        /// The inner validator that receives the EdEntryDto instead of the business object.
        /// </summary>
        protected BaseValidator Validator { get; set; }

        #endregion

        #region Methods

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            // Starts as true, so a validation skipped by EvaluateWhen counts as passed.
            bool retVal = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                // A context that is not an EntryBO fails at once, without running the inner
                // validator or ProcessActions.
                if (!(validationContext is EntryBO voToValidate)) return false;
                EntryVO entry = voToValidate.Values;
                // New entries get Guid.Empty as Id. Diary status maps as follows:
                // Rewrite→Reopened, Upload→Open, OpenedRevision→Rejected, any other→Closed. Entry
                // status maps as follows: Added→New, Unprocessed→Reopened, Reviewed→Accepted,
                // Rejected→Rejected, ExportedToSAP→Exporter, Deleted→Deleted, Archived→Archived,
                // any other→New. A NaN VAT becomes 0. Null cost center, cost-center list, payment
                // type, geo unit or targets stay null. A target's Type is 10 when it references a
                // PersonVO and 12 otherwise, and its TargetId is Guid.Empty when it references
                // nothing.
                EdEntryDto dto = 
                    new EdEntryDto
                    {
                        Id = entry.IsNew ? Guid.Empty : entry.Id,
                        Amount = (decimal)entry.Amount,
                        Owner = new UserDto(entry.Diary.Owner.Id){ Name = entry.Diary.Owner.UserName },
                        DiaryId = entry.Diary.Id,
                        DiaryState = 
                            (entry.Diary.Status == DiaryVO.DiaryStatus.Rewrite ? DiaryStatus.Reopened :
                            (entry.Diary.Status == DiaryVO.DiaryStatus.Upload ? DiaryStatus.Open :
                            (entry.Diary.Status == DiaryVO.DiaryStatus.OpenedRevision ? DiaryStatus.Rejected
                            : DiaryStatus.Closed))),
                        Date = entry.Date,
                        Type = new DramerexTypeDto(entry.Type.Id)
                        {
                            Name = entry.Type.TypeName,
                            Key = entry.Type.TypeKey
                        },
                        Status =
                        entry.Status == EntryVO.EntryStatus.Added ? EntryState.New :
                        (entry.Status == EntryVO.EntryStatus.Unprocessed ? EntryState.Reopened
                        : (entry.Status == EntryVO.EntryStatus.Reviewed ? EntryState.Accepted : 
                        (entry.Status == EntryVO.EntryStatus.Rejected ? EntryState.Rejected :
                        (entry.Status == EntryVO.EntryStatus.ExportedToSAP  ? EntryState.Exporter 
                        : (entry.Status == EntryVO.EntryStatus.Deleted ? EntryState.Deleted 
                        : (entry.Status == EntryVO.EntryStatus.Archived ? EntryState.Archived
                        : EntryState.New)))))),
                        No = entry.No,
                        Currency = entry.Currency,

                        CostCenter = entry.CostCenter == null ? null :
                        new Dalnetix.Common.Service.Contract.Dto.CostCenterDto()
                        {
                            Id = entry.CostCenter.Id,
                            Name = entry.CostCenter.Caption,
                            No = entry.CostCenter.No,
                            CcGroupNo = entry.CostCenter.Group.No,
                            CcGroupName = entry.CostCenter.Group.DisplayName
                        },
                        CostCenters = entry.CostCentersList ==  null ? null :
                        new List<Dalnetix.Common.Service.Contract.Dto.CostCenterDto>(entry.CostCentersList
                        .Select(c =>
                        new Dalnetix.Common.Service.Contract.Dto.CostCenterDto()
                        {
                            Id = c.Id,
                            Name = c.CostCenter.Caption,
                            No = c.CostCenter.No,
                            CcGroupNo = c.CostCenter.Group.No,
                            CcGroupName = c.CostCenter.Group.DisplayName
                        })),
                        Description = entry.Description,
                        RevisionNote = entry.ReviewNote,
                        Vat = double.IsNaN(entry.VAT) ? 0m : (decimal)entry.VAT,
                        AmountNet = (decimal)entry.AmountNet,
                        AmountGross = (decimal)entry.AmountGross,
                        UseGrossAmt = (entry.UseGrossAmount ? 1 : 0),
                        InVoiceNo = entry.InvoiceNo,
                        InVoiceDate = entry.InvoiceDate,
                        SupplNo = entry.SupplierNo,
                        AmountVat = (decimal)entry.AmountVAT,
                        ReviewDate = entry.ReviewDate,
                        SapAccount = entry.SapAccount,
                        PaidVisa = entry.PaidVisa,
                        PaymentType = entry.PaymentType == null ? null
                        : new DramerexTypeDto(entry.PaymentType.Id)
                        {
                            Name = entry.PaymentType.TypeName,
                            Key = entry.PaymentType.TypeKey
                        },
                        GeoUnit = entry.GeoUnit == null ? null
                        : new GeoUnitDto()
                        {
                            Id = entry.GeoUnit.Id,
                            Name = entry.GeoUnit.GeoUnitName
                        },
                        Supplier = entry.Supplier,
                        Targets = entry.Targets == null ? null :
                        new List<EdEntryTargetDto>(entry.Targets.Select(t =>
                        new EdEntryTargetDto()
                        {
                            Id = t.Id,
                            TargetId = t.ReferencedObject?.Id ?? Guid.Empty,
                            Name = t.Name,
                            Ico = t.Ico,
                            Type =
                                t.ReferencedObject is TelsaVio.Core.Values.PersonVO ? 10 :
                                12
                        }))
                    };
                // The inner validator adds its messages to the same errors collection and gets the
                // same context parameters.
                retVal = Validator.Validate(dto, contextParams, errors);

                // Actions get the original EntryBO as their context, not the DTO, together with
                // the inner validator's result.
                ProcessActions(retVal, validationContext, contextParams, errors);
            }
            return retVal;


        }


        #endregion
    }

}
