/*
 * Fills an Excel workbook template with the entries of an expense diary, spreading them over five
 * worksheets taken by position. ExcelExportFillEDEntries sorts the diary's entries and filters
 * them by payment type and an exclusion list. It then passes each one to ExportSingleRow, which
 * writes it to the balance sheet or the standard sheet depending on whether its type name starts
 * with a configured prefix. Entries keyed EXP_CENTRAL are written again to a central-office sheet.
 * When grouping by type is on, per-type totals gathered in the same pass go, sorted by display
 * name, to two summary sheets, while ExcelExportFillHeader fills the owner, period, car plate and
 * currency cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Syncfusion.XlsIO;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Exporter {
    /// <summary>
    /// Reads Diary, MS, SystemInfo, _priCur and _secCur, none of which are declared in this class,
    /// and overrides three steps of the export.
    /// </summary>
    class ExpenseDiaryExporter_Torrolix : ExpenseDiaryExporter {
        /// <summary>
        /// Passes every argument to the base constructor unchanged and adds no state of its own.
        /// </summary>
        public ExpenseDiaryExporter_Torrolix(DiaryBO diary, SystemInfoBO info, String templatePath, CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, global::dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting pTDMS, string pOutputFile, PrintTemplateVO templateName)
            : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName) {

        }
            /// <summary>
            /// The empty body means this exporter writes nothing in the secondary-currency sums
            /// step.
            /// </summary>
            protected override void ExcelExportSetSumsInSecondaryCurrency(IRange cells) { }

        protected override void ExcelExportFillEDEntries(IWorkbook wb) {
            // Read once and matched case-insensitively under the invariant culture both for totals
            // and for row routing, so an entry's total and its row always land on the same side.
            String expenseDiaryExporterFilterByPrefix = this.MS.ExpenseDiaryExporterFilterByPrefix;

            // Sheets are fetched by index 0 to 4, so the template needs at least five worksheets
            // in this order: standard, group types, balance, standard balance, central office.
            int aSheetID = 0;
            IWorksheet wsStd = wb.Worksheets[aSheetID];
            IWorksheet wsGroupTypes = wb.Worksheets[++aSheetID];
            IWorksheet wsBalance = wb.Worksheets[++aSheetID];
            IWorksheet wsStdBalance = wb.Worksheets[++aSheetID];
            IWorksheet wsCentralOfficeExpenses = wb.Worksheets[++aSheetID];
            // Every sheet's first data row is row 10.
            int aRowsRangeStart = 10, aRowsRangeStart2 = 10, aRowsRangeStart3 = 10;
            IRange row = null, rowCells = null, row2 = null;
            Dictionary<EntryTypeVO, double> groupTypesExpenses = new Dictionary<EntryTypeVO, double>();
            Dictionary<EntryTypeVO, double> groupTypesBalances = new Dictionary<EntryTypeVO, double>();
            // Sorts the diary's own list in place, so the new order outlives the export and sets
            // both row order and the order totals are first added.
            Diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer());
            // Holds the row after the last written one, whatever sheet it was on; the SUM formulas
            // below are built from it.
            int iCountRecords = 0;
            foreach (EntryVO entry in Diary.DiaryEntries) {
                // A non-cash entry is kept when either the payment type column is exported or all
                // payment types are requested.
                if (!EDPaymentTypeBO.IsCash(entry.PaymentType) &&
                    !(SystemInfo.Values.ED_ExportPaymentTypeColumn || MS.ExportAllPaymentTypes)) {
                    // do not export entries paid by company card
                    continue;                    
                }
                // Excluded types appear neither as rows nor in the per-type totals.
                if (SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(entry.Type.TypeKey)) {
                    continue;
                }

                // Totals are keyed by the EntryTypeVO itself; two entries of one type with 12.5
                // and 7.5 give a single total of 20.
                if (SystemInfo.Values.ED_ExportGroupByTypes) {
                    if (entry.Type.TypeName.StartsWith(expenseDiaryExporterFilterByPrefix, true, System.Globalization.CultureInfo.InvariantCulture)) {
                        if (groupTypesBalances.ContainsKey(entry.Type)) {
                            groupTypesBalances[entry.Type] += entry.Amount;
                        } else {
                            groupTypesBalances.Add(entry.Type, entry.Amount);
                        }
                    } else {
                        if (groupTypesExpenses.ContainsKey(entry.Type)) {
                            groupTypesExpenses[entry.Type] += entry.Amount;
                        } else {
                            groupTypesExpenses.Add(entry.Type, entry.Amount);
                        }
                    }
                }

                EntryBO eduEntry = new EntryBO(entry);
                if (entry.Type.TypeName.StartsWith(expenseDiaryExporterFilterByPrefix, true, System.Globalization.CultureInfo.InvariantCulture)) {
                    // row2 is set as well, but only row is passed on.
                    row2 = wsBalance[aRowsRangeStart2++, 1].EntireRow;
                    row = row2;
                } else {
                    row = wsStd[aRowsRangeStart++, 1].EntireRow;
                }
                // ExportSingleRow inserts a blank row below the one it fills, so the next entry on
                // that sheet, at the incremented counter, lands in the fresh row and template rows
                // further down shift one per entry.
                ExportSingleRow(row, rowCells, entry, iCountRecords);
                iCountRecords = row.Row + 1;
            }

            aRowsRangeStart3 = 10;
            // Selects by TypeKey alone from the whole sorted list, so the payment and exclusion
            // checks above don't apply here, and such entries that passed them are also on the
            // standard or balance sheet.
            foreach (EntryVO entry in Diary.DiaryEntries.Where(x => { return x.Type.TypeKey == "EXP_CENTRAL"; })) {
                row = wsCentralOfficeExpenses[aRowsRangeStart3++, 1].EntireRow;
                ExportSingleRow(row, rowCells, entry, iCountRecords);
                iCountRecords = row.Row + 1;
            }
            
            // row stays null only when neither loop wrote an entry.
            if (row != null) {
                Syncfusion.XlsIO.IRange range;
                // Row and iCountRecords are taken as they stand after both loops, so the sheet is
                // the one the last entry was written to and the cells in D and E sit three rows
                // below the row after that entry.
                range = row.Worksheet.Range[String.Format("{0}{1}", "D", 3 + iCountRecords)];
                // Only a cell already holding a SUM formula is rewritten; if the last entry went
                // to row 12, iCountRecords is 13 and D16 gets =SUM(D11:D14).
                if (range.Formula != null && range.Formula.StartsWith("=SUM")) {
                    range.Formula = String.Format("=SUM(D11:D{0})", iCountRecords + 1);
                }
                range = row.Worksheet.Range[String.Format("{0}{1}", "E", 3 + iCountRecords)];
                if (range.Formula != null && range.Formula.StartsWith("=SUM")) {
                    range.Formula = String.Format("=SUM(E11:E{0})", iCountRecords + 1);
                }
            }

            // Summary sheets are filled only when the totals were gathered in the first loop.
            if (SystemInfo.Values.ED_ExportGroupByTypes) {
                aRowsRangeStart = 10;
                row = wsGroupTypes[aRowsRangeStart, 1].EntireRow;
                rowCells = row;

                var orderedExpenses = new List<KeyValuePair<EntryTypeVO, double>>(groupTypesExpenses);
                // string.CompareTo compares under the current culture, so the summary order can
                // depend on the culture the export runs under.
                orderedExpenses.Sort(delegate (KeyValuePair<EntryTypeVO, double> a, KeyValuePair<EntryTypeVO, double> b) { return a.Key.DisplayName.CompareTo(b.Key.DisplayName); });
                foreach (KeyValuePair<EntryTypeVO, double> iter in orderedExpenses) {
                    CommonXlsServices.CellSetValue(rowCells, 1, 3, iter.Key.DisplayName, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    // A key starting with EXP_ puts its total in column 5, any other in column 4,
                    // the same amount columns ExportSingleRow uses, though there the choice rests
                    // on IsExpense.
                    if (iter.Key.TypeKey.StartsWith("EXP_")) {
                        CommonXlsServices.CellSetValue(rowCells, 1, 5, iter.Value, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    } else {
                        CommonXlsServices.CellSetValue(rowCells, 1, 4, iter.Value, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                    // No row is inserted here, so summary rows overwrite the template from row 10
                    // downward.
                    row = wsGroupTypes[++aRowsRangeStart, 1].EntireRow;
                    rowCells = row;
                }

                aRowsRangeStart = 10;
                row2 = wsStdBalance[aRowsRangeStart, 1].EntireRow;
                rowCells = row2;

                // Balance-type totals go to the standard balance sheet in the same layout as the
                // expense totals.
                var orderedBalances = new List<KeyValuePair<EntryTypeVO, double>>(groupTypesBalances);
                orderedBalances.Sort(delegate (KeyValuePair<EntryTypeVO, double> a, KeyValuePair<EntryTypeVO, double> b) { return a.Key.DisplayName.CompareTo(b.Key.DisplayName); });
                foreach (KeyValuePair<EntryTypeVO, double> iter in orderedBalances) {
                    CommonXlsServices.CellSetValue(rowCells, 1, 3, iter.Key.DisplayName, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    if (iter.Key.TypeKey.StartsWith("EXP_")) {
                        CommonXlsServices.CellSetValue(rowCells, 1, 5, iter.Value, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    } else {
                        CommonXlsServices.CellSetValue(rowCells, 1, 4, iter.Value, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                    row2 = wsStdBalance[++aRowsRangeStart, 1].EntireRow;
                    rowCells = row2;
                }

            }
            // Four sheets get this call; wsStd gets none here.
            wsBalance.EnableSheetCalculations();
            wsGroupTypes.EnableSheetCalculations();
            wsStdBalance.EnableSheetCalculations();
            wsCentralOfficeExpenses.EnableSheetCalculations();
        } // ExcelExportFillEDEntries

        /// <summary>
        /// Writes one entry into the given row by column number, then inserts a blank row right
        /// below it; rowCells and newRowIndex are passed by value, so overwriting them inside
        /// leaves the caller's variables unchanged.
        /// </summary>
        private void ExportSingleRow(IRange row, IRange rowCells, EntryVO entry, int newRowIndex) {
            rowCells = row;
            // Sets the whole row's font to black whatever the template row carried.
            row.CellStyle.Font.Color = Syncfusion.XlsIO.ExcelKnownColors.Black;

            CommonXlsServices.CellSetValue(rowCells, 1, 2, entry.Date, true, CommonXlsServices.ExcelDataFormat.Unknown);
            CommonXlsServices.CellSetValue(rowCells, 1, 3, entry.Description, true, CommonXlsServices.ExcelDataFormat.Unknown);

            if (entry.Type.IsExpense) {
                // Only expense rows get the entry number in column 1 and the amount in column 5 as
                // a double.
                CommonXlsServices.CellSetValue(rowCells, 1, 1, entry.No, true, CommonXlsServices.ExcelDataFormat.Unknown);
                CommonXlsServices.CellSetValue(rowCells, 1, 5, entry.Amount, true, CommonXlsServices.ExcelDataFormat.AsDouble);

                // A cost center that is both a person and a product one writes its number to
                // columns 6 and 7; one that is neither writes to neither.
                if (entry.CostCenter is object) {
                    CostCenterBO cc = new CostCenterBO(entry.CostCenter);
                    if (cc.IsPersonCC) {
                        CommonXlsServices.CellSetValue(rowCells, 1, 6, entry.CostCenter.No, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                    if (cc.IsProductCC) {
                        CommonXlsServices.CellSetValue(rowCells, 1, 7, entry.CostCenter.No, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                }

                // Optional columns follow from 8 in a fixed order: with ED_ExportPaidVisa on, visa
                // text is column 8, targets 9 and type name 10; with it off, targets take 8 and
                // type name 9.
                int iCol = 8;
                if (SystemInfo.Values.ED_ExportPaidVisa) {
                    string paidByVisa = (entry.PaidVisa) ? this.PaidByVisaTranslation : this.NotPaidByVisaTranslation;
                    CommonXlsServices.CellSetValue(rowCells, 1, iCol++, paidByVisa, true, CommonXlsServices.ExcelDataFormat.Unknown);
                }
                string targetNames = "";
                // Joins target display names with "; ", so targets A and B give "A; B"; no targets
                // leave an empty cell that still takes its column.
                if (entry.Targets.Count > 0) {
                    foreach (var target in entry.Targets) {
                        targetNames = targetNames + (targetNames.Equals("") ? "" : "; ") + target.DisplayName;
                    }
                }
                CommonXlsServices.CellSetValue(rowCells, 1, iCol++, targetNames, true, CommonXlsServices.ExcelDataFormat.Unknown);
                CommonXlsServices.CellSetValue(rowCells, 1, iCol++, entry.Type.TypeName, true, CommonXlsServices.ExcelDataFormat.Unknown);
                if (SystemInfo.Values.ED_ExportCCName) {
                    // A missing cost center or group writes an empty cell so the later columns
                    // keep their places.
                    CommonXlsServices.CellSetValue(rowCells, 1, iCol++, entry.CostCenter?.Caption ?? "", true, CommonXlsServices.ExcelDataFormat.Unknown);
                }
                if (SystemInfo.Values.ED_ExportCCGroup) {
                    CommonXlsServices.CellSetValue(rowCells, 1, iCol++, entry.CostCenter?.Group?.Caption ?? "", true, CommonXlsServices.ExcelDataFormat.Unknown);
                }
                if (MS.ExportSupplierNo) {
                    CommonXlsServices.CellSetValue(rowCells, 1, iCol++, entry.Supplier, true, CommonXlsServices.ExcelDataFormat.Unknown);
                }
                if (SystemInfo.Values.ED_ExportInvoiceNumberColumn) {
                    CommonXlsServices.CellSetValue(rowCells, 1, iCol++, entry.InvoiceNo, true, CommonXlsServices.ExcelDataFormat.Unknown);
                }
                // Reads PaymentType.TypeName, so a null payment type is not handled here.
                if (SystemInfo.Values.ED_ExportPaymentTypeColumn) {
                    CommonXlsServices.CellSetValue(rowCells, 1, iCol++, entry.PaymentType.TypeName, true, CommonXlsServices.ExcelDataFormat.Unknown);
                }
            } else {
                // Non-expense rows put the amount in column 4 and the type name at 9 or 10, the
                // column the type name takes in expense rows under the same visa setting.
                CommonXlsServices.CellSetValue(rowCells, 1, 4, entry.Amount, true, CommonXlsServices.ExcelDataFormat.Unknown);
                CommonXlsServices.CellSetValue(rowCells, 1, 9 + (SystemInfo.Values.ED_ExportPaidVisa ? 1 : 0), entry.Type.TypeName, true, CommonXlsServices.ExcelDataFormat.Unknown);
            }

            // The inserted row sits directly under the filled one and takes default formatting.
            newRowIndex = row.Row + 1;
            row = row.Worksheet[newRowIndex, 1].EntireRow;
            row.Worksheet.InsertRow(newRowIndex, 1, ExcelInsertOptions.FormatDefault);
        } // ExportSingleRow

        /// <summary>
        /// Fills fixed cells by row and column: owner name, personal number and cost center in
        /// column 3, period title, default car plate and primary currency in column 5.
        /// </summary>
        protected override void ExcelExportFillHeader(IRange cells) {
            UserBO user = new UserBO(Diary.Values.Owner);
            // These lookups run before any cell is filled, since the cells below read the owner's
            // details, person and cost center.
            user.find();
            new PersonBO(Diary.Values.Owner.Person).ensureLoaded(false, false, false);
            if (Diary.Values.Owner.CostCenter is object) {
                new CostCenterBO(Diary.Values.Owner.CostCenter).ensureLoaded();
            }
            CommonXlsServices.CellSetValue(cells, 2, 3, Diary.Values.Owner.DisplayName);
            if (Diary.Values.Owner is object && Diary.Values.Owner.Details is object) {
                CommonXlsServices.CellSetValue(cells, 3, 3, Diary.Values.Owner.Details.PersonalNo);
            }
            // An owner without a cost center gets an empty cell instead of a number.
            CommonXlsServices.CellSetValue(cells, 4, 3, ((Diary.Values.Owner.CostCenter is null)?"": Diary.Values.Owner.CostCenter.No));
            CommonXlsServices.CellSetValue(cells, 2, 5, Diary.Values.Period.Title);
            // The car plate is looked up for the owner over the diary period's start and end
            // dates.
            CommonXlsServices.CellSetValue(cells, 3, 5, global::dalnetix.Core.Objects.Tracking.CarBO.getDefaultCarPlateForUser(Diary.Values.Owner, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd));
            if (Diary.Values.Owner is object && Diary.Values.Owner.Details is object) {
                CommonXlsServices.CellSetValue(cells, 4, 5, _priCur.Abbreviation);
            }
            // With a secondary currency, its abbreviation is appended after a space to the texts
            // in rows 17 and 18 of column 3; "Total" becomes "Total EUR", and an empty cell, read
            // as null, becomes " EUR" because null concatenates as empty.
            if (_secCur != null) {
                CommonXlsServices.CellSetValue(cells, 17, 3, CommonXlsServices.CellGetValue(cells, 17, 3)?.ToString() + " " + _secCur.Abbreviation);
                CommonXlsServices.CellSetValue(cells, 18, 3, CommonXlsServices.CellGetValue(cells, 18, 3)?.ToString() + " " + _secCur.Abbreviation);
            } else {
                // Without a secondary currency, CellCopy is called with row 17, column 2 as its
                // first pair and each of five cells in rows 17 and 18 as the second.
                CommonXlsServices.CellCopy(cells, 17, 2, 17, 3);
                CommonXlsServices.CellCopy(cells, 17, 2, 18, 3);
                CommonXlsServices.CellCopy(cells, 17, 2, 17, 4);
                CommonXlsServices.CellCopy(cells, 17, 2, 18, 4);
                CommonXlsServices.CellCopy(cells, 17, 2, 17, 5);
            }
        }
    }
}
