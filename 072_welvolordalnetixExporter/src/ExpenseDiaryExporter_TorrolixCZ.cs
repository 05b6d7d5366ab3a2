/*
 * Builds a Syncfusion XlsIO expense-diary workbook by overriding steps of a base exporter. It
 * fills the header cells and writes each included diary entry into rows of the first worksheet,
 * starting at row 11. It then repoints the SUM totals and, when grouping is enabled, writes
 * per-type totals to the second worksheet. After the base tracking step, it appends visible copies
 * of named template sheets: one summary sheet per car or other expense type, and one sheet per
 * representation entry. Each appended copy is picked up as the last worksheet, so copying and
 * filling must stay paired.
 */
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.Finance;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;


namespace welvolor.dalnetix.Exporter
{
    class ExpenseDiaryExporter_TorrolixCZ : ExpenseDiaryExporter
    {
        /// <summary>
        /// Type keys that each get one summary sheet from the "OthersExpTemplate" copy. The three
        /// key lists share no key, so a type is handled by at most one Fill method; a key in no
        /// list gets no extra sheet.
        /// </summary>
        List<string> expOthers = new List<string> { "EXP_OTHERS", "EXP_OFFICE", "EXP_ACCOMODATION", "EXP_FARE", "EXP_POST" };
        /// <summary>
        /// Type keys whose entries each get their own sheet from the "RepreExpTemplate" copy,
        /// rather than one summary per type.
        /// </summary>
        List<string> expRepre = new List<string> { "EXP_SEMINARY", "EXP_GIFTS", "EXP_GIFTSII", "EXP_OFFICE_CUSTOMER"};

        /// <summary>
        /// Type keys that each get one summary sheet from the "CarExpTemplate" copy.
        /// </summary>
        List<string> expCar = new List<string> 
        {
            "EXP_CARSERVICE",
            "EXP_PHM",
            "EXP_PHMCARD",
            "EXP_CARWASH",
            "EXP_CARWASHCARD",
            "EXP_CAREXPEDITURES",
            "EXP_CAREXPDTRSCARD",
            "EXP_PARKING"
        };


        /// <summary>
        /// Adds no state of its own; everything is forwarded to the base exporter, which supplies
        /// Diary, SystemInfo, MS and the currencies used below.
        /// </summary>
        public ExpenseDiaryExporter_TorrolixCZ(DiaryBO diary, TelsaVio.Core.Objects.SystemInfoBO info, string templatePath, TelsaVio.Core.Values.Finance.CurrencyVO pri, TelsaVio.Core.Values.Finance.CurrencyVO sec, TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting pMS, global::dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting pTDMS, string pOutputFile, welvolor.dalnetix.Core.Values.PrintTemplateVO templateName) : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {
        }

        protected override void ExcelExportAddTrackingDiaryExport(IWorksheets sheets)
        {
            // The base tracking export runs first, then the sheets for car, other and
            // representation expenses. Each sheet is appended to the end, so they appear in that
            // order after whatever the base added.
            base.ExcelExportAddTrackingDiaryExport(sheets);
            FillCarExpenses(sheets);
            FillOthersExpenses(sheets);
            FillRepreExpenses(sheets);
        }


        /// <summary>
        /// Groups the diary entries by type key in order of first appearance and writes a count and
        /// total for each car type onto a fresh template copy.
        /// </summary>
        private void FillCarExpenses(IWorksheets sheets)
        {
            // skupiny výdaÄŤÅŻ
            var expGroups = from q in this.Diary.DiaryEntries group q by q.Type.TypeKey into w select w;
            foreach (var item in expGroups)
            {
                if (expCar.Contains(item.Key))
                {
                    // AddCopy appends the copy as the last worksheet, which is why the next line
                    // fetches it by index Count - 1. A missing template name would fail here.
                    sheets.AddCopy(sheets["CarExpTemplate"]);
                    IWorksheet ws = sheets[sheets.Count - 1];
                    ws.Name = item.Key;
                    // The copy is shown regardless of how the template sheet is set.
                    ws.Visibility = WorksheetVisibility.Visible;
                    int count = item.Count();
                    // Example: three EXP_PARKING entries of 50, 120 and 30 give count 3 in row 36,
                    // column 3, and total 200 in row 36, column 8.
                    double amount = item.Sum(w => w.Amount);
                    
                    // The caption comes from the first entry of the group; all entries in it share
                    // the same type key.
                    CommonXlsServices.CellSetValue(ws.Range, 2, 2, item.First().Type.DisplayName, false, CommonXlsServices.ExcelDataFormat.Unknown);
                    CommonXlsServices.CellSetValue(ws.Range, 36, 3, count, false, CommonXlsServices.ExcelDataFormat.Unknown);
                    CommonXlsServices.CellSetValue(ws.Range, 36, 8, amount, false, CommonXlsServices.ExcelDataFormat.Unknown);
                }
            }
                
        }


