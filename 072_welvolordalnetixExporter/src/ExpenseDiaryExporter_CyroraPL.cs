/*
 * Fills fixed header cells of a worksheet with owner, manager, cost center, period, car plate,
 * currency and opening balance values. It also appends currency abbreviations to label cells in
 * rows 14 to 18. Without a secondary currency, cell row 17, column 2 is copied over the
 * secondary-currency cells instead. The secondary-currency sums override is empty.
 */
using Serilog;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Syncfusion.XlsIO;

namespace welvolor.dalnetix.Exporter
{
    class ExpenseDiaryExporter_CyroraPL : ExpenseDiaryExporter
	{
		public ExpenseDiaryExporter_CyroraPL(DiaryBO diary, SystemInfoBO info, string templatePath, CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS, string pOutputFile, PrintTemplateVO templateName)
             : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {
        }

        /// <summary>
        /// Left empty so that no secondary-currency sums are written.
        /// </summary>
        protected override void ExcelExportSetSumsInSecondaryCurrency(IRange cells)
        {
			
        }

        protected override void ExcelExportFillHeader(IRange cells)
        {
            UserBO ubo = new UserBO(Diary.Values.Owner);
			ubo.find();
			
			PersonBO po = new PersonBO(Diary.Values.Owner.Person);
			po.ensureLoaded(false,false,false);
			
			// Loads the cost center so that its No is available when row 6 is written.
			if(Diary.Values.Owner.CostCenter != null) { new CostCenterBO(Diary.Values.Owner.CostCenter).ensureLoaded(); }
			
			if(Diary.Values.Owner != null && Diary.Values.Owner.Details != null) {
				// The card number, personal number and currency cells are written only when owner
				// details exist.
				CommonXlsServices.CellSetValue(cells, 2, 3, Diary.Values.Owner.Details.CreditCardNo);
			}
			CommonXlsServices.CellSetValue(cells, 3, 3, Diary.Values.Owner.DisplayName);
			// Writes an empty value if no manager is found for the owner.
			CommonXlsServices.CellSetValue(cells, 4, 3, new UserBO(Diary.Values.Owner).findAMForUser()?.DisplayName ?? "");
			if(Diary.Values.Owner != null && Diary.Values.Owner.Details != null) {
				CommonXlsServices.CellSetValue(cells, 5, 3, Diary.Values.Owner.Details.PersonalNo);
			}
			CommonXlsServices.CellSetValue(cells, 6, 3, Diary.Values.Owner.CostCenter == null ? "" : Diary.Values.Owner.CostCenter.No);

			CommonXlsServices.CellSetValue(cells, 2, 5, Diary.Values.Period.Title);
			// Writes the plate of the owner's default car for the diary's period.
			CommonXlsServices.CellSetValue(cells, 3, 5, CarBO.getDefaultCarPlateForUser(Diary.Values.Owner, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd));
			if(Diary.Values.Owner != null && Diary.Values.Owner.Details != null) {
				CommonXlsServices.CellSetValue(cells, 5, 5, _priCur.Abbreviation);
			}
			// The opening balance is written as it is, without a currency suffix.
			CommonXlsServices.CellSetValue(cells, 6, 5, Diary.Values.OpeningBalance);


			// Appends the abbreviation to the template's label text, so "Total" becomes "Total
			// EUR"; an empty cell gives " EUR".
			CommonXlsServices.CellSetValue(cells, 14, 3, (CommonXlsServices.CellGetValue(cells, 14, 3)?.ToString()) + " " + _priCur.Abbreviation);
			CommonXlsServices.CellSetValue(cells, 15, 3, (CommonXlsServices.CellGetValue(cells, 15, 3)?.ToString()) + " " + _priCur.Abbreviation);
			if(_secCur != null)
			{
				CommonXlsServices.CellSetValue(cells, 17, 3, (CommonXlsServices.CellGetValue(cells, 17, 3)?.ToString()) + " " + _secCur.Abbreviation);
				CommonXlsServices.CellSetValue(cells, 18, 3, (CommonXlsServices.CellGetValue(cells, 18, 3)?.ToString()) + " " + _secCur.Abbreviation);
			}
			else
			{
				// Copies cell row 17, column 2 over the secondary-currency cells; the copy to row
				// 18, column 5 happens only when ED_PL_Customisation is set.
				CommonXlsServices.CellCopy(cells, 17, 2, 17, 3);
				CommonXlsServices.CellCopy(cells, 17, 2, 18, 3);
				CommonXlsServices.CellCopy(cells, 17, 2, 17, 4);
				CommonXlsServices.CellCopy(cells, 17, 2, 18, 4);
				CommonXlsServices.CellCopy(cells, 17, 2, 17, 5);
				if(SystemInfo.Values.ED_PL_Customisation) { CommonXlsServices.CellCopy(cells, 17, 2, 18, 5); }
			}
        }
    }
}
