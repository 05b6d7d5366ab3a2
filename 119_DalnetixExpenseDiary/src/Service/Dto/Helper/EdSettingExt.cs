/*
 * Copies an expense diary module's settings into the DTO the service hands out. Each stored type
 * key, whether single or in a list, is turned into its entry from the shared expense, income or
 * payment type tables, and the flags and counts are copied as they are.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using System.Linq;

namespace Dalnetix.ExpenseDiary.Service.Dto.Helper
{
  public static class EdSettingExt
  {
    /// <summary>
    /// A null obj, or a null key collection, fails at once through member access or LINQ's Select
    /// argument check. Every list is rebuilt with ToList, so the DTO never shares a collection with
    /// obj.
    /// </summary>
    public static EdModuleSettingDto CreateDto(this EdModuleSetting obj)
    {
      // Watch the renamed pairs: PaymentTypeTakenAsCash and PaymentTypeTakenAsMoneyTransfer fill
      // Cash and MoneyTransfer, DisableGeounitForExpenseType fills DisableGeounitForExpenseTypes,
      // and ShowState fills ShowStatus.
      return new EdModuleSettingDto()
      {
        TrackingDiaryEnabled = obj.TrackingDiaryEnabled,
        CarRelatedExpenseTypes = obj.CarRelatedExpTypes.Select(x => EdEntryExpTypes.ET[x]).ToList(),
        DefaultPaymentType = PaymentTypes.ET[obj.DefaultPaymentType],
        DefaultIncomeType = EdEntryIncTypes.ET[obj.DefaultIncomeType],
        DefaultExpenseType = EdEntryExpTypes.ET[obj.DefaultExpenseType],
        HiddenExpenseTypes = obj.HiddenExpenseTypes.Select(x => EdEntryExpTypes.ET[x]).ToList(),
        ManagerOnlyExpenseTypes = obj.ManagerOnlyExpenseTypes.Select(x => EdEntryExpTypes.ET[x]).ToList(),
        ShowDueDate = obj.ShowDueDate,
        ShowInvoiceNumber = obj.ShowInvoiceNumber,
        ShowInvoiceNumberOnCash = obj.ShowInvoiceNumberOnCash,
        Cash = obj.PaymentTypeTakenAsCash.Select(x => PaymentTypes.ET[x]).ToList(),
        MoneyTransfer = obj.PaymentTypeTakenAsMoneyTransfer.Select(x => PaymentTypes.ET[x]).ToList(),
        ShowPaymentType = obj.ShowPaymentType,
        CreateMirrorIncome = obj.CreateMirrorIncome,
        MirrorIncomeType = EdEntryIncTypes.ET[obj.MirrorIncomeType],
        ShowGeounit = obj.ShowGeounit,
        GeounitIsMandatory = obj.GeounitIsMandatory,
        DisableGeounitForExpenseTypes = obj.DisableGeounitForExpenseType.Select(x => EdEntryExpTypes.ET[x]).ToList(),
        PeriodHistoryCount = obj.PeriodHistoryCount,
        ShowSupplierName = obj.ShowSupplierName,
        IsMandatorySupplierName = obj.IsMandatorySupplierName,
        ShowApproved = obj.ShowApproved,
        ShowApprovedBy = obj.ShowApprovedBy,
        ShowApprovedDate = obj.ShowApprovedDate,
        ShowReviewedBy = obj.ShowReviewedBy,
        ShowReviewedDate = obj.ShowReviewedDate,
        ShowReviewedNote = obj.ShowReviewedNote,

        ShowStatus = obj.ShowState
      };
    }
  }
}