        /// <summary>
        /// Same procedure as the car sheets, using the others template and key list, with identical
        /// cell positions for caption, count and total.
        /// </summary>
        private void FillOthersExpenses(IWorksheets sheets)
        {
            // skupiny výdaÄŤÅŻ
            var expGroups = from q in this.Diary.DiaryEntries group q by q.Type.TypeKey into w select w;
            foreach (var item in expGroups)
            {
                if (expOthers.Contains(item.Key))
                {
                    sheets.AddCopy(sheets["OthersExpTemplate"]);
                    IWorksheet ws = sheets[sheets.Count - 1];
                    ws.Name = item.Key;
                    ws.Visibility = WorksheetVisibility.Visible;
                    int count = item.Count();
                    double amount = item.Sum(w => w.Amount);

                    CommonXlsServices.CellSetValue(ws.Range, 2, 2, item.First().Type.DisplayName, false, CommonXlsServices.ExcelDataFormat.Unknown);
                    CommonXlsServices.CellSetValue(ws.Range, 36, 3, count, false, CommonXlsServices.ExcelDataFormat.Unknown);
                    CommonXlsServices.CellSetValue(ws.Range, 36, 8, amount, false, CommonXlsServices.ExcelDataFormat.Unknown);
                }
            }
        }


        /// <summary>
        /// Unlike the two summary methods, this creates one sheet for every entry of a
        /// representation type.
        /// </summary>
        private void FillRepreExpenses(IWorksheets sheets)
        {
            // skupiny výdaÄŤÅŻ
            var expGroups = from q in this.Diary.DiaryEntries group q by q.Type.TypeKey into w select w;
            foreach (var item in expGroups)
            {
                if (expRepre.Contains(item.Key))
                {
                    // i numbers the sheets within one type group and is reset for each group.
                    int i = 1;
                    foreach (EntryVO entry in item)
                    {
                        sheets.AddCopy(sheets["RepreExpTemplate"]);
                        IWorksheet ws = sheets[sheets.Count - 1];
                        // Example: two EXP_GIFTS entries produce sheets EXP_GIFTS_1 and
                        // EXP_GIFTS_2, while a lone entry keeps the plain name EXP_GIFTS.
                        ws.Name = item.Count() > 1 ? item.Key + "_" + i.ToString() : item.Key;
                        ws.Visibility = WorksheetVisibility.Visible;
                        
                        // The date is written as fixed text in day.month.year form, not as an
                        // Excel date value.
                        CommonXlsServices.CellSetValue(ws.Range, 2, 2, entry.Date.ToString("dd.MM.yyyy"), false, CommonXlsServices.ExcelDataFormat.Unknown);
                        CommonXlsServices.CellSetValue(ws.Range, 7, 1, entry.Type.DisplayName, false, CommonXlsServices.ExcelDataFormat.Unknown);
                        CommonXlsServices.CellSetValue(ws.Range, 18, 4, entry.Amount, false, CommonXlsServices.ExcelDataFormat.Unknown);

                        string tag1 = string.Empty;
                        // The cell at row 4, column 2 gets the first workplace address of the
                        // person behind the first target. If that person has no workplace, it gets
                        // the target's IdNo1 instead. With no targets, it is left empty.
                        if(entry.Targets.Any())
                        {
                            var workplaces = new TelsaVio.Core.Objects.PersonBO(entry.Targets[0].ReferencedObject.Id).ListAllWorkplaces(false);
                            if (workplaces != null && workplaces.Count > 0)
                            {
                                var wp = workplaces[0];
                                tag1 = wp != null ? wp.Address.PrintName : string.Empty;
                            }
                            else
                            {
                                tag1 = entry.Targets[0] != null ? entry.Targets[0].IdNo1 : string.Empty;
                            }
                        }
                        CommonXlsServices.CellSetValue(ws.Range, 4, 2, tag1, false, CommonXlsServices.ExcelDataFormat.Unknown);

                        // Target lines start at row 10 and take one row per target, so many
                        // targets run further down the sheet.
                        var startRowForTag2 = 10;
                        if (entry.Targets != null && entry.Targets.Count > 0)
                        {

                            // A missing cost centre leaves empty parentheses after each target
                            // name.
                            string ccAppendix = entry.CostCenter != null ? entry.CostCenter.Caption : string.Empty;
                            // The amount is split equally as a double. Example: 300 across three
                            // targets writes 100 into column 4 of rows 10, 11 and 12; 100 across
                            // three gives 33.333… each.
                            double share = entry.Amount / entry.Targets.Count;

                            foreach (var t in entry.Targets)
                            {
                                CommonXlsServices.CellSetValue(ws.Range, startRowForTag2, 1, t.Name + " (" + ccAppendix + ")", false, CommonXlsServices.ExcelDataFormat.Unknown);
                                CommonXlsServices.CellSetValue(ws.Range, startRowForTag2, 4, share, false, CommonXlsServices.ExcelDataFormat.Unknown);
                                startRowForTag2++;
                            }
                        }

                        i++;
                    }
                }
            }
        }


