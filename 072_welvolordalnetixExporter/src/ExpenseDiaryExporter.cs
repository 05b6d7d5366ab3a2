/*
 * Fills an expense diary spreadsheet template with Syncfusion XlsIO and saves the result as an
 * xlsx file. ExportDiarySyncfusion drives one fixed sequence: open the template, fill the header,
 * write one row per exported entry, convert the footer sums to the secondary currency, replace
 * tracking diary placeholders, then save. Each entry row inserts a new row below it, which pushes
 * the template's footer rows down. The secondary-currency step therefore recounts the exported
 * entries to find the shifted rows. Virtual hooks and protected helpers let derived exporters add
 * or change steps, and the run swaps the thread culture to en-US until it ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using Serilog;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;

using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.SearchConfig;

using Syncfusion.XlsIO;

namespace welvolor.dalnetix.Exporter
{
  /// <summary>
  /// The whole export runs under en-US culture, so number text parsed by the helpers here uses '.'
  /// as its decimal separator.
  /// </summary>
  public class ExpenseDiaryExporter
  {
    protected DiaryBO Diary { get; set; }
    protected SystemInfoBO SystemInfo { get; set; }
    /// <summary>
    /// Expense diary module options; ExportAllPaymentTypes and ExportSupplierNo decide which rows
    /// and columns are written.
    /// </summary>
    protected ExpenseDiaryModuleSetting MS { get; set; }
    protected UserBO User { get; set; }
    /// <summary>
    /// Tracking module options; CarExpensesList holds the entry type keys that get car columns.
    /// </summary>
    protected TrackingDiaryModuleSetting TDMS { get; set; }
    protected String OutputFile { get; set; }
    protected PrintTemplateVO PrintTemplate { get; set; }
    public IWorkbook Workbook { get; set; }
    /// <summary>
    /// Text written to the paid-by-visa column for entries with PaidVisa set;
    /// NotPaidByVisaTranslation is used for the others.
    /// </summary>
    public String PaidByVisaTranslation { get; set; }
    public String NotPaidByVisaTranslation { get; set; }

    static readonly ILogger log = Serilog.Log.ForContext<ExpenseDiaryExporter>();

    /// <summary>
    /// Primary currency, whose Code converts the sums and whose Abbreviation labels them; _secCur
    /// may be null, which turns off the secondary sums.
    /// </summary>
    protected CurrencyVO _priCur { get; set; }
    protected CurrencyVO _secCur { get; set; }
    /// <summary>
    /// When set, ExcelExportSaveFile calls AddSeedToExportedFile before the workbook is written.
    /// </summary>
    public bool ApplySeed { get; set; }
    /// <summary>
    /// Holds the error message on the empty-path failure, or the written file path on success.
    /// </summary>
    public String ResultText { get; set; }

    public ExpenseDiaryExporter(
        DiaryBO diary,
        SystemInfoBO info,
        String templatePath,
        CurrencyVO pri,
        CurrencyVO sec,
        ExpenseDiaryModuleSetting pMS,
        TrackingDiaryModuleSetting pTDMS,
        String pOutputFile,
        PrintTemplateVO templateName)
    {
      Diary = diary;
      SystemInfo = info;
      _priCur = pri;
      _secCur = sec;
      MS = pMS;
      TDMS = pTDMS;
      PrintTemplate = templateName;
      // The output keeps its name but takes the template's extension, e.g. "diary.tmp" with
      // Extension "xlsx" becomes "diary.xlsx".
      if (PrintTemplate != null)
      {
        OutputFile = Path.ChangeExtension(pOutputFile, PrintTemplate.Extension);
      }
      else
      {
        OutputFile = pOutputFile;
      }
    }

    /// <summary>
    /// Base check always passes; an override returns a non-empty message to make
    /// ExportDiarySyncfusion return false before any work.
    /// </summary>
    public virtual String IsTrackingDiaryValid()
    {
      return null;
    }

    /// <summary>
    /// Returns true only when the file was saved; a thrown exception is logged and gives false,
    /// while the culture is restored and the engine disposed in every case.
    /// </summary>
    public virtual bool ExportDiarySyncfusion()
    {
      ExcelEngine excelApp = null;
      IWorkbook wb = null;

      if (!String.IsNullOrEmpty(IsTrackingDiaryValid()))
        return false;

      if (Diary == null)
        return false;

      CultureInfo old = System.Threading.Thread.CurrentThread.CurrentCulture;

      if (OutputFile == "")
      {
        ResultText = "The export template can't be found!\nPlease contact your system administrator.";
        return false;
      }

      try
      {
        // Culture is switched before the engine opens the template, so every value written and
        // parsed during the export is formatted as en-US.
        System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

        excelApp = new ExcelEngine();

        wb = CommonXlsServices.OpenWorkbook(excelApp, PrintTemplate?.Data);

        ExcelPrepareWorkwook(wb);

        IRange range = wb.Worksheets[0].Range;
        // The header runs before the entries, so the labels it appends to rows 14 to 18 are later
        // pushed down together with the footer when entry rows are inserted.
        ExcelExportFillHeader(range);

        ExcelExportFillEDEntries(wb);

        // This needs the footer in its final position, so it must come after the entries are
        // written.
        ExcelExportSetSumsInSecondaryCurrency(range);

        ExcelExportAddTrackingDiaryExport(wb.Worksheets);

        ExcelFinishWorkwook(wb);

        ExcelExportSaveFile(wb);

        return true;
      }
      catch (Exception ex)
      {
        log.Error(ex, "ExportDiarySyncfusion failed. {0}", ex.Message);
        return false;
      }
      finally
      {
        wb?.Close();
        excelApp?.Dispose();

        System.Threading.Thread.CurrentThread.CurrentCulture = old;
      }
    }

    protected virtual void ExcelExportAddTrackingDiaryExport(IWorksheets sheets)
    {
      // The system option ED_ExportTrackingDiary gates both the main car and the spare car passes.
      if (!SystemInfo.Values.ED_ExportTrackingDiary)
        return;

      CarVO car = CarBO.getCurrentCarForUser(Diary.Values.Owner, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);
      if (car != null)
      {
        CarAndDriverVO cd = new CarAndDriverVO(car, Diary.Values.Owner);
        // The main car pass runs first with isSecondaryCar false; the spare car pass follows with
        // true, so each fills its own set of placeholders.
        LoadTrackValuesWithReplace(sheets, cd.Car, cd, false);
      }

      var spareCar = CarBO.GetCurrentSpareCarForUser(Diary.Values.Owner, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);
      if (spareCar != null)
      {
        CarAndDriverVO cd = new CarAndDriverVO(spareCar, Diary.Values.Owner);
        LoadTrackValuesWithReplace(sheets, spareCar, cd, true);
      }
    }

    /// <summary>
    /// Fills the tracking fields of type TF for one car and replaces the matching placeholders on
    /// every sheet of the workbook.
    /// </summary>
    protected void LoadTrackValuesWithReplace(IWorksheets sheets, CarVO car, CarAndDriverVO cd, bool isSecondaryCar)
    {
      TrackingConfigBO tc = new TrackingConfigBO();
      tc.findForUserAndDate(null, DateTime.MaxValue);
      // Takes the first tracking diary of the car whose period lies inside the expense diary's
      // period.
      var cDiary = new TrackingDiaryBO(TrackingDiaryBO.listForCar(car).Find(
        p => p.Period.DateStart >= Diary.Values.Period.DateStart
          && p.Period.DateEnd <= Diary.Values.Period.DateEnd));
      cDiary.generateEntries(tc, Diary.Values.Owner, false, null, null);
      foreach (TrackingConfigFieldVO field in tc.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.TF))
      {
        try
        {
          // A field whose value can't be computed is left with the value it had, and the loop goes
          // on with the next field.
          field.TRACKValue = TrackingDiaryBO.getTRACKValue(field.Key, cDiary, tc,
              cDiary.Values.Period, cd, null, false);
        }
        catch (Exception)
        {
        }
      }
      Dictionary<String, Object> d = tc.BuildDictionaryForReplacement(isSecondaryCar);
      for (int curSheet = 0; curSheet < sheets.Count; curSheet++)
        CommonXlsServices.ReplacePlaceholders(sheets[curSheet], d);
    }

    /// <summary>
    /// Converts the primary-currency footer sums to the secondary currency at the rate for the
    /// diary's start date.
    /// </summary>
    protected virtual void ExcelExportSetSumsInSecondaryCurrency(IRange cells)
    {
      // This offset counts only the diary entries that ExportItemsStdSyncfusion writes, leaving out
      // those it skips for payment type or excluded type, so it matches the number of rows written.
      int offset = (int)Diary.DiaryEntries.Count(entry => (EDPaymentTypeBO.IsCash(entry.PaymentType) || SystemInfo.Values.ED_ExportPaymentTypeColumn || MS.ExportAllPaymentTypes)
        && !SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(entry.Type.TypeKey));
      // Each footer row moved down by one per written entry. With 3 entries, offset is 3, the
      // primary sums are read from rows 17 and 18, and the converted values go to rows 20 and 21.
      if (_secCur != null)
      {
        // The standard layout converts column 4 of rows 14 and 15 and column 5 of row 14; the
        // customised layout converts column 5 of both rows.
        if (SystemInfo.Values.ED_PL_Customisation == false)
        {
          CommonXlsServices.CellSetValue(cells, 17 + offset, 4, CurrencyBO.getAmountInSecondaryCurrencyForDate((double)CommonXlsServices.CellGetValue(cells, 14 + offset, 4), _priCur.Code, Diary.Values.Period.DateStart));
          CommonXlsServices.CellSetValue(cells, 18 + offset, 4, CurrencyBO.getAmountInSecondaryCurrencyForDate((double)CommonXlsServices.CellGetValue(cells, 15 + offset, 4), _priCur.Code, Diary.Values.Period.DateStart));
          CommonXlsServices.CellSetValue(cells, 17 + offset, 5, CurrencyBO.getAmountInSecondaryCurrencyForDate((double)CommonXlsServices.CellGetValue(cells, 14 + offset, 5), _priCur.Code, Diary.Values.Period.DateStart));
        }
        else
        {
          CommonXlsServices.CellSetValue(cells, 17 + offset, 5, CurrencyBO.getAmountInSecondaryCurrencyForDate((double)CommonXlsServices.CellGetValue(cells, 14 + offset, 5), _priCur.Code, Diary.Values.Period.DateStart));
          CommonXlsServices.CellSetValue(cells, 18 + offset, 5, CurrencyBO.getAmountInSecondaryCurrencyForDate((double)CommonXlsServices.CellGetValue(cells, 15 + offset, 5), _priCur.Code, Diary.Values.Period.DateStart));
        }
      }
    }

    protected void ExcelExportSaveFile(IWorkbook wb)
    {
      // The seed is added before the workbook is written, so it ends up in the saved file.
      if (ApplySeed)
        CommonXlsServices.AddSeedToExportedFile(wb);
      using (FileStream stream = new FileStream(OutputFile, FileMode.Create))
      {
        // Saving workbook.
        wb.Version = ExcelVersion.Xlsx;
        wb.SaveAs(stream);
        wb.Close();
      }
      ResultText = OutputFile;
      // ResultText and Workbook are set only after the save succeeds; a failed save leaves them as
      // they were.
      Workbook = wb;
    }

    /// <summary>
    /// Sheet 0 always receives the entries; the optional sheets are matched by position.
    /// </summary>
    protected virtual void ExcelExportFillEDEntries(IWorkbook wb)
    {
      int curWs = 1;
      IWorksheets wss = wb.Worksheets;
      IWorksheet ws = wss[curWs - 1];

      IWorksheet wsTDetails = null;
      // An optional sheet is taken only if the workbook has a sheet at the next position. So
      // with the sheets [main, details] the details sheet is used.
      if (SystemInfo.Values.ED_ExportTargetDetails && wss.Count > curWs)
      {
        wsTDetails = wss[curWs++];
      }

      // With both options on and three sheets, target details uses sheet 1 and group by types uses
      // sheet 2. With only group by types on and two sheets, group by types uses sheet 1.
      IWorksheet wsGroupByTypes = null;
      if (SystemInfo.Values.ED_ExportGroupByTypes && wss.Count > curWs)
      {
        wsGroupByTypes = wss[curWs++];
      }

      ExportItemsStdSyncfusion(ws, wsTDetails, wsGroupByTypes);
    }

    /// <summary>
    /// Writes one row per exported entry, starting at row 11, and inserts a blank row after each
    /// one. The template's footer therefore always sits below the last entry row.
    /// </summary>
    private void ExportItemsStdSyncfusion(IWorksheet pList, IWorksheet pTargetDetaisList, IWorksheet pGroupByTypesList)
    {
      IRange row = null;
      int rowCur = 11;
      IRange r;

      bool exportTargetDetails = pTargetDetaisList != null && SystemInfo.Values.ED_ExportTargetDetails;
      List<Guid> people = new List<Guid>();

      Dictionary<EntryTypeVO, double> dictEntriesByType = new Dictionary<EntryTypeVO, double>();
      // The comparer sets the order in which rows are written;
      // ExcelExportSetSumsInSecondaryCurrency counts entries without sorting, since only the
      // number of rows matters there.
      Diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer());

      int diaryLengthWithoutFooter = 0;
      List<CarAndDriverVO> carAndDrivers = CarBO.listForUser(Diary.Values.Owner, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);

      foreach (EntryVO entry in Diary.DiaryEntries)
      {
        // An entry is kept when it was paid in cash, or when the payment type column or
        // ExportAllPaymentTypes is on. This condition must stay the same as the offset count in
        // ExcelExportSetSumsInSecondaryCurrency.
        if (!(EDPaymentTypeBO.IsCash(entry.PaymentType) || SystemInfo.Values.ED_ExportPaymentTypeColumn || MS.ExportAllPaymentTypes))
          continue;

        if (SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(entry.Type.TypeKey))
          continue;

        // Amounts are summed per entry type, with incomes and expenses together, for the
        // group-by-types sheet. Only entries that pass the filters above are counted.
        if (SystemInfo.Values.ED_ExportGroupByTypes && pGroupByTypesList != null)
        {
          if (dictEntriesByType.ContainsKey(entry.Type))
          {
            dictEntriesByType[entry.Type] += entry.Amount;
          }
          else
          {
            dictEntriesByType.Add(entry.Type, entry.Amount);
          }
        }

        EntryBO entryBO = new EntryBO(entry);

        row = pList[rowCur++, 1].EntireRow;
        r = row;

        // Appliing the style only.
        r.CellStyle.Font.Color = ExcelKnownColors.Black;
        // Create and format date column
        CommonXlsServices.CellSetValue(r, 1, 2, entry.Date, true);
        // Create description
        CommonXlsServices.CellSetValue(r, 1, entry.Type.IsExpense ? 3 : 3, entry.Description, true);
        // Expense rows use fixed columns 1 to 7 (number, date, description, amount and the two
        // cost center numbers). A column counter then places the optional columns from column 8
        // on, so a disabled option moves all later columns left.
        if (entry.Type.IsExpense)
        {
          CommonXlsServices.CellSetValue(r, 1, 1, entry.No, true);
          CommonXlsServices.CellSetValue(r, 1, 5, entry.Amount, true, CommonXlsServices.ExcelDataFormat.AsDouble);

          if (entry.CostCenter != null)
          {
            // A cost center number goes to column 6 for a person cost center and to column 7 for a
            // product cost center.
            if (new CostCenterBO(entry.CostCenter).IsPersonCC)
              CommonXlsServices.CellSetValue(r, 1, 6, entry.CostCenter.No, true);
            if (new CostCenterBO(entry.CostCenter).IsProductCC)
              CommonXlsServices.CellSetValue(r, 1, 7, entry.CostCenter.No, true);
          }

          int columnCur = 8;
          if (SystemInfo.Values.ED_ExportPaidVisa)
          {
            string paidVisaValue = entry.PaidVisa ? PaidByVisaTranslation : NotPaidByVisaTranslation;
            CommonXlsServices.CellSetValue(r, 1, columnCur++, paidVisaValue, true);
          }

          string targetName = "";
          // Add target name(s)
          if (entry.Targets.Count > 0)
          {
            foreach (IValueObject target in entry.Targets)
            {
              if (exportTargetDetails && (target as EntryTargetVO).ReferencedObject is PersonVO)
              {
                Guid personId = ((target as EntryTargetVO).ReferencedObject as PersonVO).Id;
                if (!people.Contains(personId))
                  people.Add(personId);
              }
              // Target names are joined with "; ", e.g. targets A and B give "A; B"; an entry
              // without targets gets an empty cell.
              targetName += (targetName.Equals("") ? "" : "; ") + target.DisplayName;
            }
          }
          CommonXlsServices.CellSetValue(r, 1, columnCur++, targetName, true);

          // Add type name
          CommonXlsServices.CellSetValue(r, 1, columnCur++, entry.Type.TypeName, true);

          // Add cost center name
          if (SystemInfo.Values.ED_ExportCCName)
            CommonXlsServices.CellSetValue(r, 1, columnCur++, entry.CostCenter?.Caption ?? "", true);
          // Add cost center group name
          if (SystemInfo.Values.ED_ExportCCGroup)
            CommonXlsServices.CellSetValue(r, 1, columnCur++, entry.CostCenter?.Group.Caption ?? "", true);

          // Add supplier number
          if (MS.ExportSupplierNo)
            CommonXlsServices.CellSetValue(r, 1, columnCur++, entry.Supplier, true);

          // Add invoice number
          if (SystemInfo.Values.ED_ExportInvoiceNumberColumn)
          {
            CommonXlsServices.CellSetValue(r, 1, columnCur++, entry.InvoiceNo, true);
          }

          // Add payment type
          if (SystemInfo.Values.ED_ExportPaymentTypeColumn)
          {
            CommonXlsServices.CellSetValue(r, 1, columnCur++, entry.PaymentType.TypeName, true);
          }

          // The car columns are written when any of the type, sorder or plate options is on.
          if ((SystemInfo.Values.ED_ExportCarTypeColumn || SystemInfo.Values.ED_ExportCarSorderColumn || SystemInfo.Values.ED_ExportCarPlateColumn) && TDMS.CarExpensesList.Any(carExpense => entry.Type.TypeKey.Equals(carExpense)))
          {

            // Car columns are filled only when the entry type is in CarExpensesList and at least
            // one tracking relation exists. Only the first relation's car is used, looked up among
            // the owner's cars for the period.
            var carRelations = EDEntryTrackingEntryBO.FindForEDEntry(entry);

            if (carRelations != null && carRelations.Count > 0)
            {
              CarAndDriverVO cd = carAndDrivers.Find(p => p.Car.Id == carRelations[0].Car.Id);

              if (SystemInfo.Values.ED_ExportCarTypeColumn)
                CommonXlsServices.CellSetValue(r, 1, columnCur++, cd != null && cd.Car != null ? (cd.Car.IsSpareCar ? "S" : "M") : "", true);
              if (SystemInfo.Values.ED_ExportCarSorderColumn)
                CommonXlsServices.CellSetValue(r, 1, columnCur++, cd != null ? cd.Sorder.ToString() : "", true);
              if (SystemInfo.Values.ED_ExportCarPlateColumn)
                CommonXlsServices.CellSetValue(r, 1, columnCur++, cd != null && cd.Car != null ? cd.Car.CarPlate : "", true);
            }
          }
        }
        else
        {
          CommonXlsServices.CellSetValue(r, 1, 4, entry.Amount, true);
          // The type name is put where an expense row puts it: column 10 with the paid-visa column
          // (visa 8, targets 9, type 10), otherwise column 9 (targets 8, type 9).
          CommonXlsServices.CellSetValue(r, 1, (SystemInfo.Values.ED_ExportPaidVisa ? 10 : 9), entry.Type.TypeName, true);
        }

        // Inserting a row right after the one just written keeps the next entry from overwriting
        // template rows. With 3 entries, rows 11 to 13 are filled and diaryLengthWithoutFooter
        // ends at 14.
        diaryLengthWithoutFooter = row.Row + 1;
        row = pList[diaryLengthWithoutFooter, 1].EntireRow;

        row.Worksheet.InsertRow(diaryLengthWithoutFooter, 1);
      }

      // Diary Footer
      if (row != null)
      {
        // The footer total sits 3 rows below diaryLengthWithoutFooter. With 3 entries, D17 and E17
        // are rewritten to SUM(D11:D15) and SUM(E11:E15), but only if the template cell already
        // holds a SUM formula.
        IRange c2 = row.Worksheet.Range[$"D{3 + diaryLengthWithoutFooter}"];
        if (c2.Formula != null && c2.Formula.StartsWith("=SUM"))
        {
          c2.Formula = $"=SUM(D11:D{diaryLengthWithoutFooter + 1})";
        }

        c2 = row.Worksheet.Range[$"E{3 + diaryLengthWithoutFooter}"];
        if (c2.Formula != null && c2.Formula.StartsWith("=SUM"))
        {
          c2.Formula = $"=SUM(E11:E{diaryLengthWithoutFooter + 1})";
        }
      }

      // Type sums are written from row 11 in display name order, one row per type and without
      // inserting rows.
      if (SystemInfo.Values.ED_ExportGroupByTypes && pGroupByTypesList != null)
      {
        rowCur = 11;
        row = pGroupByTypesList[rowCur, 1].EntireRow;
        r = row;

        var dictSorted = new List<KeyValuePair<EntryTypeVO, double>>(dictEntriesByType);
        dictSorted.Sort((a, b) => a.Key.DisplayName.CompareTo(b.Key.DisplayName));

        foreach (var kvp in dictSorted)
        {
          CommonXlsServices.CellSetValue(r, 1, 3, kvp.Key.DisplayName, true);
          // A type key starting with "EXP_" puts the sum in column 5 and any other type puts it in
          // column 4, the same split as the expense and income columns on the main sheet.
          if (kvp.Key.TypeKey.StartsWith("EXP_"))
          {
            CommonXlsServices.CellSetValue(r, 1, 5, kvp.Value, true);
          }
          else
          {
            CommonXlsServices.CellSetValue(r, 1, 4, kvp.Value, true);
          }

          row = pGroupByTypesList[++rowCur, 1].EntireRow;
          r = row;
        }
      }
    }

    protected virtual void ExcelExportFillHeader(IRange cells)
    {
      // The owner's user, person and cost center objects are loaded here, before their values are
      // written into the header cells.
      UserBO uBO = new UserBO(Diary.Values.Owner);
      uBO.find();
      PersonBO pBO = new PersonBO(Diary.Values.Owner.Person);
      pBO.ensureLoaded();

      if (Diary.Values.Owner.CostCenter != null)
      {
        CostCenterBO ccBO = new CostCenterBO(Diary.Values.Owner.CostCenter);
        ccBO.ensureLoaded();
      }

      if (Diary.Values.Owner != null && Diary.Values.Owner.Details != null)
      {
        CommonXlsServices.CellSetValue(cells, 2, 3, Diary.Values.Owner.Details.CreditCardNo);
      }
      CommonXlsServices.CellSetValue(cells, 3, 3, Diary.Values.Owner.DisplayName);
      if (Diary.Values.Owner != null && Diary.Values.Owner.Details != null)
      {
        CommonXlsServices.CellSetValue(cells, 4, 3, Diary.Values.Owner.Details.PersonalNo);
      }
      CommonXlsServices.CellSetValue(cells, 5, 3, Diary.Values.Owner.CostCenter == null ? "" : Diary.Values.Owner.CostCenter.No);

      CommonXlsServices.CellSetValue(cells, 2, 5, Diary.Values.Period.Title);
      CommonXlsServices.CellSetValue(cells, 3, 5, CarBO.getDefaultCarPlateForUser(Diary.Values.Owner, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd));
      if (SystemInfo.Values.ED_ExportOrgUnit)
      {
        UserBO User = new UserBO(Diary.Values.Owner);
        // Only the first of the owner's org units is shown; when the owner has none, the cell is
        // left as it is.
        if (User.getOrgUnits().Count > 0)
          CommonXlsServices.CellSetValue(cells, 3, 6, ((BEOrgUnitVO)User.getOrgUnits()[0]).OrgUnit.DisplayName);
      }
      if (Diary.Values.Owner != null && Diary.Values.Owner.Details != null)
      {
        CommonXlsServices.CellSetValue(cells, 4, 5, _priCur.Abbreviation);
      }
      CommonXlsServices.CellSetValue(cells, 5, 5, Diary.Values.OpeningBalance);

      // The currency abbreviation is appended to the template's label, e.g. "Total" with "EUR"
      // becomes "Total EUR"; an empty label cell becomes " EUR".
      CommonXlsServices.CellSetValue(cells, 14, 3, (CommonXlsServices.CellGetValue(cells, 14, 3)?.ToString()) + " " + _priCur.Abbreviation);
      CommonXlsServices.CellSetValue(cells, 15, 3, (CommonXlsServices.CellGetValue(cells, 15, 3)?.ToString()) + " " + _priCur.Abbreviation);

      if (_secCur != null)
      {
        CommonXlsServices.CellSetValue(cells, 17, 3, (CommonXlsServices.CellGetValue(cells, 17, 3)?.ToString()) + " " + _secCur.Abbreviation);
        CommonXlsServices.CellSetValue(cells, 18, 3, (CommonXlsServices.CellGetValue(cells, 18, 3)?.ToString()) + " " + _secCur.Abbreviation);
      }
      else
      {
        // Without a secondary currency, the content of cell (17,2) is copied over the labels and
        // value cells of the secondary sum rows. Cell (18,5) is included only in the customised
        // layout.
        CommonXlsServices.CellCopy(cells, 17, 2, 17, 3);
        CommonXlsServices.CellCopy(cells, 17, 2, 18, 3);
        CommonXlsServices.CellCopy(cells, 17, 2, 17, 4);
        CommonXlsServices.CellCopy(cells, 17, 2, 18, 4);
        CommonXlsServices.CellCopy(cells, 17, 2, 17, 5);
        if (SystemInfo.Values.ED_PL_Customisation)
        {
          CommonXlsServices.CellCopy(cells, 17, 2, 18, 5);
        }
      }
    }

    /// <summary>
    /// Hook called right after the template is opened and before the header is filled; the base
    /// does nothing.
    /// </summary>
    protected virtual void ExcelPrepareWorkwook(IWorkbook wb)
    {
    }

    /// <summary>
    /// Hook called after the tracking placeholders are replaced and before saving; the base does
    /// nothing.
    /// </summary>
    protected virtual void ExcelFinishWorkwook(IWorkbook wb)
    {
    }

    /// <summary>
    /// Matches the exact DateTime value, so an entry with a time part differs from a date at
    /// midnight. The type key is compared without case, and Hold and Moved entries are dropped.
    /// </summary>
    protected IEnumerable<EntryVO> GetEntriesForTypeAndDate(List<EntryVO> entries, string typeKey, DateTime dt)
    {
      return entries.Where(q => q.Date == dt && q.Type.TypeKey.Equals(typeKey, StringComparison.OrdinalIgnoreCase)
                                                && q.Status != EntryVO.EntryStatus.Hold
                                                && (q.Status != EntryVO.EntryStatus.Moved));
    }

    /// <summary>
    /// Returns 0 when the key is missing or its text isn't an integer, and leaves the cell
    /// untouched in those cases. The cell is written only with a parsed number.
    /// </summary>
    protected static int SetTrackingValueInt(TrackingEntryVO entry, string key, IRange cell = null)
    {
      if (!entry.ValueDictionary.TryGetValue(key, out TrackingValueVO val))
      {
        return 0;
      }

      if (!int.TryParse(val.Value, out int resultNumber))
      {
        return 0;
      }

      if (cell != null)
      {
        cell.Number = resultNumber;
      }

      return resultNumber;
    }

    /// <summary>
    /// Parses with the current culture; during ExportDiarySyncfusion that is en-US, so "12.5" reads
    /// as 12.5. A missing or unparsable value gives 0 and leaves the cell unchanged.
    /// </summary>
    protected static double SetTrackingValueDouble(TrackingEntryVO entry, string key, IRange cell = null)
    {
      if (!entry.ValueDictionary.TryGetValue(key, out TrackingValueVO val))
      {
        return 0;
      }

      if (!double.TryParse(val.Value, out double resultNumber))
      {
        return 0;
      }

      if (cell != null)
      {
        cell.Number = resultNumber;
      }

      return resultNumber;
    }

    /// <summary>
    /// A missing key gives null. A present key with a null value is returned as null but doesn't
    /// overwrite the cell.
    /// </summary>
    protected static String SetTrackingValueString(TrackingEntryVO entry, string key, IRange cell = null)
    {
      if (!entry.ValueDictionary.TryGetValue(key, out TrackingValueVO val))
      {
        return null;
      }

      if (cell != null && val.Value != null)
      {
        cell.Text = val.Value;
      }

      return val.Value;
    }

    /// <summary>
    /// Takes the first expense type with exactly this key; no match, or a null account, gives an
    /// empty string.
    /// </summary>
    protected static string GetSapAccountForExpenseTypeKey(string key)
    {
      return TelsaVio.Core.Objects.StaticLists.ExpenseDiaryEntryTypeSL.Instance.Expenses.Where(e => e.TypeKey == key).Select(e => e.ExpenseTypeDetail.SapAccount).FirstOrDefault() ?? string.Empty;
    }

    /// <summary>
    /// Adds expenses and subtracts incomes among the non-held, non-moved entries of that date and
    /// those types, e.g. expense 50 and income 20 give 30.
    /// </summary>
    protected void SetEntrySum(IRange cell, DateTime date, params string[] typeKeys)
    {
      double number = Diary.DiaryEntries.Where(e => e.Date == date &&
      e.Status != EntryVO.EntryStatus.Hold &&
      e.Status != EntryVO.EntryStatus.Moved &&
      typeKeys.Contains(e.Type.TypeKey)).Sum(e => e.Type.IsExpense ? e.Amount : -e.Amount);

      // A zero total, whether from no matches or from amounts that cancel out, leaves the template
      // cell's content in place.
      if (number == 0)
      {
        return;
      }

      cell.Number = number;
    }
  }

}
