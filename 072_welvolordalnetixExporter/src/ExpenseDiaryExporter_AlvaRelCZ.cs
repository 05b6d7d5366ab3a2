/*
 * Builds an Excel expense report for one diary: the header gets the owner's name, the period title
 * and the end date, and the first sheet gets per-product sales counts and one decimal total. The
 * total lives in pausalPlusMimorad and is built up across the overrides. ExcelExportFillHeader
 * resets it and applies three user profile values. ExcelExportFillEDEntries adds net sums of
 * chosen expense types, and ExcelExportAddTrackingDiaryExport adds fuel costs and subtracts their
 * private-kilometre share. ExcelFinishWorkwook writes the total, so the header override must run
 * before the other three or their additions are lost.
 */
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Dalnetix.Core;
using TelsaVio.Core.Objects.StaticLists;
using dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Syncfusion.XlsIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace welvolor.dalnetix.Exporter
{
  public class ExpenseDiaryExporter_AlvaRelCZ : ExpenseDiaryExporter
  {
    /// <summary>
    /// Running total written to position (21, 3) of the first sheet. It is zeroed in
    /// ExcelExportFillHeader and changed by every later export override.
    /// </summary>
    private decimal pausalPlusMimorad;
    /// <summary>
    /// Tracking diaries of the owner's cars that have at least one business or private km value in
    /// the period. Non-spare cars come first, and only the first diary is used.
    /// </summary>
    private List<TrackingDiaryBO> _trackingDiaries;
    private List<CarAndDriverVO> _cars;
    private TrackingConfigBO _trackingConfig;

    public ExpenseDiaryExporter_AlvaRelCZ(
      DiaryBO diary,
      TelsaVio.Core.Objects.SystemInfoBO info,
      string templatePath,
      CurrencyVO pri,
      CurrencyVO sec,
      ExpenseDiaryModuleSetting pMS,
      global::dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting pTDMS,
      string pOutputFile,
      welvolor.dalnetix.Core.Values.PrintTemplateVO templateName)
      : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
    {
      // Cars, tracking config and tracking diaries are loaded once here, before any export
      // override runs. This relies on the base constructor having already set Diary.
      InitializeTracking();
    }

    /// <summary>
    /// If VAT is a real number, the stored AmountNet is used. Otherwise the net amount is derived
    /// from the gross amount and the type's default VAT percent; for example, Amount 121 with
    /// DefaultVAT 21 gives 121 / 1.21 = 100.
    /// </summary>
    private static double? GetNetAmount(EntryVO x)
    {
      if (!double.IsNaN(x.VAT))
        return x.AmountNet;
      return x.Amount / (1.0 + x.Type.ExpenseTypeDetail.DefaultVAT / 100.0);
    }

    protected override void ExcelExportFillHeader(IRange cells)
    {
      // Loads the owner's person record when it is missing, because PrintName here and Person.Id
      // in the sales filter both dereference it.
      if (Diary.Values.Owner.Person == null)
      {
        UserBO pBO = new UserBO(Diary.Values.Owner);
        pBO.ensureLoaded(true, true);
        pBO.EnsurePersonLoaded();
      }
      // Resets the total, so a second run of the export on the same instance does not carry over
      // the previous sum.
      this.pausalPlusMimorad = new Decimal();
      // Owner name, period title and period end date go to positions (3,2), (4,2) and (23,5) of
      // the header range.
      CommonXlsServices.CellSetValue(cells, 3, 2, (object) Diary.Values.Owner.Person.PrintName, false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(cells, 4, 2, (object) Diary.Values.Period.Title, false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(cells, 23, 5, (object) Diary.Values.Period.DateEnd.Date, false, CommonXlsServices.ExcelDataFormat.Unknown);
      Decimal result1;
      // A missing or unparsable profile value leaves result at 0, so it adds nothing. Commas become
      // dots and values are parsed with the invariant culture, so "1500,5" and "1500.5" both parse.
      Decimal.TryParse(welvolor.dalnetix.Core.Objects.UserProfileValueBO.GetValueForTargetAndItemKey("UP_AUTO", welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE, new Guid?(), Diary.Values.Owner, (welvolor.dalnetix.Core.Values.PeriodVO) null)?.Value?.Replace(",", "."), System.Globalization.NumberStyles.Any, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out result1);
      this.pausalPlusMimorad += result1;
      Decimal result2;
      Decimal.TryParse(welvolor.dalnetix.Core.Objects.UserProfileValueBO.GetValueForTargetAndItemKey("UP_TELEFON", welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE, new Guid?(), Diary.Values.Owner, (welvolor.dalnetix.Core.Values.PeriodVO) null)?.Value?.Replace(",", "."), System.Globalization.NumberStyles.Any, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out result2);
      // The phone value is subtracted while the other two are added. For example, UP_AUTO 1000,
      // UP_TELEFON 200 and UP_PRIPLATKY 50 give 850.
      this.pausalPlusMimorad -= result2;
      Decimal result3;
      Decimal.TryParse(welvolor.dalnetix.Core.Objects.UserProfileValueBO.GetValueForTargetAndItemKey("UP_PRIPLATKY", welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE, new Guid?(), Diary.Values.Owner, (welvolor.dalnetix.Core.Values.PeriodVO) null)?.Value?.Replace(",", "."), System.Globalization.NumberStyles.Any, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out result3);
      this.pausalPlusMimorad += result3;
    }

    protected override void ExcelExportFillEDEntries(IWorkbook wb)
    {
      IWorksheet sheet = wb.Worksheets[0];
      // Rejected and deleted entries are dropped; every other status counts toward the sums below.
      List<EntryVO> list1 = Enumerable.ToList<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) Diary.DiaryEntries, (Func<EntryVO, bool>) (e =>
      {
        if (e.Status != EntryVO.EntryStatus.Rejected)
          return e.Status != EntryVO.EntryStatus.Deleted;
        return false;
      })));
      // Sum over double? skips null values and returns 0 for no matching entries, so
      // GetValueOrDefault only guards the nullable type.
      double? nullable1 = Enumerable.Sum<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) list1, (Func<EntryVO, bool>) (x => x.Type.TypeKey == "EXP_ACC")), new Func<EntryVO, double?>(GetNetAmount));
      double? nullable2 = nullable1;
      this.pausalPlusMimorad += Convert.ToDecimal(nullable2.GetValueOrDefault());
      double? nullable3 = Enumerable.Sum<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) list1, (Func<EntryVO, bool>) (x => x.Type.TypeKey == "EXP_CARWASHCASH" || x.Type.TypeKey == "EXP_CARCASH" || x.Type.TypeKey == "EXP_CARWASHCARD")), new Func<EntryVO, double?>(GetNetAmount));
      nullable2 = nullable3;
      this.pausalPlusMimorad += Convert.ToDecimal(nullable2.GetValueOrDefault());
      double? nullable4 = Enumerable.Sum<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) list1, (Func<EntryVO, bool>) (x => x.Type.TypeKey == "EXP_POST")), new Func<EntryVO, double?>(GetNetAmount));
      nullable2 = nullable4;
      this.pausalPlusMimorad += Convert.ToDecimal(nullable2.GetValueOrDefault());
      // Refreshment entries, like EXP_REPRE below, add their gross Amount rather than the net
      // amount from GetNetAmount.
      double num1 = Enumerable.Sum<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) list1, (Func<EntryVO, bool>) (x => x.Type.TypeKey == "EXP_REFRESHMENT")), (Func<EntryVO, double>) (x => x.Amount));
      this.pausalPlusMimorad += Convert.ToDecimal(num1);
      double? nullable5 = Enumerable.Sum<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) list1, (Func<EntryVO, bool>) (x =>
      {
        // Both parking type keys are summed together into a single net amount.
        if (!(x.Type.TypeKey == "EXP_PARKING"))
          return x.Type.TypeKey == "EXP_PARKING_DPH";
        return true;
      })), new Func<EntryVO, double?>(GetNetAmount));
      nullable2 = nullable5;
      this.pausalPlusMimorad += Convert.ToDecimal(nullable2.GetValueOrDefault());
      double? nullable6 = Enumerable.Sum<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) list1, (Func<EntryVO, bool>) (x =>
      {
        // Office, other and fare entries are summed together into a single net amount.
        if (!(x.Type.TypeKey == "EXP_OFFICE") && !(x.Type.TypeKey == "EXP_OTHERS"))
          return x.Type.TypeKey == "EXP_FARE";
        return true;
      })), new Func<EntryVO, double?>(GetNetAmount));
      nullable2 = nullable6;
      this.pausalPlusMimorad += Convert.ToDecimal(nullable2.GetValueOrDefault());
      double num2 = Enumerable.Sum<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) list1, (Func<EntryVO, bool>) (x => x.Type.TypeKey == "EXP_REPRE")), (Func<EntryVO, double>) (x => x.Amount));
      this.pausalPlusMimorad += Convert.ToDecimal(num2);
      // The sales query covers the diary period as one range, the owner as user, the geo units
      // linked to the owner's person, and only products with a non-empty IdNo3.
      Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataSearchDto filter = new Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataSearchDto()
      {
        DateFrom = Diary.Values.Period.DateStart,
        DateTo = Diary.Values.Period.DateEnd,
        GroupPeriod = SalesPeriodType.Range,
        SelectedUser = new Guid?(Diary.Values.Owner.Id),
        GeoUnits = Enumerable.ToList<Guid>(Enumerable.Select<BEGeoUnitVO, Guid>(Enumerable.Cast<BEGeoUnitVO>((IEnumerable) TelsaVio.Core.Objects.GeoUnitBO.getListForRelatedItem(Diary.Values.Owner.Person.Id)), (Func<BEGeoUnitVO, Guid>) (x => x.GeoUnit.Id))),
        Products = Enumerable.ToList<Guid>(Enumerable.Select<ProductVO, Guid>(Enumerable.Where<ProductVO>((IEnumerable<ProductVO>) ProductSL.Instance.List, (Func<ProductVO, bool>) (x => !string.IsNullOrEmpty(x.IdNo3))), (Func<ProductVO, Guid>) (x => x.Id)))
      };
      List<string> columns = new List<string>() { "SD.NAME_0600", "SD.IDNO3_0600", "SD.COUNT_5000", "SD.NAME_0601" };
      DataTable dataTable = ServiceLocator.Locator.Get<ISalesDataService>("SalesDataService").Search(filter, columns, new System.Threading.CancellationToken());
      // Totals COUNT_5000 per IDNO3_0600 across all returned rows. The (long) cast unboxes, so the
      // column value must be a boxed Int64.
      Dictionary<string, long> dictionary = new Dictionary<string, long>();
      foreach (DataRow row in dataTable.Rows)
      {
        if (!dictionary.ContainsKey(row["IDNO3_0600"].ToString()))
          dictionary.Add(row["IDNO3_0600"].ToString(), 0L);
        dictionary[row["IDNO3_0600"].ToString()] += (long) row["COUNT_5000"];
      }
      // Ten fixed product keys fill positions (8..17, 3) in this order. A key with no sales rows
      // writes 0, and returned keys outside this list are ignored.
      CommonXlsServices.CellSetValue(sheet.Range, 8, 3, (object) (dictionary.ContainsKey("Monovisc") ? dictionary["Monovisc"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 9, 3, (object) (dictionary.ContainsKey("Orthovisc") ? dictionary["Orthovisc"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 10, 3, (object) (dictionary.ContainsKey("Tropocells ORTO") ? dictionary["Tropocells ORTO"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 11, 3, (object) (dictionary.ContainsKey("Tropocells DERMA") ? dictionary["Tropocells DERMA"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 12, 3, (object) (dictionary.ContainsKey("HyaloFast") ? dictionary["HyaloFast"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 13, 3, (object) (dictionary.ContainsKey("Cingal") ? dictionary["Cingal"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 14, 3, (object) (dictionary.ContainsKey("Prostrolane") ? dictionary["Prostrolane"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 15, 3, (object) (dictionary.ContainsKey("Chondrectom") ? dictionary["Chondrectom"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 16, 3, (object) (dictionary.ContainsKey("NanoFx") ? dictionary["NanoFx"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
      CommonXlsServices.CellSetValue(sheet.Range, 17, 3, (object) (dictionary.ContainsKey("Promovia") ? dictionary["Promovia"] : 0L), false, CommonXlsServices.ExcelDataFormat.Unknown);
    }

    protected override void ExcelExportAddTrackingDiaryExport(IWorksheets sheets)
    {
      // Sums the net amount of non-rejected, non-deleted fuel entries (EXP_PHM and EXP_PHMCARD).
      // The sum is computed before the tracking-diary check, so fuel costs are added even when no
      // diary exists.
      double? nullable1 = Enumerable.Sum<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) Enumerable.ToList<EntryVO>(Enumerable.Where<EntryVO>((IEnumerable<EntryVO>) Diary.DiaryEntries, (Func<EntryVO, bool>) (e =>
      {
        if (e.Status != EntryVO.EntryStatus.Rejected)
          return e.Status != EntryVO.EntryStatus.Deleted;
        return false;
      }))), (Func<EntryVO, bool>) (x =>
      {
        if (!(x.Type.TypeKey == "EXP_PHM"))
          return x.Type.TypeKey == "EXP_PHMCARD";
        return true;
      })), new Func<EntryVO, double?>(GetNetAmount));
      // Rounded to cents, away from zero, before it is added; for example, 1234.567 becomes
      // 1234.57.
      this.pausalPlusMimorad += Convert.ToDecimal(Math.Round(nullable1.GetValueOrDefault(), 2, MidpointRounding.AwayFromZero));
      TrackingDiaryBO trackingDiaryBo = Enumerable.FirstOrDefault<TrackingDiaryBO>((IEnumerable<TrackingDiaryBO>) this._trackingDiaries);
      // Without a tracking diary with km data, nothing is subtracted for private use.
      if (trackingDiaryBo == null)
        return;
      // First throws if no loaded car has the diary's car Id, so this step depends on _cars and
      // _trackingDiaries coming from the same InitializeTracking run.
      CarAndDriverVO carAndDriverVo = Enumerable.First<CarAndDriverVO>((IEnumerable<CarAndDriverVO>) this._cars, (Func<CarAndDriverVO, bool>) (x => x.Car.Id == trackingDiaryBo.Values.Car.Id));
      object objValue1 = TrackingDiaryBO.getTRACKValue("TRACK_PRIVATE_KM", trackingDiaryBo, this._trackingConfig, trackingDiaryBo.Values.Period, carAndDriverVo, (TrackingConfigFieldVO) null, false);
      object objValue2 = TrackingDiaryBO.getTRACKValue("TRACK_TOTAL_KM", trackingDiaryBo, this._trackingConfig, trackingDiaryBo.Values.Period, carAndDriverVo, (TrackingConfigFieldVO) null, false);
      // Subtracts the private share of fuel cost: fuel × private km / total km, rounded to cents.
      // For example, 3000 × 500 / 2000 = 750. It subtracts 0 when total km is missing or zero, or
      // private km is missing. The (double) casts require both values to be boxed doubles.
      this.pausalPlusMimorad -= Convert.ToDecimal(objValue2 == null || (double) objValue2 == 0.0 || !nullable1.HasValue || objValue1 == null ? 0.0 : Math.Round(nullable1.Value / (double) objValue2 * (double) objValue1, 2, MidpointRounding.AwayFromZero));
    }

    private void InitializeTracking()
    {
      this._trackingConfig = new TrackingConfigBO();
      // The config is looked up with no user and DateTime.MaxValue as the date.
      this._trackingConfig.findForUserAndDate((UserVO) null, DateTime.MaxValue);
      UserBO userBo = new UserBO(new UserVO(Diary.Values.Owner.Id));
      userBo.ensureLoaded(false, true);
      // Only cars linked to the owner within the diary's start and end dates are considered.
      this._cars = CarBO.listForUser(userBo.Values, new DateTime?(Diary.Values.Period.DateStart), new DateTime?(Diary.Values.Period.DateEnd));
      this._trackingDiaries = new List<TrackingDiaryBO>();
      foreach (CarAndDriverVO carAndDriverVo in this._cars)
      {
        // Takes the first tracking diary of this car whose period lies entirely inside the expense
        // diary period.
        TrackingDiaryBO trackingDiaryBo = new TrackingDiaryBO(TrackingDiaryBO.listForCar(carAndDriverVo.Car).Find((Predicate<TrackingDiaryVO>) (p => p.Period.DateStart >= Diary.Values.Period.DateStart && p.Period.DateEnd <= Diary.Values.Period.DateEnd)));
        // Entries must be generated before the check below, which reads EntryDictionary.
        trackingDiaryBo.generateEntries(this._trackingConfig, userBo.Values, false, new DateTime?(), new DateTime?());
        // A diary is kept only if some entry dated within the car assignment's validity
        // (inclusive) has a non-blank TF_BUSINESSKM or TF_PRIVATEKM value.
        if (Enumerable.Any<TrackingEntryVO>((IEnumerable<TrackingEntryVO>) trackingDiaryBo.Values.EntryDictionary.Values, (Func<TrackingEntryVO, bool>) (e =>
        {
          if (carAndDriverVo.IsValidInclusive(e.Date))
            return Enumerable.Any<KeyValuePair<string, TrackingValueVO>>((IEnumerable<KeyValuePair<string, TrackingValueVO>>) e.ValueDictionary, (Func<KeyValuePair<string, TrackingValueVO>, bool>) (v =>
            {
              return (v.Key == "TF_BUSINESSKM" || v.Key == "TF_PRIVATEKM") && !string.IsNullOrWhiteSpace(v.Value.Value);
            }));
          return false;
        })))
          this._trackingDiaries.Add(trackingDiaryBo);
      }
      // OrderBy on a bool puts false before true, so non-spare cars come first. The sort is
      // stable, so diaries keep the order of _cars within each group.
      this._trackingDiaries = Enumerable.ToList<TrackingDiaryBO>((IEnumerable<TrackingDiaryBO>) Enumerable.OrderBy<TrackingDiaryBO, bool>((IEnumerable<TrackingDiaryBO>) this._trackingDiaries, (Func<TrackingDiaryBO, bool>) (e => e.Values.Car.IsSpareCar)));
    }

    protected override void ExcelFinishWorkwook(IWorkbook wb)
    {
      // Writes the finished total after all the other overrides have contributed to it.
      CommonXlsServices.CellSetValue(wb.Worksheets[0].Range, 21, 3, (object) this.pausalPlusMimorad, false, CommonXlsServices.ExcelDataFormat.Unknown);
    }
  }
}