        /// <summary>
        /// Fills the summary header of the sheet from the diary owner, its period and the
        /// currencies.
        /// </summary>
        protected override void ExcelExportFillHeader(IRange cells)
        {
            // Constructs and loads the owner's user and person objects, and the cost centre object
            // if there is one, before the header cells are written.
            UserBO user = new UserBO(this.Diary.Values.Owner);
            user.find();
            PersonBO person = new PersonBO(this.Diary.Values.Owner.Person);
            person.ensureLoaded(false, false, false);
            if (this.Diary.Values.Owner.CostCenter != null)
            {
                CostCenterBO cc = new CostCenterBO(this.Diary.Values.Owner.CostCenter);
                cc.ensureLoaded(); 
            }

            CommonXlsServices.CellSetValue(cells, 3, 3, this.Diary.Values.Owner.DisplayName, false, CommonXlsServices.ExcelDataFormat.Unknown);
            if(this.Diary.Values.Owner != null && this.Diary.Values.Owner.Details != null)
            {
                CommonXlsServices.CellSetValue(cells, 4, 3, this.Diary.Values.Owner.Details.PersonalNo, false, CommonXlsServices.ExcelDataFormat.Unknown);
            }
            // An owner without a cost centre gets an empty string rather than a blank cell write
            // being skipped.
            CommonXlsServices.CellSetValue(cells, 5, 3, this.Diary.Values.Owner.CostCenter == null ? "" : this.Diary.Values.Owner.CostCenter.No, false, CommonXlsServices.ExcelDataFormat.Unknown);
            CommonXlsServices.CellSetValue(cells, 2, 5, this.Diary.Values.Period.Title, false, CommonXlsServices.ExcelDataFormat.Unknown);
            // The car plate is looked up for the owner across the whole period, from DateStart to
            // DateEnd.
            CommonXlsServices.CellSetValue(cells, 3, 5, global::dalnetix.Core.Objects.Tracking.CarBO.getDefaultCarPlateForUser(this.Diary.Values.Owner, this.Diary.Values.Period.DateStart, this.Diary.Values.Period.DateEnd), false, CommonXlsServices.ExcelDataFormat.Unknown);
            if(this.Diary.Values.Owner != null && this.Diary.Values.Owner.Details != null)
            {
                // The primary currency abbreviation is written only when the owner has details
                // loaded.
                CommonXlsServices.CellSetValue(cells, 4, 5, this._priCur.Abbreviation, false, CommonXlsServices.ExcelDataFormat.Unknown);
            }
            if (this._secCur != null)
            {
                // Appends the secondary currency to the existing label. Example: "Sum" with "EUR"
                // becomes "Sum EUR"; an empty cell yields " EUR", because a null value
                // concatenates as an empty string.
                CommonXlsServices.CellSetValue(cells, 17, 3, CommonXlsServices.CellGetValue(cells, 17, 3)?.ToString() + " " + this._secCur.Abbreviation, false, CommonXlsServices.ExcelDataFormat.Unknown);
                CommonXlsServices.CellSetValue(cells, 18, 3, CommonXlsServices.CellGetValue(cells, 18, 3)?.ToString() + " " + this._secCur.Abbreviation, false, CommonXlsServices.ExcelDataFormat.Unknown);
            }
            else
            {
                // kopie
                CommonXlsServices.CellCopy(cells, 17, 2, 17, 3);
                // Without a secondary currency, the content of the cell at row 17, column 2 is
                // copied over five cells, replacing what the template held there.
                CommonXlsServices.CellCopy(cells, 17, 2, 18, 3);
                CommonXlsServices.CellCopy(cells, 17, 2, 17, 4);
                CommonXlsServices.CellCopy(cells, 17, 2, 18, 4);
                CommonXlsServices.CellCopy(cells, 17, 2, 17, 5);
            }
        }


