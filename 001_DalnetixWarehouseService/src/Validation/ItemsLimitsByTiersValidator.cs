/*
 * Caps the monthly stock-out amount for a target. The cap comes from a tier value read through the
 * dynamic values service with a person or institution profile id and matched against the
 * configured limit lists. A whole transaction (TransactionEntryDto) passes when the month's
 * recorded stock-out total plus its own item amounts stays within the cap. A single item
 * (TransactionItemWithTargetDto) has its Amount and MaxAmount clamped to the remaining allowance
 * and reports an error or a warning. The closingDay field carries the "NEXT_STATE" flag from the
 * public Validate into the one-argument Validate, so it is reset on every public call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service.Contract.Settings;
using Dalnetix.Warehouse.Service.Settings;
using Dalnetix.Validation.Service.Contract;
using Spring.Context;
using Spring.Expressions;
using Spring.Validation;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.ET;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Warehouse.Service.Validation
{
  public class ItemsLimitsByTiersValidator : BaseSimpleValidator
  {
    /// <summary>
    /// When true, the current transaction's own item amounts are left out of the comparison against
    /// the cap.
    /// </summary>
    private bool closingDay = false;

    #region service dependencies
    public ItemsLimitsByTiersValidatorSettingsProvider SettingsProvider { get; set; }
    public IWarehouseTransactionDao WarehouseTransactionDao { get; set; }
    public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }
    #endregion

    /// <summary>
    /// These four properties read SettingsProvider.Settings on every access, so changed settings
    /// take effect on the next validation.
    /// </summary>
    private Guid personProfileId => SettingsProvider.Settings.PersonProfileId;

    private Guid institutionProfileId => SettingsProvider.Settings.InstitutionProfileId;

    private IList<ItemLimitsForProfileValue> personLimits => SettingsProvider.Settings.PersonLimits;

    private IList<ItemLimitsForProfileValue> institutionLimits => SettingsProvider.Settings.InstitutionLimits;

    /// <summary>
    /// Routes by context type: a TransactionEntryDto takes the whole-transaction check, anything
    /// else the item check, gated by the When condition.
    /// </summary>
    public override bool Validate(object validationContext,
          IDictionary<string, object> contextParams, IValidationErrors errors)
    {
      closingDay = false;
      if (validationContext is TransactionEntryDto)
      {
        object value;
        // Only the presence of the key matters; its value is ignored.
        if (contextParams != null && contextParams.TryGetValue("NEXT_STATE", out value))
        {
          closingDay = true;
        }
        bool result = Validate(validationContext);
        if (!result)
          errors.AddError("error", new ErrorMessage(WHSR.error_WH_amount_exceeded));
        return result;
      }

      if (EvaluateWhen(validationContext, contextParams))
      {
        object value = false;
        bool warning = false;
        TransactionItemDto itemdto = null;
        // Only a stored true bool turns errors into warnings; any other value keeps the "error"
        // key.
        if (contextParams != null &&
                contextParams.TryGetValue("WarningOnly", out value) &&
                (value as bool?).GetValueOrDefault())
        {
          warning = true;
        }
        if (contextParams != null &&
                contextParams.TryGetValue("TrnItem", out value))
        {
          itemdto = value as TransactionItemDto;
        }
        return Validate(validationContext, warning, itemdto, errors);
      }
      return true;
    }

    protected bool Validate(object validationContext, bool warning,
          TransactionItemDto itemdto, IValidationErrors errors)
    {
      TransactionItemWithTargetDto dto = validationContext as TransactionItemWithTargetDto;

      int maxSamples = MaxSamplesAmount(dto.Type, dto.TargetId);
      int allTransactions = SumAllTransactionItemsAmountForTarget(dto.TargetId, dto.TransferDate);
      // Example: cap 10 and 7 already issued this month gives MaxAmount 3; with no tier or limit
      // found the cap is 0, so MaxAmount is 0.
      if (maxSamples != 0)
      {
        if (allTransactions < maxSamples)
        {
          dto.Item.MaxAmount = (maxSamples - allTransactions);
        }
        else
          dto.Item.MaxAmount = 0;
      }
      else
        dto.Item.MaxAmount = 0;

      // An amount above the allowance is cut down to it, and a smaller amount lowers MaxAmount to
      // match, so with a value both end equal.
      if (dto.Item.Amount > dto.Item.MaxAmount)
        dto.Item.Amount = dto.Item.MaxAmount; 
      else if (dto.Item.Amount < dto.Item.MaxAmount)
        dto.Item.MaxAmount = dto.Item.Amount;

      var valid = false;
      // After clamping, a positive or zero amount passes, whatever the cap; a negative amount
      // falls to the last branch and fails.
      if (dto.Item.Amount > 0)
      {
        valid = true;
      }
      else if (dto.Item.Amount == 0 && maxSamples == 0)
      {
        valid = true;
      }
      else if (dto.Item.Amount == 0)
      {
        valid = true;
      }
      else
      {
        valid = false;
      }
      
      // A negative month total fails the item regardless of its amount.
      if (allTransactions < 0)
      {
        valid = false;
      }
      
      if (!valid)
      {
        var key = "error";
        if (warning)
          key = "warning";
        errors.AddError(key, new ErrorMessage("error.item.invalid"));
      }

      return valid;
    }

    protected override bool Validate(object objectToValidate)
    {
      TransactionEntryDto trnDto = objectToValidate as TransactionEntryDto;
      // An empty TargetId is filled from Targets only when there is exactly one; none or several
      // fail. The filled id is written back into the dto.
      if (trnDto.TargetId == Guid.Empty)
      {
        if (trnDto.Targets == null || trnDto.Targets.Count > 1 || trnDto.Targets.Count == 0)
          return false;
        else
          trnDto.TargetId = trnDto.Targets.First().Id;
      }

      int maxSamples = MaxSamplesAmount(trnDto.Type, trnDto.TargetId);
      int allTransactions = SumAllTransactionItemsAmountForTarget(trnDto.TargetId, trnDto.TransferDate ?? trnDto.CreateDate);
      int transactionAmount = 0;
      if (!closingDay)
      {
        // The cast drops any fraction of the summed amounts.
        transactionAmount = (int)trnDto.Items.Sum(x => x.Amount ?? 0);
      }
      // Example: cap 10, 6 issued this month, items 3 and 2 gives 11, which fails. With a cap of
      // 0, any positive amount fails.
      return ((allTransactions + transactionAmount) <= maxSamples);
    }

    /// <summary>
    /// Returns 0 when the type is neither person nor institution, when no tier value exists for the
    /// target, or when no limit entry matches it.
    /// </summary>
    private int MaxSamplesAmount(TransactionType type, Guid targetId)
    {
      IList<DFItemValueDto> tier = new List<DFItemValueDto>();
      int maxSamples=0;
      if (type == TransactionType.ToPerson)
      {
        tier = MaintainDynamicValuesService.GetValue(personProfileId, targetId, default(Guid?), default(DateTime?), default(Guid?), true, true, false, false, false);
        if (tier.Count > 0)
        {
          // Only the first value of the first tier entry is compared with each limit's
          // ProfileValue; the first match supplies the cap.
          maxSamples = personLimits.Where(x => x.ProfileValue == tier.FirstOrDefault().Values.FirstOrDefault())
               .Select(c => c.MaxAmount).FirstOrDefault();
        }
      }
      else if (type == TransactionType.ToInstitution)
      {
        tier = MaintainDynamicValuesService.GetValue(institutionProfileId, targetId, default(Guid?), default(DateTime?), default(Guid?), true, true, false, false, false);
        if (tier.Count > 0)
        {
          maxSamples = institutionLimits.Where(x => x.ProfileValue == tier.FirstOrDefault().Values.FirstOrDefault())
               .Select(c => c.MaxAmount).FirstOrDefault();
        }
      }

      return maxSamples;
    }

    /// <summary>
    /// Sums the item amounts of stock-out transactions for the target between the first and last
    /// day of the transfer date's month. The operation code is matched case-insensitively against
    /// the StockOut key.
    /// </summary>
    private int SumAllTransactionItemsAmountForTarget(Guid targetId, DateTime transferDate)
    {
      DateTime trndate = transferDate;
      DateTime dff = new DateTime(trndate.Year, trndate.Month, 1);
      DateTime dft = new DateTime(trndate.Year, trndate.Month, DateTime.DaysInMonth(trndate.Year, trndate.Month));
      var totalAmount = WarehouseTransactionDao.SearchWithPaging(
            dff,
            dft,
            targetId,
            null, 0, 0, "CreateDate", SortDirection.Ascending, null, null)
            .CurrentData
            .ToList()
            .Where(y => y.Operation.Code.Equals(OperationTypes.StockOut.Key, StringComparison.InvariantCultureIgnoreCase))
            .Sum(x => x.Items.Sum(i => i.Amount));

      // The sum is 0, not null, when nothing matches; the cast drops any fraction.
      return (int)totalAmount.Value;
    }
  }
}
