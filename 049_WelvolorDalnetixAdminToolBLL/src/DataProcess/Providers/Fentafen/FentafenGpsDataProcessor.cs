/*
 * Reads GPS trip-log workbooks sheet by sheet and turns each trip row that is not private into a
 * flat record for export. ValidateStructure checks each sheet's header row against 25 expected
 * columns in order. Read exports each sheet to a DataTable, drops the fuel, comment and waypoint
 * columns, renames the rest to TF_ field names, and tags each row with a registration plate taken
 * from the sheet's top rows. Convert packs each resulting dictionary into an ExportRecord holding
 * one item element with one attribute per field.
 */
using Welvolor.Dalnetix.AdminTool.BLL.Managers.FentafenGPS;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Dalnetix.GrossToNet.Contract;
using Syncfusion.XlsIO;
using DataTable = System.Data.DataTable;


namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fentafen
{
    public class FentafenGpsDataProcessor : BaseModuleSettingsProcessor
    {
        /// <summary>
        /// These are the header texts as they appear in the workbook's header row;
        /// ValidateStructure checks them and Read removes or renames columns by them, so any change
        /// must match the source file.
        /// </summary>
        public const string Date = "Dátum";
        public const string From = "Od";
        public const string FromAddress = "Od adresa";
        public const string To = "Do";
        public const string ToAddress = "Do adresa";
        public const string TachometerStart = "Tacho. zač.";
        public const string TachometerEnd = "Tacho. koniec";
        public const string Distance = "Vzdialenosť";
        public const string DrivingTime = "Doba jazdy";
        public const string ParkingTime = "Doba státia";
        public const string Tank = "Tank. (l)";
        public const string Price = "Cena s DPH";
        public const string GasUsage = "Spotreba (l) - Prietokomer";
        public const string AverageGasUsage = "Spotreba priem. (l|100km)";
        public const string AverageSpeed = "Priemerná rýchlosť (km|h)";
        public const string MaxSpeed = "Maximálna rýchlosť (km|h)";
        public const string Driver = "Vodič";
        public const string Comment = "Komentár jazdy";
        public const string PrivateRide = "Súkr.";
        public const string Ascented = "Nastoupané (m)";
        public const string Decented = "Sestoupané (m)";
        public const string Notes = "Poznámky";
        public const string WaypointTime = "Čas WP";
        public const string Waypoints = "Waypointy";
        public const string WaypointsGroup = "Skupiny waypointov";
        public const string StartLatitude = "Zemepisná šírka Začiatok";
        public const string StartLongitude = "Zemepisná dĺžka Začiatok";

        public const string EndLatitude = "Zemepisná šírka Koniec";
        public const string EndLongitude = "Zemepisná dĺžka Koniec";


        public override void Initialize(ProcessFile file)
        {
            base.Initialize(file);
        }

        /// <summary>
        /// Returns null when every value is null; otherwise each key becomes an attribute of an
        /// item element and null values are written as empty strings, so every key must be a valid
        /// XML name.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            #region quick and dirty
            var r = (Dictionary<string, object>)record;

            if (r.Values.All(x=>x==null))
            {
                return null;
            }
            var result = new ExportRecord();
            result.ProcessFileId = this.LocalFileId;
            result.Status = RecordStatus.NotProcessed;
            result.Data = new XDocument(new XElement("item", r.Select(x => new XAttribute(x.Key, x.Value ?? ""))));
            return result;
            #endregion
        }

        /// <summary>
        /// This is an iterator, so the workbook is opened only when enumeration starts, and records
        /// are yielded sheet by sheet and row by row.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            var workbook = ExcelUtil.Open(LocalFile);

            foreach (var worksheet in workbook.Worksheets)
            {
                // Row 5 holds the column names, matching the zero-based Rows[4] used in
                // ValidateStructure; the row count is the sheet's row count minus 8, which leaves
                // the bottom rows out; formula cells come through as computed values.
                var dt = worksheet.ExportDataTable(5, 1, worksheet.Rows.Length - 8, worksheet.Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);
                // DataColumnCollection.Remove throws when the name is absent, so each of these
                // headers must exist in every sheet.
                dt.Columns.Remove(Tank);
                dt.Columns.Remove(Price);
                dt.Columns.Remove(GasUsage);
                dt.Columns.Remove(AverageGasUsage);
                dt.Columns.Remove(Comment);
                dt.Columns.Remove(Notes);
                dt.Columns.Remove(WaypointTime);
                dt.Columns.Remove(Waypoints);
                dt.Columns.Remove(WaypointsGroup);

                // The column indexer returns null for an unknown name, so a missing header fails
                // here; the two address columns are looked up as Column1 and Column2, not by the
                // header text that ValidateStructure writes.
                dt.Columns[Date].ColumnName = "TRACK_DATE";
                dt.Columns[From].ColumnName = "TF_FROM";
                dt.Columns["Column1"].ColumnName = "TF_ADDRESS_FROM";
                dt.Columns[To].ColumnName = "TF_TO";
                dt.Columns["Column2"].ColumnName = "TF_ADDRESS_TO";
                dt.Columns[TachometerStart].ColumnName = "TF_INITIAL_KM";
                dt.Columns[TachometerEnd].ColumnName = "TF_CLOSING_KM";
                dt.Columns[Distance].ColumnName = "TF_DISTANCE";
                dt.Columns[DrivingTime].ColumnName = "TF_JOURNEY_TIME";
                dt.Columns[ParkingTime].ColumnName = "TF_WAIT_TIME";
                dt.Columns[AverageSpeed].ColumnName = "TF_AVG_SPEED";
                dt.Columns[MaxSpeed].ColumnName = "TF_MAX_SPEED";
                dt.Columns[Driver].ColumnName = "TF_DRIVER";
                dt.Columns[PrivateRide].ColumnName = "TF_PRIVATE_RIDE";
                dt.Columns[Ascented].ColumnName = "TF_ASCENDED_METERS";
                dt.Columns[Decented].ColumnName = "TF_DESCENDED_METERS";
                dt.Columns[StartLatitude].ColumnName = "TF_LATTITUDE_START";
                dt.Columns[StartLongitude].ColumnName = "TF_LONGITUDE_START";
                dt.Columns[EndLatitude].ColumnName = "TF_LATTITUDE_END";
                dt.Columns[EndLongitude].ColumnName = "TF_LONGITUDE_END";

                // The plate is taken from the third row of the first column; first the code tries
                // two capitals, a space and five word characters (text with AB 12CDE gives
                // AB12CDE), then three word characters, a space and four digits, and otherwise it
                // uses a fixed fallback.
                var vrpRecord = worksheet.Columns[0].Rows[2].Value;
                var VRP = Regex.Match(vrpRecord, @"[A-Z]{2} \w{5}").Value.Replace(" ", "");
                if(String.IsNullOrEmpty(VRP))
                    VRP = Regex.Match(vrpRecord, @"\w{3} \d{4}").Value.Replace(" ", "");
                if(String.IsNullOrEmpty(VRP))
                    VRP = "Chyba";

                foreach (DataRow value in dt.Rows)
                {
                    // A row whose private-ride cell equals the literal áno is skipped entirely.
                    if ((string)value["TF_PRIVATE_RIDE"] == "áno")
                        continue;


                    // The plate goes in first under its own key, followed by every column with
                    // DBNull turned into null, so all dictionaries from one sheet share the same
                    // keys.
                    var dic = new Dictionary<string, object>();
                    dic.Add("VEHICLE_REGISTARTION_PLATE", VRP);
                    foreach (DataColumn col in value.Table.Columns)
                    {
                        dic.Add(col.ColumnName, value[col] is DBNull ? null : value[col]);
                    }

                    yield return dic;
                }
            }
        }

        protected override object TransformData(string columnName, object o)
        {
            return o;
        }

        /// <summary>
        /// Each CheckColumn call collects problems, and CheckIfError raises them once, after all
        /// sheets have been checked.
        /// </summary>
        public override void ValidateStructure()
        {
            var workbook = ExcelUtil.Open(LocalFile);
            foreach (var ws in workbook.Worksheets)
            {
                // Writes the expected header text into the address header cells at indexes 2 and
                // 4, so the FromAddress and ToAddress checks below find it.
                ws.Rows[4].Cells[2].Value = FromAddress;
                ws.Rows[4].Cells[4].Value = ToAddress;

                // i hands each check its column index, 0 through 24, so these calls must follow
                // the sheet's column order, and adding or removing one shifts every later index;
                // the four coordinate columns renamed in Read are not checked here.
                var i = 0;
                CheckColumn<DateTime>(ws, 4, 3, true, i++,Date);
                CheckColumn<string>(ws, 4, 3, true, i++, From);
                CheckColumn<string>(ws, 4, 3, true, i++, FromAddress);
                CheckColumn<string>(ws, 4, 3, true, i++, To);
                CheckColumn<string>(ws, 4, 3, true, i++, ToAddress);
                CheckColumn<decimal>(ws, 4, 3, true, i++, TachometerStart);
                CheckColumn<decimal>(ws, 4, 3, true, i++, TachometerEnd);
                CheckColumn<decimal>(ws, 4, 3, true, i++, Distance);
                CheckColumn<string>(ws, 4, 3, true, i++, DrivingTime);
                // ParkingTime is checked through an overload that also passes each value to
                // FentafenGPSCommon.Is_TF_WAIT_TIME_Valid.
                CheckColumn<string>(ws, 4, 3, false, true, val=>FentafenGPSCommon.Is_TF_WAIT_TIME_Valid(val), i++, ParkingTime);
                CheckColumn<decimal>(ws, 4, 3, false, i++, Tank);
                CheckColumn<decimal>(ws, 4, 3, false, i++, Price);
                CheckColumn<decimal>(ws, 4, 3, false, i++, GasUsage);
                CheckColumn<decimal>(ws, 4, 3, false, i++, AverageGasUsage);
                CheckColumn<decimal>(ws, 4, 3, true, i++, AverageSpeed);
                CheckColumn<decimal>(ws, 4, 3, true, i++, MaxSpeed);
                CheckColumn<string>(ws, 4, 3, true, i++, Driver);
                CheckColumn<string>(ws, 4, 3, false, i++, Comment);
                CheckColumn<string>(ws, 4, 3, true, i++, PrivateRide);
                CheckColumn<decimal>(ws, 4, 3, false, i++, Ascented);
                CheckColumn<decimal>(ws, 4, 3, false, i++, Decented);
                CheckColumn<string>(ws, 4, 3, false, i++, Notes);
                CheckColumn<string>(ws, 4, 3, false, i++, WaypointTime);
                CheckColumn<string>(ws, 4, 3, false, i++, Waypoints);
                CheckColumn<string>(ws, 4, 3, false, i++, WaypointsGroup);
            }

            CheckIfError();
        }
    }
}
