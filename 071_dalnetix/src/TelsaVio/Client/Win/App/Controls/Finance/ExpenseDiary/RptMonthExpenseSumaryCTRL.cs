/*
 * Shows one diary's expense overview in two grids, cost centers above and brands below, with a
 * caption line above them. Assigning ExpenseDiary stores the diary and reads again at once through
 * refreshData, which asks DiaryBO for a DataSet filtered by the diary's owner and period and the
 * session's data territory, then binds its tables named CostCenter and Brand. Errors during
 * construction or reading are shown to the user and not rethrown.
 */
using System;
using System.ComponentModel;
using System.Data;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    /// <summary>
    /// Expenses of one diary's period summed by cost center and by brand.
    /// </summary>
    public partial class RptMonthExpenseSumaryCTRL : AppBaseUserControl
    {
        private DiaryBO _diary;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiaryBO ExpenseDiary
        {
            get { return _diary; }
            // Every assignment triggers a fresh read, even of the same diary; null clears the
            // grids and the caption.
            set { _diary = value; refreshData(); }
        }

        public RptMonthExpenseSumaryCTRL()
        {
            try
            {
                InitializeComponent();
                // Localization is skipped in the designer.
                if (!IsDesignMode)
                {
                    localizeUserControlControls(this);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Reads the overview for the diary owner and period; without a diary the grids are emptied.
        /// </summary>
        public void refreshData()
        {
            try
            {
                if (_diary == null)
                {
                    grdCostCenter.DataSource = null;
                    grdBrand.DataSource = null;
                    lblGridInfo.Text = "";
                    return;
                }

                DataSet ds = DiaryBO.repMonthlyExpenseOverview(
                    new DiaryVO.RepMonthExpenseOverviewFLTR(_diary.Values.Owner, _diary.Values.Period),
                    AppSession.Instance.SystemInfo.Values.DataTeritory);

                grdCostCenter.DataSource = ds.Tables["CostCenter"];
                grdBrand.DataSource = ds.Tables["Brand"];
                // With the template as written, a period named March with 4 cost center rows and 7
                // brand rows gives "March (4 cost centers, 7 brands)".
                lblGridInfo.Text = string.Format(LocalizeKey("lblGridInfo", "{0} ({1} cost centers, {2} brands)"),
                    _diary.Values.Period.DisplayName, ds.Tables["CostCenter"].Rows.Count, ds.Tables["Brand"].Rows.Count);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