        /// <summary>
        /// Writes the entry rows and totals. Worksheet 0 receives one row per included entry, and
        /// worksheet 1 receives the optional per-type sums and is made visible.
        /// </summary>
        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            int counter = 0;
            IWorksheets workbooks = wb.Worksheets;

            IWorksheet wsRaw = workbooks[counter++];
            IWorksheet wsPrepared = workbooks[counter++];
            wsPrepared.Visibility = WorksheetVisibility.Visible;

            IRange row = null;
            int rowCounter = 11; // radek se zadnou polozkou
            IRange rowTmp;

            //category -> sum
            Dictionary<EntryTypeVO, double> group = new Dictionary<EntryTypeVO, double>();
            // Sorts the diary's own entry list in place, so any later reader of DiaryEntries sees
            // this order too.
            this.Diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer());
            int iLastEntryRow = 0;
            foreach (EntryVO entry in this.Diary.DiaryEntries)
            {
                // Non-cash entries are skipped unless either the payment-type column or export of
                // all payment types is enabled.
                if (!EDPaymentTypeBO.IsCash(entry.PaymentType) && SystemInfo.Values.ED_ExportPaymentTypeColumn == false && MS.ExportAllPaymentTypes == false)
                {
                    continue;
                }
                // Types listed for exclusion from the balance appear neither in the rows nor in
                // the group sums.
                if (SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(entry.Type.TypeKey))
                {
                    continue;
                }
                // Sums amounts per entry type for the second sheet. Example: entries of one type
                // with 100 and 50 accumulate to 150.
                if (SystemInfo.Values.ED_ExportGroupByTypes)
                {
                    if (group.ContainsKey(entry.Type))
                    {
                        group[entry.Type] += entry.Amount;
                    }
                    else
                    {
                        group.Add(entry.Type, entry.Amount);
                    }
                }

                EntryBO bo = new EntryBO(entry);

                // Takes the whole sheet row at rowCounter; the writes below address it as row 1 of
                // that range.
                row = wsRaw[rowCounter++, 1].EntireRow;
                rowTmp = row;

                row.CellStyle.Font.Color = ExcelKnownColors.Black;

                //Datum
                CommonXlsServices.CellSetValue(rowTmp, 1, 2, entry.Date, true, CommonXlsServices.ExcelDataFormat.Unknown);
                //Popis
                CommonXlsServices.CellSetValue(rowTmp, 1, 3, entry.Description, true, CommonXlsServices.ExcelDataFormat.Unknown);
                //pouze pro vydaje
                if (entry.Type.IsExpense)
                {
                    //Evidenčni cislo dokladu
                    CommonXlsServices.CellSetValue(rowTmp, 1, 1, entry.No, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    //Castka 
                    CommonXlsServices.CellSetValue(rowTmp, 1, 5, entry.Amount, true, CommonXlsServices.ExcelDataFormat.AsDouble);

                    //stredisko pouze pro osobni
                    if (entry.CostCenter != null)
                    {
                        if (new CostCenterBO(entry.CostCenter).IsPersonCC)
                        {
                            CommonXlsServices.CellSetValue(rowTmp, 1, 6, entry.CostCenter.No, true, CommonXlsServices.ExcelDataFormat.Unknown);
                        }
                        //stredisko pouze pro firemni
                        if (new CostCenterBO(entry.CostCenter).IsProductCC)
                        {
                            CommonXlsServices.CellSetValue(rowTmp, 1, 7, entry.CostCenter.No, true, CommonXlsServices.ExcelDataFormat.Unknown);
                        }
                    } // pokud je prazdno velkoobjemovka
                    else
                    {
                        if (entry.CostCentersList?.Any() == true)
                        {
                            CommonXlsServices.CellSetValue(rowTmp, 1, 6,
                                string.Join(", ", entry.CostCentersList.Where(ec => new CostCenterBO(ec.CostCenter).IsPersonCC).Select(ec => ec.CostCenter.No)), true, CommonXlsServices.ExcelDataFormat.Unknown);
                            CommonXlsServices.CellSetValue(rowTmp, 1, 7,
                                string.Join(", ", entry.CostCentersList.Where(ec => new CostCenterBO(ec.CostCenter).IsProductCC).Select(ec => ec.CostCenter.No)), true, CommonXlsServices.ExcelDataFormat.Unknown);
                        }
                    }
                    // Optional columns are numbered from 8 and shift left when a setting is off.
                    // Example: with only the paid-by-card and cost-centre-name options on, targets
                    // go to 8, type to 9, card flag to 10 and cost-centre name to 11.
                    int column = 8;

                    //cil cesty
                    string targets = "";
                    if (entry.Targets.Count > 0)
                    {
                        foreach (IValueObject target in entry.Targets)
                        {
                            // Target names are joined with "; " and no leading separator.
                            targets += (targets.Equals("") ? "" : "; ") + target.DisplayName;
                        }
                    }
                    CommonXlsServices.CellSetValue(rowTmp, 1, column++, targets, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    CommonXlsServices.CellSetValue(rowTmp, 1, column++, entry.Type.TypeName, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    if (SystemInfo.Values.ED_ExportPaidVisa)
                    {
                        string paidVisa = entry.PaidVisa ? PaidByVisaTranslation : NotPaidByVisaTranslation;
                        CommonXlsServices.CellSetValue(rowTmp, 1, column++, paidVisa, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                    if (SystemInfo.Values.ED_ExportCCName)
                    {
                        CommonXlsServices.CellSetValue(rowTmp, 1, column++, entry.CostCenter?.Caption, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                    if (SystemInfo.Values.ED_ExportCCGroup)
                    {
                        CommonXlsServices.CellSetValue(rowTmp, 1, column++, entry.CostCenter?.Group?.Caption, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                    if (MS.ExportSupplierNo)
                    {
                        CommonXlsServices.CellSetValue(rowTmp, 1, column++, entry.Supplier, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                    if (SystemInfo.Values.ED_ExportInvoiceNumberColumn)
                    {
                        CommonXlsServices.CellSetValue(rowTmp, 1, column++, entry.InvoiceNo, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                    if (SystemInfo.Values.ED_ExportPaymentTypeColumn)
                    {
                        CommonXlsServices.CellSetValue(rowTmp, 1, column++, entry.PaymentType.TypeName, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    }
                }
                else
                {
                    // Income puts its amount in column 4, while expenses use column 5. The sum
                    // formulas below total D and E separately.
                    CommonXlsServices.CellSetValue(rowTmp, 1, 4, entry.Amount, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    // The type name goes to column 9, or to column 10 when the paid-by-card column
                    // is exported.
                    CommonXlsServices.CellSetValue(rowTmp, 1, 9 + (SystemInfo.Values.ED_ExportPaidVisa ? 1 : 0), entry.Type.TypeName, true, CommonXlsServices.ExcelDataFormat.Unknown);
                }

                //konec cyklu, formatovani dalsi radky
                iLastEntryRow = rowTmp.Row + 1;
                row = wsRaw[iLastEntryRow, 1].EntireRow;
                // Inserts a default-formatted row after the written one, pushing the template rows
                // below it down. Example: the first entry fills row 11 and a row is inserted at
                // 12; the next entry fills row 12 and inserts at 13.
                row.Worksheet.InsertRow(iLastEntryRow, 1, ExcelInsertOptions.FormatDefault);

            }
            // row stays null only when no entry passed the filters; the template formulas are then
            // left as they are.
            if (row != null)
            {
                // The total sits three rows below iLastEntryRow. Example: entries in rows 11–13
                // give iLastEntryRow 14, so D17 becomes =SUM(D11:D15). The cell is rewritten only
                // if it already holds a SUM formula.
                IRange sumAmountCelli = row.Worksheet.Range[string.Format("{0}{1}", "D", 3 + iLastEntryRow)];
                if (sumAmountCelli.Formula != null && sumAmountCelli.Formula.StartsWith("=SUM"))
                {
                    sumAmountCelli.Formula = string.Format("=SUM(D11:D{0})", iLastEntryRow + 1);
                }

                // Same adjustment for the column E total.
                sumAmountCelli = row.Worksheet.Range[string.Format("{0}{1}", "E", 3 + iLastEntryRow)];
                if (sumAmountCelli.Formula != null && sumAmountCelli.Formula.StartsWith("=SUM"))
                {
                    sumAmountCelli.Formula = string.Format("=SUM(E11:E{0})", iLastEntryRow + 1);
                }
            }
            // pokud je tam povoleno skupinování - pøepíše se definovaná oblast pro sum
            if (SystemInfo.Values.ED_ExportGroupByTypes)
            {
                // Group rows on the second sheet start at row 10 and overwrite existing rows
                // without inserting new ones.
                int summingRowCounter = 10; // radek se zadnou polozkou
                row = wsPrepared[summingRowCounter, 1].EntireRow;
                rowTmp = row;
                List<KeyValuePair<EntryTypeVO, double>> shortGroup = new List<KeyValuePair<EntryTypeVO, double>>(group);
                // The group totals are ordered by type display name, using a culture-sensitive
                // string comparison.
                shortGroup.Sort(delegate (KeyValuePair<EntryTypeVO, double> a, KeyValuePair<EntryTypeVO, double> b) { return a.Key.DisplayName.CompareTo(b.Key.DisplayName); });
                foreach (KeyValuePair<EntryTypeVO, double> pair in shortGroup)
                {
                    CommonXlsServices.CellSetValue(rowTmp, 1, 3, pair.Key.DisplayName, true, CommonXlsServices.ExcelDataFormat.Unknown);
                    // A type key starting with EXP_ puts its sum in column 5; any other key puts
                    // it in column 4.
                    if (pair.Key.TypeKey.StartsWith("EXP_"))
                    {
                        CommonXlsServices.CellSetValue(rowTmp, 1, 5, pair.Value, true, CommonXlsServices.ExcelDataFormat.Unknown); // sloupec pro vydaje
                    }
                    else
                    {
                        CommonXlsServices.CellSetValue(rowTmp, 1, 4, pair.Value, true, CommonXlsServices.ExcelDataFormat.Unknown); // sloupec pro prijmy
                    }
                    row = wsPrepared[++summingRowCounter, 1].EntireRow;
                    rowTmp = row;
                }
            }
            // Turns on calculation for the prepared sheet so its formulas evaluate over the values
            // just written.
            wsPrepared.EnableSheetCalculations();
        }

        protected override void ExcelFinishWorkwook(IWorkbook wb)
        {
            // Makes the first worksheet active when the workbook opens; the base finishing step is
            // not called.
            wb.ActiveSheetIndex = 0;
        }
    }
}
