/*
 * Shows an expense diary's opening and closing balances and its expense and income totals as
 * formatted labels, with two info icons whose tooltips break the totals down by entry type.
 * Setting ExpenseDiary stores the diary and immediately calls refreshData, which reads the diary's
 * Values and builds each tooltip through buildTotalInfo. refreshData is public, so callers can run
 * it again after the diary changes. Exceptions in the constructor and in refreshData go to
 * AppSession.showErrorMessage instead of being thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    public class DiaryTotalsCTRL : AppBaseUserControl
    {

        #region Designer members definition
        private System.Windows.Forms.Label lblOpenBal;
        private System.Windows.Forms.Label valOpenBal;
        private System.Windows.Forms.PictureBox infoExpenses;
        private System.Windows.Forms.Label valExpenses;
        private System.Windows.Forms.Label lblExpenses;
        private System.Windows.Forms.Label valIncomes;
        private System.Windows.Forms.Label lblIncomes;
        private System.Windows.Forms.Label valClosBal;
        private System.Windows.Forms.Label lblClosBal;
        private System.Windows.Forms.PictureBox infoIncomes;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip tipInfo;
        #endregion

        #region Properties
        DiaryBO _diary;
        /// <summary>
        /// Hidden from designer serialization so a form's generated code never stores a diary.
        /// Assigning null keeps the old figures on screen, because refreshData returns early.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiaryBO ExpenseDiary
        {
            get { return _diary; }
            set
            {
                _diary = value;
                refreshData();
            }
        }
        #endregion

        #region Constructors
        public DiaryTotalsCTRL()
        {
            try
            {
                InitializeComponent();
                // Runs after the designer setup, since it localizes the controls created there.
                InitializeComponents();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Functions
        public void refreshData()
        {
            try 
            {
                if (_diary == null)
                    return;
                // The "#,##0.00" format turns 1234.5 into "1,234.50", using the current culture's
                // separators.
                valOpenBal.Text = _diary.Values.OpeningBalance.ToString("#,##0.00");
                valClosBal.Text = _diary.Values.ClosingBalance.ToString("#,##0.00");
                valExpenses.Text = _diary.Values.TotalExpense.ToString("#,##0.00");
                valIncomes.Text = _diary.Values.TotalIncome.ToString("#,##0.00");
                // Each tooltip lists only the entry types of its own kind, expenses or incomes.
                tipInfo.SetToolTip(infoExpenses, buildTotalInfo(ExpenseDiaryEntryTypeSL.Instance.Expenses));
                tipInfo.SetToolTip(infoIncomes, buildTotalInfo(ExpenseDiaryEntryTypeSL.Instance.Incomes));
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private string buildTotalInfo(System.Collections.Generic.List<TelsaVio.Core.Values.Finance.ExpenseDiary.EntryTypeVO> pTypesArray)
        {
            string retVal = base.LocalizeKey("tipTotalsTitle", "Totals by type:");
            double totRow;
            foreach (TelsaVio.Core.Values.Finance.ExpenseDiary.EntryTypeVO entType in pTypesArray)
            {
                // Called for each type in the list, so the cost grows with the number of entry
                // types.
                totRow = _diary.getTypeTotalAmount(entType);
                // Types with a zero or negative total are left out. For example, A = 50 and B = 0
                // gives the title followed by "\nA: 50.00".
                if (totRow > 0)
                {
                    retVal += '\n' + entType.DisplayName + ": " + 
                        totRow.ToString("#,##0.00");
                }
            }
            return retVal;
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DiaryTotalsCTRL));
            this.lblOpenBal = new System.Windows.Forms.Label();
            this.valOpenBal = new System.Windows.Forms.Label();
            this.infoExpenses = new System.Windows.Forms.PictureBox();
            this.valExpenses = new System.Windows.Forms.Label();
            this.lblExpenses = new System.Windows.Forms.Label();
            this.valIncomes = new System.Windows.Forms.Label();
            this.lblIncomes = new System.Windows.Forms.Label();
            this.valClosBal = new System.Windows.Forms.Label();
            this.lblClosBal = new System.Windows.Forms.Label();
            this.infoIncomes = new System.Windows.Forms.PictureBox();
            this.tipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            this.lblOpenBal.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.lblOpenBal.BackColor = System.Drawing.Color.Transparent;
            this.lblOpenBal.Location = new System.Drawing.Point(3, 4);
            this.lblOpenBal.Name = "lblOpenBal";
            this.lblOpenBal.Size = new System.Drawing.Size(153, 16);
            this.lblOpenBal.TabIndex = 0;
            this.lblOpenBal.Text = "Openning Balance:";
            this.lblOpenBal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.valOpenBal.BackColor = System.Drawing.Color.Transparent;
            this.valOpenBal.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.valOpenBal.Location = new System.Drawing.Point(162, 4);
            this.valOpenBal.Name = "valOpenBal";
            this.valOpenBal.Size = new System.Drawing.Size(116, 16);
            this.valOpenBal.TabIndex = 1;
            this.valOpenBal.Text = "0.00";
            this.valOpenBal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.infoExpenses.BackColor = System.Drawing.Color.Transparent;
            this.infoExpenses.Cursor = Cursors.Help;
            this.infoExpenses.Image = ((System.Drawing.Image)(resources.GetObject("infoExpenses.Image")));
            this.infoExpenses.Location = new System.Drawing.Point(284, 30);
            this.infoExpenses.Name = "infoExpenses";
            this.infoExpenses.Size = new System.Drawing.Size(14, 14);
            this.infoExpenses.SizeMode = PictureBoxSizeMode.AutoSize;
            this.infoExpenses.TabIndex = 2;
            this.infoExpenses.TabStop = false;
            this.valExpenses.BackColor = System.Drawing.Color.Transparent;
            this.valExpenses.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.valExpenses.ForeColor = System.Drawing.Color.RoyalBlue;
            this.valExpenses.Location = new System.Drawing.Point(162, 29);
            this.valExpenses.Name = "valExpenses";
            this.valExpenses.Size = new System.Drawing.Size(116, 16);
            this.valExpenses.TabIndex = 4;
            this.valExpenses.Text = "0.00";
            this.valExpenses.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblExpenses.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.lblExpenses.BackColor = System.Drawing.Color.Transparent;
            this.lblExpenses.Location = new System.Drawing.Point(3, 29);
            this.lblExpenses.Name = "lblExpenses";
            this.lblExpenses.Size = new System.Drawing.Size(153, 16);
            this.lblExpenses.TabIndex = 3;
            this.lblExpenses.Text = "Expenses Total:";
            this.lblExpenses.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.valIncomes.BackColor = System.Drawing.Color.Transparent;
            this.valIncomes.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.valIncomes.ForeColor = System.Drawing.Color.Green;
            this.valIncomes.Location = new System.Drawing.Point(162, 54);
            this.valIncomes.Name = "valIncomes";
            this.valIncomes.Size = new System.Drawing.Size(116, 16);
            this.valIncomes.TabIndex = 6;
            this.valIncomes.Text = "0.00";
            this.valIncomes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblIncomes.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.lblIncomes.BackColor = System.Drawing.Color.Transparent;
            this.lblIncomes.Location = new System.Drawing.Point(3, 54);
            this.lblIncomes.Name = "lblIncomes";
            this.lblIncomes.Size = new System.Drawing.Size(153, 16);
            this.lblIncomes.TabIndex = 5;
            this.lblIncomes.Text = "Incomes Total:";
            this.lblIncomes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.valClosBal.BackColor = System.Drawing.Color.Transparent;
            this.valClosBal.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.valClosBal.Location = new System.Drawing.Point(162, 79);
            this.valClosBal.Name = "valClosBal";
            this.valClosBal.Size = new System.Drawing.Size(116, 16);
            this.valClosBal.TabIndex = 8;
            this.valClosBal.Text = "0.00";
            this.valClosBal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblClosBal.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.lblClosBal.BackColor = System.Drawing.Color.Transparent;
            this.lblClosBal.Location = new System.Drawing.Point(3, 79);
            this.lblClosBal.Name = "lblClosBal";
            this.lblClosBal.Size = new System.Drawing.Size(153, 16);
            this.lblClosBal.TabIndex = 7;
            this.lblClosBal.Text = "Closing Balance:";
            this.lblClosBal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.infoIncomes.BackColor = System.Drawing.Color.Transparent;
            this.infoIncomes.Cursor = Cursors.Help;
            this.infoIncomes.Image = ((System.Drawing.Image)(resources.GetObject("infoIncomes.Image")));
            this.infoIncomes.Location = new System.Drawing.Point(284, 55);
            this.infoIncomes.Name = "infoIncomes";
            this.infoIncomes.Size = new System.Drawing.Size(14, 14);
            this.infoIncomes.SizeMode = PictureBoxSizeMode.AutoSize;
            this.infoIncomes.TabIndex = 9;
            this.infoIncomes.TabStop = false;
            this.tipInfo.AutomaticDelay = 0;
            this.Controls.Add(this.infoIncomes);
            this.Controls.Add(this.valClosBal);
            this.Controls.Add(this.lblClosBal);
            this.Controls.Add(this.valIncomes);
            this.Controls.Add(this.lblIncomes);
            this.Controls.Add(this.valExpenses);
            this.Controls.Add(this.lblExpenses);
            this.Controls.Add(this.infoExpenses);
            this.Controls.Add(this.valOpenBal);
            this.Controls.Add(this.lblOpenBal);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "DiaryTotalsCTRL";
            this.Size = new System.Drawing.Size(303, 100);
            this.ResumeLayout(false);
        }
        private void InitializeComponents()
        {
            // Transparent back color needs this style enabled first, because WinForms rejects a
            // transparent BackColor on a control that does not support it.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = System.Drawing.Color.Transparent;
            // Applies localized text to this control's child controls.
            this.localizeUserControlControls(this);
        }
        #endregion
    }
}
