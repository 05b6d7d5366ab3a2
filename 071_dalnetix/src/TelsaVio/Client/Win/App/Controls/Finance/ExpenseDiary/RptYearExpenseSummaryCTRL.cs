/*
 * Shows the diary owner's expenses for the calendar year in which the diary's period starts, in
 * cost center and brand grids, plus a budget grid docked at the bottom. Setting ExpenseDiary reads
 * again at once, while BU is a plain property read only during that read, so setData assigns BU
 * before the diary. The read passes the owner, the year, the session's data territory and
 * customisation setting, and whether budgets are wanted, which is true only when BU is set. Errors
 * are shown to the user and not rethrown.
 */
using System;
using System.ComponentModel;
using System.Data;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    /// <summary>
    /// Expenses of the diary owner for the whole year of the diary's period, by cost center and by
    /// brand; with a business unit given, the budgets are shown too.
    /// </summary>
    public partial class RptYearExpenseSummaryCTRL : AppBaseUserControl
    {
        private DiaryBO _diary;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiaryBO ExpenseDiary
        {
            get { return _diary; }
            set { _diary = value; refreshData(); }
        }

        /// <summary>
        /// Business unit whose budgets are shown; null shows no budgets.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OrgUnitVO BU { get; set; }

        public RptYearExpenseSummaryCTRL()
        {
            try
            {
                InitializeComponent();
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
        /// Sets the diary and the business unit and reads the report once.
        /// </summary>
        public void setData(DiaryBO pDiary, OrgUnitVO pBU)
        {
            BU = pBU;
            // Order matters: the ExpenseDiary setter calls refreshData, which reads BU, so setting
            // the diary first would read with the previous business unit.
            ExpenseDiary = pDiary;
        }

        public void refreshData()
        {
            try
            {
                if (_diary == null)
                {
                    grdCostCenter.DataSource = null;
                    grdBrand.DataSource = null;
                    grdBudget.DataSource = null;
                    lblGridInfo.Text = "";
                    return;
                }

                // Only the year of the period's start date is used, so two periods starting in the
                // same year give the same report.
                int year = _diary.Values.Period.DateStart.Year;
                bool showBudgets = BU != null;
                DataSet ds = DiaryBO.repMonthlyExpenseOverview(
                    new DiaryVO.RepMonthExpenseOverviewFLTR(_diary.Values.Owner, year),
                    AppSession.Instance.SystemInfo.Values.DataTeritory,
                    AppSession.Instance.SystemInfo.Values.ED_PL_Customisation,
                    showBudgets,
                    true);

                grdCostCenter.DataSource = ds.Tables["CostCenter"];
                grdBrand.DataSource = ds.Tables["Brand"];
                grdBudget.DataSource = ds.Tables.Contains("Budget") ? ds.Tables["Budget"] : null;
                // The budget grid is bound whenever a Budget table comes back, but it is shown
                // only when a business unit is also set.
                grdBudget.Visible = showBudgets && ds.Tables.Contains("Budget");

                lblGridInfo.Text = BU == null
                    ? string.Format(LocalizeKey("lblGridInfoYear", "Year {0}"), year)
                    : string.Format(LocalizeKey("lblGridInfoYearBU", "Year {0}, {1}"), year, BU.DisplayName);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
