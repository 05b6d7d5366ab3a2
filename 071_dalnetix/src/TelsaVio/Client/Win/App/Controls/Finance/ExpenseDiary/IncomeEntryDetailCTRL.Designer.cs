using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
	#region Using Directives

using System;
    using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

	using Infragistics.Win.UltraWinGrid;

	#endregion

	/// <summary>
	/// Summary description for IncomeEntryDetailCTRL.
	/// </summary>
	public class IncomeEntryDetailCTRL : AppBaseUserControl
	{
		#region Controls

		private Infragistics.Win.Misc.UltraGroupBox grpAddInfo;
		private Infragistics.Win.Misc.UltraLabel lblDescription;
		private Infragistics.Win.Misc.UltraGroupBox grpMain;
        private Infragistics.Win.Misc.UltraLabel lblNewEntry;
		private Infragistics.Win.Misc.UltraLabel valItemNo;
		private Infragistics.Win.Misc.UltraLabel lblType;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor lstType;
		private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo valDate;
		private Infragistics.Win.Misc.UltraLabel lblDate;
		private Infragistics.Win.Misc.UltraLabel lblItemNo;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor valAmount;
		private Infragistics.Win.Misc.UltraLabel lblAmount;

		#endregion

		#region Attributes

		/// <summary>
		/// The required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// The <see cref="ExpenseDiary"/> to which this Expense is saved.
        /// </summary>
        private Core.Objects.Finance.ExpenseDiary.DiaryBO _diary;

        /// <summary>
        /// The <see cref="ExpenseDiaryEntry"/> to which this control refers.
        /// </summary>
        private Core.Objects.Finance.ExpenseDiary.EntryBO _entry;

	    private Infragistics.Win.UltraWinEditors.UltraComboEditor lstDescription;
        private Core.Values.Finance.CurrencyVO _priCur;
        private bool currencyLocalized;
        private DateTime _date;
		private bool _isChanged;

		#endregion

		#region Properties

		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public Core.Objects.Finance.ExpenseDiary.DiaryBO ExpenseDiary
		{
			set
			{
				this._diary = value;
				
				this.loadData();
			}
			get
			{
				return this._diary;
			}
		}

		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public Core.Objects.Finance.ExpenseDiary.EntryBO ExpenseDiaryEntry
		{
			set
			{
				this.promptSave();

				this._entry = value;
				
				this.refreshData();

				this._isChanged = false;
			}
			get 
			{ 
				return this._entry;
			}
		}

		public bool IsChanged
		{
			get { return this._isChanged; }
		}
		
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public Core.Values.Finance.ExpenseDiary.EntryTypeVO SelectedEntryType
		{
			get
			{
				if (this.lstType.SelectedItem == null) return null;
				if (this.lstType.SelectedItem.DataValue == null) return null;
				if (this.lstType.SelectedItem.Tag == null) return null;

				return (Core.Values.Finance.ExpenseDiary.EntryTypeVO)this.lstType.SelectedItem.Tag;
			}
			set
			{
                try
                {
                    if (this.lstType == null || value == null)
                    {
                        this.lstType.SelectedIndex = 0;
                        return;
                    }
    				
                    foreach (Infragistics.Win.ValueListItem item in this.lstType.Items)
				    {
					    if (item.DataValue != null)
                            if( ((Guid)item.DataValue).Equals(value.Id))
						    {
							    this.lstType.SelectedItem = item;
							    return;
						    }
				    }

				    this.lstType.SelectedIndex = 0;
                }
                catch (Exception exc)
                {
                    AppSession.showErrorMessage(exc);
                }
			}
        }

        #endregion

        private string selectedDescription = "";


        #region Constructor & other methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public IncomeEntryDetailCTRL()
		{
            try
            {
                this.InitializeComponent();

                // Initialize component
                this.InitializeComponents();
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void  Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Loads the data of the <see cref="_diary"/> into this control.
		/// </summary>
		public void loadData()
		{
            try
            {
                if (this._diary == null)
                {
                    resetEntry();
                    return;
                }

                this.initializeDropDowns();
                this.EnableEdit(welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary.ExpenseDiaryHelper.IsUserEditable(this._diary));

                this.resetEntry();
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
		}

	    private void EnableEdit(bool isEditable)
	    {
	        this.valAmount.Enabled = isEditable;
	        this.valDate.Enabled = isEditable;
	        this.lstType.Enabled = isEditable;
	        this.lstDescription.Enabled = isEditable;
	    }

        /// <summary>
		/// Refreshes the data of the <see cref="_entry"/> into this control.
		/// </summary>
		private void refreshData()
		{
            try
            {
                if (this._diary == null || this._entry == null)
                {
                    resetEntry();
                    return;
                }

                this._date = this._diary.Values.Period.DateStart;
                this._priCur = TelsaVio.Core.Objects.Finance.CurrencyBO.getPrimaryCurrencyForDate(this._date);
                if (!this.currencyLocalized)
                                {
                    this.lblAmount.Text = this.lblAmount.Text.TrimEnd(':');
                    this.lblAmount.Text = this.lblAmount.Text + " " + this._priCur.Abbreviation + ":";
                    this.currencyLocalized = true;
                }

                this._entry.ensureLoaded();

			    this.valItemNo.Text		        = this._entry.Values.No.ToString() + ".";
			    this.valAmount.Value            = this._entry.Values.Amount;
                this.valDate.Value              = this._entry.Values.Date;

                this.SelectedEntryType = this._entry.Values.Type;
                this.refreshDescriptionDropDown(true);

                this.lblNewEntry.Visible = this._entry.Values.IsNew;
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }
		
		/// <summary>
		/// Saves the data into the <see cref="_entry"/> and updates the Total Sums in the _diary.
		/// </summary>
		/// <returns>True if it succedded false otherwise.</returns>
		public bool save()
		{
            try
            {
                if (this._diary == null) return false;

                if (this.lstType.SelectedItem == null || this.lstType.SelectedItem.DataValue == null)
                {
                    welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(this.LocalizeKey("valmsgType", "Please select expense 'Type' first!"), "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Validate IsDateInPeriodRange
                if (this.valDate.Value == null || this.valDate.Value == System.DBNull.Value || !new TelsaVio.Core.Objects.Finance.ExpenseDiary.PeriodBO(this._diary.Values.Period).IsDateInPeriodRangeOrOlder((DateTime)this.valDate.Value) || (DateTime)this.valDate.Value < new System.DateTime(this._diary.Values.Period.DateStart.Year, 1,1))
                {
					welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(string.Format(this.LocalizeKey("valmsgDate", "The date doesn't fall into the diary period '{0}'!"), this._diary.Values.Period.DisplayName), "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if ((double)this.valAmount.Value <= 0)
                {
                    welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(this.LocalizeKey("valmsgAmount", "Please enter the 'Amount'!"), "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                //Create a new entry to save - or save an existing.
                if (this._entry == null)
                {
                    // Create entry
                    this._entry = this._diary.CreateNewEntry(this.SelectedEntryType, null, null, true);
                }

                //Update the entry's values
                this._entry.Values.Type     = this.SelectedEntryType;
                this._entry.Values.Date     = (DateTime)this.valDate.Value;
                this._entry.Values.Description  = this.lstDescription.Text.Trim();
                this._entry.Values.Amount       = ((double)this.valAmount.Value);

                if (!this._entry.save(
                    AppSession.Instance.CurrentUser.Values,
                    AppSession.Instance.IsImpersonating))
                {
                    welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(this.LocalizeKey("errmsgSaveFailed", "Save failed!"));
                    return false;
                }

                // Add to diary also
                this._date = this._diary.Values.Period.DateStart;
                this._priCur = TelsaVio.Core.Objects.Finance.CurrencyBO.getPrimaryCurrencyForDate(this._date);
                this._entry.Values.Currency = this._priCur.Code;
                this._diary.addEntry(_entry.Values);

                //Update the entries total sums.
                this._diary.updateTotals(true, 
                    AppSession.Instance.CurrentUser.Values, 
                    AppSession.Instance.SystemInfo.Values.ED_PL_Customisation,
                    AppSession.Instance.IsImpersonating, AppSession.Instance.SystemInfo.Values);

                this._isChanged = false;

                return true;
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
                return false;
            }
		}

		/// <summary>
		/// Initiallizes datasource for various controls (drowndowns)
		/// </summary>
		private void initializeDropDowns()
		{
            try
            {
                this.lstType.Items.Clear();

                this.lstType.Items.Add(null, this.LocalizeKey("valNoType", "(none)"));
                // List Only incomes for diary period
                foreach (Core.Values.Finance.ExpenseDiary.EntryTypeVO entryType in
                    TelsaVio.Core.Objects.StaticLists.ExpenseDiaryEntryTypeSL.Instance.ListIncomesForPerson(
                        AppSession.Instance.DataOwnerUser.Values, this.ExpenseDiary.Values.Period.DateStart,
                        this.ExpenseDiary.Values.Period.DateEnd))
                {
                    this.lstType.Items.Add(entryType.Id, entryType.DisplayName).Tag = entryType;
                }
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
		}

		private void resetEntry()
		{
			this._entry = null;

			this.valItemNo.Text		= "1.";
			this.valAmount.Value	= 0d;
			this.valDate.Value		= DateTime.Today;
            this.SelectedEntryType  = null;
		    this.lstDescription.Text = "";
            this.lstDescription.Items.Clear();

			this.lblNewEntry.Visible	= true;
		}

		private void refreshDescriptionDropDown(bool pUserDefaultDescription)
		{
            this.lstDescription.Items.Clear();
            foreach (Core.Values.Finance.ExpenseDiary.EntryDescriptionVO es in TelsaVio.Core.Objects.StaticLists.ExpenseDiaryEntryDescriptionSL.Instance.getListForEntryType((Core.Values.Finance.ExpenseDiary.EntryTypeVO)this.lstType.SelectedItem.Tag))
            {
                this.lstDescription.Items.Add(es.Id, es.Description).Tag = es;
            }

            if (pUserDefaultDescription)
            {
                this.lstDescription.Text = this._entry.Values.Description;
            }
            else
            {
                if (this.lstDescription.Items.Count == 0 && !pUserDefaultDescription)
                {
                    this.lstDescription.Text = this.selectedDescription;
                }
            }
        }

		#endregion

		#region Event handling

		private void lstType_ValueChanged(object sender, EventArgs e)
		{
			this.selectedDescription = this.getDescription();
			this.refreshDescriptionDropDown(false);
		}

		private string getDescription()
		{
			if (this.lstDescription.SelectedItem == null)
				return this.lstDescription.Text;
			else
				return this.lstDescription.SelectedItem.DisplayText;
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            this.grpAddInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.lstDescription = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.valAmount = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblAmount = new Infragistics.Win.Misc.UltraLabel();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.grpMain = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblNewEntry = new Infragistics.Win.Misc.UltraLabel();
            this.valItemNo = new Infragistics.Win.Misc.UltraLabel();
            this.lblType = new Infragistics.Win.Misc.UltraLabel();
            this.lstType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.valDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblDate = new Infragistics.Win.Misc.UltraLabel();
            this.lblItemNo = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.grpAddInfo)).BeginInit();
            this.grpAddInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpMain)).BeginInit();
            this.grpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valDate)).BeginInit();
            this.SuspendLayout();
            // 
            // grpAddInfo
            // 
            this.grpAddInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAddInfo.Controls.Add(this.lstDescription);
            this.grpAddInfo.Controls.Add(this.valAmount);
            this.grpAddInfo.Controls.Add(this.lblAmount);
            this.grpAddInfo.Controls.Add(this.lblDescription);
            this.grpAddInfo.Location = new System.Drawing.Point(308, 5);
            this.grpAddInfo.Name = "grpAddInfo";
            this.grpAddInfo.Size = new System.Drawing.Size(266, 104);
            this.grpAddInfo.TabIndex = 11;
            this.grpAddInfo.Text = "Additional Info";
            // 
            // lstDescription
            // 
            this.lstDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDescription.Location = new System.Drawing.Point(96, 23);
            this.lstDescription.MaximumSize = new System.Drawing.Size(300, 0);
            this.lstDescription.Name = "lstDescription";
            this.lstDescription.Size = new System.Drawing.Size(161, 21);
            this.lstDescription.TabIndex = 10;
            this.lstDescription.ValueChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // valAmount
            // 
            this.valAmount.Location = new System.Drawing.Point(96, 48);
            this.valAmount.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.valAmount.Name = "valAmount";
            this.valAmount.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.valAmount.Size = new System.Drawing.Size(126, 21);
            this.valAmount.TabIndex = 15;
            this.valAmount.ValueChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Location = new System.Drawing.Point(12, 53);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(46, 14);
            this.lblAmount.TabIndex = 14;
            this.lblAmount.Text = "Amount:";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 21);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(64, 14);
            this.lblDescription.TabIndex = 11;
            this.lblDescription.Text = "Description:";
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(this.lblNewEntry);
            this.grpMain.Controls.Add(this.valItemNo);
            this.grpMain.Controls.Add(this.lblType);
            this.grpMain.Controls.Add(this.lstType);
            this.grpMain.Controls.Add(this.valDate);
            this.grpMain.Controls.Add(this.lblDate);
            this.grpMain.Controls.Add(this.lblItemNo);
            this.grpMain.Location = new System.Drawing.Point(5, 5);
            this.grpMain.Name = "grpMain";
            this.grpMain.Size = new System.Drawing.Size(294, 104);
            this.grpMain.TabIndex = 10;
            this.grpMain.Text = "General Info";
            // 
            // lblNewEntry
            // 
            this.lblNewEntry.Location = new System.Drawing.Point(185, 22);
            this.lblNewEntry.Name = "lblNewEntry";
            this.lblNewEntry.Size = new System.Drawing.Size(83, 17);
            this.lblNewEntry.TabIndex = 14;
            this.lblNewEntry.Text = "(new)";
            // 
            // valItemNo
            // 
            this.valItemNo.AutoSize = true;
            this.valItemNo.Location = new System.Drawing.Point(98, 23);
            this.valItemNo.Name = "valItemNo";
            this.valItemNo.Size = new System.Drawing.Size(14, 14);
            this.valItemNo.TabIndex = 12;
            this.valItemNo.Text = "1.";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(14, 80);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(33, 14);
            this.lblType.TabIndex = 7;
            this.lblType.Text = "Type:";
            // 
            // lstType
            // 
            this.lstType.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.lstType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.lstType.Location = new System.Drawing.Point(85, 75);
            this.lstType.Name = "lstType";
            this.lstType.Size = new System.Drawing.Size(192, 21);
            this.lstType.TabIndex = 6;
            this.lstType.ValueChanged += new System.EventHandler(this.lstType_ValueChanged);
            // 
            // valDate
            // 
            this.valDate.BackColor = System.Drawing.SystemColors.Window;
            this.valDate.DateButtons.Add(dateButton1);
            this.valDate.Location = new System.Drawing.Point(151, 47);
            this.valDate.Name = "valDate";
            this.valDate.NonAutoSizeHeight = 21;
            this.valDate.Size = new System.Drawing.Size(126, 21);
            this.valDate.TabIndex = 2;
            this.valDate.Value = new System.DateTime(2004, 8, 3, 0, 0, 0, 0);
            this.valDate.ValueChanged += new System.EventHandler(this.event_ValueChanged);
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(14, 51);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(31, 14);
            this.lblDate.TabIndex = 1;
            this.lblDate.Text = "Date:";
            // 
            // lblItemNo
            // 
            this.lblItemNo.AutoSize = true;
            this.lblItemNo.Location = new System.Drawing.Point(14, 22);
            this.lblItemNo.Name = "lblItemNo";
            this.lblItemNo.Size = new System.Drawing.Size(47, 14);
            this.lblItemNo.TabIndex = 0;
            this.lblItemNo.Text = "Item No:";
            // 
            // IncomeEntryDetailCTRL
            // 
            this.Controls.Add(this.grpAddInfo);
            this.Controls.Add(this.grpMain);
            this.Name = "IncomeEntryDetailCTRL";
            this.Size = new System.Drawing.Size(578, 112);
            ((System.ComponentModel.ISupportInitialize)(this.grpAddInfo)).EndInit();
            this.grpAddInfo.ResumeLayout(false);
            this.grpAddInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpMain)).EndInit();
            this.grpMain.ResumeLayout(false);
            this.grpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valDate)).EndInit();
            this.ResumeLayout(false);
        }

		#endregion

		/// <summary>
		/// Initializes all Infragistics components not supported by VS Designer
		/// </summary>
		private void InitializeComponents()
		{
            if (this.IsDesignMode)
            {
                return;
            }

            this.localizeUserControlControls(this);

            this.valDate.Value = DateTime.Today;

            this.lstType.ValueChanged += new EventHandler(this.event_ValueChanged);
		}

		private void event_ValueChanged(object sender, EventArgs e)
		{
			this._isChanged = true;
        }

        /// <summary>
        /// Asks the user if he wants to save the entry; if not, the entry values are reloaded.
        /// </summary>
        private void promptSave()
        {
            if (this._entry == null || !this.IsChanged)
            {
                return;
            }

            DialogResult dr = AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("txtEntryHasChanged", "Entry values has changed. Do you want to save them?"), Seltevan.Common.Utils.SharedStringsHelper.Text("capConfirmation", "Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            
            if (dr == DialogResult.Yes)
            {
                this.save();
            }
            else if (dr == DialogResult.No)
            {
                this._entry.Values.IsLoaded = false;
                this._entry.ensureLoaded(true);
            }
        }
    }
}
