using System;
using System.ComponentModel;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    /// <summary>
    /// Date range criterion of the search forms: a from and a to date (either may be left open),
    /// a check box to show the date as a column, and a clear button. An open from date reads as
    /// DateTime.MinValue, an open to date as DateTime.MaxValue.Date.
    /// </summary>
    public partial class SearchDateCTRL : AppBaseUserControl
    {
        public delegate void DateSetDlg(object sender, EventArgs e);

        /// <summary>Raised on every change of either date; the args (SearchEventArgs) tell whether
        /// both dates are now open.</summary>
        public event DateSetDlg DateSet;

        private DateTypeEnum _type = DateTypeEnum.Date;

        public SearchDateCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTypeEnum Type
        {
            get { return _type; }
            set
            {
                _type = value;
                // The caption names the date the control filters by; resource keys fall back to
                // the English texts.
                var (key, text) = value switch
                {
                    DateTypeEnum.Visit => ("grpBoxVisit", "Visit date"),
                    DateTypeEnum.Signed => ("grpBoxSigned", "Signature date"),
                    DateTypeEnum.SignedOrPaid => ("grpBoxSignedOrPaid", "Signature or payment date"),
                    DateTypeEnum.Paid => ("grpBoxPaid", "Payment date"),
                    DateTypeEnum.TransferOrder => ("grpBoxTransferOrder", "Order date"),
                    DateTypeEnum.SalesData => ("grpBoxSalesData", "Sales data date"),
                    DateTypeEnum.IssueCreatedDate => ("grpBoxIssueCreated", "Created date"),
                    DateTypeEnum.Messages => ("grpBoxMessages", "Message validity date"),
                    _ => ("grpBoxDate", "Date")
                };
                grpBox.Text = IsDesignMode ? text : LocalizationHelper.Instance.getResString(this, key, text);
            }
        }

        /// <summary>The start date; DateTime.MinValue when open.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime From
        {
            get { return dteFrom.Value is DateTime d ? d.Date : DateTime.MinValue; }
            set { dteFrom.Value = Normalize(value); }
        }

        /// <summary>The end date; DateTime.MaxValue.Date when open.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime To
        {
            get { return dteTo.Value is DateTime d ? d.Date : DateTime.MaxValue.Date; }
            set { dteTo.Value = Normalize(value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowChecked
        {
            get { return chkShow.Checked; }
            set { chkShow.Checked = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowVisible
        {
            get { return chkShow.Visible; }
            set { chkShow.Visible = value; }
        }

        /// <summary>Both dates are open.</summary>
        public bool IsEmpty => dteFrom.Value == null && dteTo.Value == null;

        #endregion

        #region Public methods

        /// <summary>Opens both dates and clears the show check box.</summary>
        public void Reset()
        {
            dteFrom.Value = null;
            dteTo.Value = null;
            chkShow.Checked = false;
        }

        /// <summary>The default range: from the first day of the current year to today.</summary>
        public void SetDefault()
        {
            dteFrom.Value = new DateTime(DateTime.Today.Year, 1, 1);
            dteTo.Value = DateTime.Today;
        }

        /// <summary>Applies the default range only while both dates are open, so a range the user
        /// chose stays.</summary>
        public void SetDefaultConditional()
        {
            if (IsEmpty)
                SetDefault();
        }

        /// <summary>The whole current year, 1 January to 31 December.</summary>
        public void SetCurrentYearFromTo()
        {
            dteFrom.Value = new DateTime(DateTime.Today.Year, 1, 1);
            dteTo.Value = new DateTime(DateTime.Today.Year, 12, 31);
        }

        #endregion

        #region Private methods

        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBoxDate", grpBox.Text);
            lblFrom.Text = LocalizationHelper.Instance.getResString(this, "lblFrom", lblFrom.Text);
            lblTo.Text = LocalizationHelper.Instance.getResString(this, "lblTo", lblTo.Text);
            chkShow.Text = LocalizationHelper.Instance.getResString(this, "chkShow", chkShow.Text);
            cmdClear.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
        }

        /// <summary>The extreme dates stand for an open end; other values keep only their date.</summary>
        private static object Normalize(DateTime value) =>
            value.Date == DateTime.MinValue.Date || value.Date == DateTime.MaxValue.Date ? null : value.Date;

        private void FireDateSet()
        {
            DateSet?.Invoke(this, new SearchEventArgs(IsEmpty));
        }

        private void dteFrom_ValueChanged(object sender, EventArgs e)
        {
            FireDateSet();
        }

        private void dteTo_ValueChanged(object sender, EventArgs e)
        {
            FireDateSet();
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            Reset();
        }

        #endregion
    }
}
