/*
 * Exports expense diaries into an Excel workbook opened from a stored print template, and reports
 * success as a bool. For each diary it loads the owner and picks the tachometer readings nearest
 * to the period's start and end. It also takes a tracked kilometre total from the car's tracking
 * diary. It then writes one summary row to the first worksheet and one row per expense to the
 * second. The thread culture is switched to en-US for the export and restored in the finally
 * block. Empty input, a missing template or any exception yields false.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Values.Tracking;
using dalnetix.Core.Objects.Tracking;

namespace welvolor.dalnetix.Exporter
{
  public class EDExporter_XLS_CyroraES : IExportCSV
  {
    string decimaldelimiter = ".";

    SystemInfoVO _sysInfo;
    ExpenseDiaryModuleSetting _settings;

    public String FileExtension
    {
      get { return "xls"; }
    }

    public UserVO ExportedBy { get; set; }

    public bool ExportDiary(TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary, string fileName, TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting sett, TelsaVio.Core.Values.SystemInfoVO sysInfo)
    {
      return false;
    }

    public bool ExportDiaries(List<TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO> diaries, string fileName, TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting sett, TelsaVio.Core.Values.SystemInfoVO sysInfo)
    {
      // Null or empty input returns before any culture change or workbook allocation.
      if (diaries == null || diaries.Count == 0) return false;

      Syncfusion.XlsIO.ExcelEngine excelEngine = null;
      Syncfusion.XlsIO.IWorkbook workbook = null;
      // Captured before the try block so that the finally block can always restore it, including
      // after the early return on a missing template.
      System.Globalization.CultureInfo prevouscCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

      try
      {
        var CultureEN = new System.Globalization.CultureInfo("en-US");
        System.Collections.Generic.List<PrintTemplateVO> templates = PrintTemplateBO.FindTemplatesByName("ED_JDE_EXPORT_TEMPLATE");

        if (templates == null || templates.Count == 0) return false;

        _sysInfo = sysInfo;
        _settings = sett;
        // Makes every later ToString on numbers use en-US formatting, so sums and averages get a
        // "." decimal separator whatever the server culture is.
        System.Threading.Thread.CurrentThread.CurrentCulture = CultureEN;
        excelEngine = new Syncfusion.XlsIO.ExcelEngine();
        workbook = CommonXlsServices.OpenWorkbook(excelEngine, templates[0].Data);
        var sheetAuthorising = workbook.Worksheets[0].Range;
        var sheetGeneral = workbook.Worksheets[1].Range;

        // These counters live outside the diary loop, so each diary appends below the rows of the
        // one before it. Summary rows start at row 4 and expense rows at row 2, below the
        // template's header rows.
        var rowAuthorising = 4;
        var rowGeneral = 2;

        foreach (TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO dia in diaries)
        {
          dia.ensureLoaded(true);
          // The owner is loaded together with the person record because the summary row reads
          // Person.LastName and Person.FirstName.
          TelsaVio.Core.Objects.UserBO user = new TelsaVio.Core.Objects.UserBO(dia.Values.Owner);
          user.ensureLoaded(true);
          user.EnsurePersonLoaded();

          // Entries with status Added are left out of every sum, count and expense row below.
          List<EntryVO> expenses = dia.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Added && p.Status != EntryVO.EntryStatus.Added).ToList();

          int kmInit = 0; 
          // Starts at MaxValue so that the first reading always wins the comparison. Later
          // readings replace it only when strictly closer, so on a tie the earlier reading is
          // kept.
          TimeSpan tsKmInit = TimeSpan.MaxValue;
          int kmEnd = 0; 
          TimeSpan tsKmEnd = TimeSpan.MaxValue;

          var listTach = ExtraDataBO.findAllByOwnerAndKey(dia.Values.Owner.Id, "TACHOMETER");
          try
          {
            if (listTach != null)
            {
              foreach (ExtraDataVO extraData in listTach)
              {
                // A reading stores its date in IdNo1 and its odometer value in Data. If either
                // fails to convert, the scan stops at the catch, and kmInit and kmEnd keep
                // whatever was picked before that.
                DateTime extraDataDate = Convert.ToDateTime(extraData.IdNo1);
                // Compares the absolute distance between the reading and the period start.
                // Example: readings 2 days before and 1 day after DateStart give distances of 2
                // and 1 days, so the later reading becomes kmInit.
                if (tsKmInit > ((extraDataDate > dia.Values.Period.DateStart) ? extraDataDate - dia.Values.Period.DateStart : dia.Values.Period.DateStart - extraDataDate))
                {
                  tsKmInit = (extraDataDate > dia.Values.Period.DateStart) ? extraDataDate - dia.Values.Period.DateStart : dia.Values.Period.DateStart - extraDataDate;
                  kmInit = Convert.ToInt32(extraData.Data);
                }
                if (tsKmEnd > ((extraDataDate > dia.Values.Period.DateEnd) ? extraDataDate - dia.Values.Period.DateEnd : dia.Values.Period.DateEnd - extraDataDate))
                {
                  tsKmEnd = (extraDataDate > dia.Values.Period.DateEnd) ? extraDataDate - dia.Values.Period.DateEnd : dia.Values.Period.DateEnd - extraDataDate;
                  kmEnd = Convert.ToInt32(extraData.Data);
                }
              }
            }
          }
          catch { }

          double tracKm = 0;

          // With no current car for the owner in the period, tracKm stays 0 and column 11 equals
          // column 10.
          var car = global::dalnetix.Core.Objects.Tracking.CarBO.getCurrentCarForUser(dia.Values.Owner, dia.Values.Period.DateStart, dia.Values.Period.DateEnd);
          if (car != null)
          {
            var pairTachometer = new global::dalnetix.Core.Values.Tracking.CarAndDriverVO(car, dia.Values.Owner);
            var trackingConfig = new global::dalnetix.Core.Objects.Tracking.TrackingConfigBO();
            trackingConfig.findForUserAndDate(null, DateTime.MaxValue);
            // Uses the first tracking diary of the car whose period lies inside the expense
            // diary's period.
            var trackingDiary = new global::dalnetix.Core.Objects.Tracking.TrackingDiaryBO(global::dalnetix.Core.Objects.Tracking.TrackingDiaryBO.listForCar(car).Find(p => p.Period.DateStart >= dia.Values.Period.DateStart && p.Period.DateEnd <= dia.Values.Period.DateEnd));

            trackingDiary.generateEntries(trackingConfig, dia.Values.Owner, false, null, null);

            // Each TRACK field gets its value computed separately. A failure leaves that one field
            // unset and lets the rest go on, before the kilometre fields are summed into tracKm.
            foreach (var trackingConfField in trackingConfig.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.TRACK))
            {
              try
              {
                trackingConfField.TRACKValue = global::dalnetix.Core.Objects.Tracking.TrackingDiaryBO.getTRACKValue(trackingConfField.Key, trackingDiary, trackingConfig, trackingDiary.Values.Period, pairTachometer, null, false);
              }
              catch (Exception)
              {
              }
            }
            tracKm = trackingDiary.calculateSUM(trackingConfig.getKmCalculatingFields());
          }

          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 1, "239");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 2, "163001");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 3, dia.Values.Owner.Details.PersonalNo);
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 4, dia.Values.Owner.Person.LastName);
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 5, dia.Values.Owner.Person.FirstName);
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 6, kmInit.ToString());
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 8, kmInit.ToString());
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 9, kmEnd.ToString());
          // Column 10 is the odometer distance and column 11 is that distance minus the tracked
          // kilometres. Example: kmInit 15000, kmEnd 15400 and tracKm 250 give 400 and 150.
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 10, (kmEnd - kmInit).ToString());
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 11, (kmEnd - kmInit - tracKm).ToString());
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 12, tracKm.ToString());
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 13, expenses.Where(p => p.Type.TypeKey == "EXP_Gasolina").Sum(p => p.Amount).ToString() + " €");
          // Columns 14 and 15 hold entry counts rather than amounts. Column 15 counts entries
          // under both the EXP_Dieta Completa and EXP_Dietas keys.
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 14, expenses.Where(p => p.Type.TypeKey == "EXP_Media Dieta").Count());
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 15, expenses.Where(p => p.Type.TypeKey == "EXP_Dieta Completa" || p.Type.TypeKey == "EXP_Dietas").Count());
          // Gives the average amount per EXP_Media Dieta entry, or "0" when there are none.
          // Example: two entries of 20 and 30 give "25.00 €".
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 16, (expenses.Where(p => p.Type.TypeKey == "EXP_Media Dieta").Count() > 0 ? (expenses.Where(p => p.Type.TypeKey == "EXP_Media Dieta").Sum(p => p.Amount) / expenses.Where(p => p.Type.TypeKey == "EXP_Media Dieta").Count()).ToString("#,##0.00") : "0") + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 17, expenses.Where(p => p.Type.TypeKey == "EXP_Dieta Completa" || p.Type.TypeKey == "EXP_Dietas" || p.Type.TypeKey == "EXP_Media Dieta").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 18, expenses.Where(p => p.Type.TypeKey == "EXP_Alquiler").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 19, expenses.Where(p => p.Type.TypeKey == "EXP_Alojamiento").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 20, expenses.Where(p => p.Type.TypeKey == "EXP_GRepresentacion").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 21, expenses.Where(p => p.Type.TypeKey == "EXP_GManutencion").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 22, expenses.Where(p => p.Type.TypeKey == "EXP_Transportepublic").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 23, expenses.Where(p => p.Type.TypeKey == "EXP_Aparcamiento").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 24, expenses.Where(p => p.Type.TypeKey == "EXP_Peaje").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 25, expenses.Where(p => p.Type.TypeKey == "EXP_Correos").Sum(p => p.Amount).ToString() + " €");
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 26, expenses.Where(p => p.Type.TypeKey == "EXP_Otros").Sum(p => p.Amount).ToString() + " €");
          // The total covers every type key starting with "EXP_", so it also includes types that
          // have no column of their own.
          CommonXlsServices.CellSetValue(sheetAuthorising, rowAuthorising, 27, expenses.Where(p => p.Type.TypeKey.StartsWith("EXP_")).Sum(p => p.Amount).ToString() + " €");
          // One summary row per diary, even when the diary has no expenses left after filtering.
          rowAuthorising++;
          foreach (EntryVO exp in expenses)
          {
            TelsaVio.Core.Objects.UserBO expenseReviewer = new TelsaVio.Core.Objects.UserBO(exp.Reviewer);
            expenseReviewer.ensureLoaded();

            // The label is built from the month and year of the period start. For example, a
            // period starting in month 3 gives "MARZO" followed by the year.
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 1, "G. VIAJE Gx " + mapMonthNames(dia.Values.Period.DateStart.Month) + " " + dia.Values.Period.DateStart.Year.ToString());
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 2, exp.Amount);
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 3, dia.Values.Owner.Details.PersonalNo);
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 4, exp.SapAccount); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 5, "G. " + exp.Type.TypeName.ToUpper() + " Gx " + mapMonthNames(dia.Values.Period.DateStart.Month) + " " + dia.Values.Period.DateStart.Year.ToString());
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 6, dia.Values.Owner.Details.PersonalNo);
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 7, "A"); 
            // Columns 8, 13 and 20 hold the export date in M/d/yyyy form, not dates taken from the
            // diary.
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 8, DateTime.Now.ToString("M/d/yyyy"));
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 9, ""); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 10, ""); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 11, ""); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 12, ""); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 13, DateTime.Now.ToString("M/d/yyyy"));
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 14, "O");
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 15, "O");
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 16, ""); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 17, ""); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 18, exp.Description); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 19, exp.Status.ToString()); 
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 20, DateTime.Now.ToString("M/d/yyyy"));
            // Left empty when the expense has no reviewer.
            CommonXlsServices.CellSetValue(sheetGeneral, rowGeneral, 21, exp.Reviewer != null ? exp.Reviewer.UserName : "");
            rowGeneral++;
          }
        }

        //Saving workbook as stream
        using (FileStream stream = new FileStream(fileName, FileMode.Create))
        {
          // FileMode.Create overwrites any existing file at fileName.
          workbook.Version = Syncfusion.XlsIO.ExcelVersion.Xlsx;
          workbook.SaveAs(stream);
          workbook.Close();
        }
      }
      catch
      {
        // Any exception during loading, writing or saving ends the export with false, and the
        // finally block still runs.
        return false;
      }
      finally
      {
        // Runs on every exit path after the try begins, so the engine is released and the caller's
        // culture comes back even on failure.
        if (workbook != null) workbook.Close();

        if (excelEngine != null)
          excelEngine.Dispose();

        System.Threading.Thread.CurrentThread.CurrentCulture = prevouscCulture;
      }

      // Reached only after the workbook has been saved to the stream.
      return true;
    }

    /// <summary>
    /// Maps months 1 to 12 to upper-case Spanish month names. Any other value gives an empty
    /// string.
    /// </summary>
    private string mapMonthNames(int month)
    {
      switch (month)
      {
        case 1:
          return "ENERO";
        case 2:
          return "FEBRERO";
        case 3:
          return "MARZO";
        case 4:
          return "ABRIL";
        case 5:
          return "MAYO";
        case 6:
          return "JUNIO";
        case 7:
          return "JULIO";
        case 8:
          return "AGOSTO";
        case 9:
          return "SEPTIEMBRE";
        case 10:
          return "OCTUBRE";
        case 11:
          return "NOVIEMBRE";
        case 12:
          return "DICIEMBRE";
        default:
          return "";
      }
    }
  }
}
