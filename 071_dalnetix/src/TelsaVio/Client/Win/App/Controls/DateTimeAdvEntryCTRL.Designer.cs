namespace TelsaVio.Client.Win.App.Controls
{
    partial class DateTimeAdvEntryCTRL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            this.lblDate = new Infragistics.Win.Misc.UltraLabel();
            this.lblTimeEnd = new Infragistics.Win.Misc.UltraLabel();
            this.lblTimeStart = new Infragistics.Win.Misc.UltraLabel();
            this.dtTimeEnd = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.dtTimeStart = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.dtDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.cboTimeStart = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cboTimeEnd = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.tlpTimeRange = new System.Windows.Forms.TableLayoutPanel();
            this.btnDay = new Infragistics.Win.Misc.UltraButton();
            this.btnPM = new Infragistics.Win.Misc.UltraButton();
            this.btnAM = new Infragistics.Win.Misc.UltraButton();
            this.btnCustom = new Infragistics.Win.Misc.UltraButton();
            this.lblDuration = new Infragistics.Win.Misc.UltraLabel();
            this.cboDuration = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.dtDateTo = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblDateTo = new Infragistics.Win.Misc.UltraLabel();
            this.panTimeEnd = new System.Windows.Forms.Panel();
            this.panTimeStart = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dtTimeEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtTimeStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTimeStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTimeEnd)).BeginInit();
            this.tlpTimeRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDateTo)).BeginInit();
            this.panTimeEnd.SuspendLayout();
            this.panTimeStart.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDate
            // 
            appearance1.TextVAlignAsString = "Middle";
            this.lblDate.Appearance = appearance1;
            this.lblDate.AutoSize = true;
            this.tlpTimeRange.SetColumnSpan(this.lblDate, 2);
            this.lblDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDate.Location = new System.Drawing.Point(3, 3);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(69, 21);
            this.lblDate.TabIndex = 20;
            this.lblDate.Text = "Date:";
            
            // 
            // lblTimeEnd
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.lblTimeEnd.Appearance = appearance2;
            this.lblTimeEnd.AutoSize = true;
            this.tlpTimeRange.SetColumnSpan(this.lblTimeEnd, 2);
            this.lblTimeEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTimeEnd.Location = new System.Drawing.Point(3, 132);
            this.lblTimeEnd.Name = "lblTimeEnd";
            this.lblTimeEnd.Size = new System.Drawing.Size(69, 24);
            this.lblTimeEnd.TabIndex = 24;
            this.lblTimeEnd.Text = "Time end:";
            
            // 
            // lblTimeStart
            // 
            appearance3.TextVAlignAsString = "Middle";
            this.lblTimeStart.Appearance = appearance3;
            this.lblTimeStart.AutoSize = true;
            this.tlpTimeRange.SetColumnSpan(this.lblTimeStart, 2);
            this.lblTimeStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTimeStart.Location = new System.Drawing.Point(3, 102);
            this.lblTimeStart.Name = "lblTimeStart";
            this.lblTimeStart.Size = new System.Drawing.Size(69, 24);
            this.lblTimeStart.TabIndex = 23;
            this.lblTimeStart.Text = "Time start:";
            
            // 
            // dtTimeEnd
            // 
            this.dtTimeEnd.DateTime = new System.DateTime(2003, 7, 28, 0, 0, 0, 0);
            this.dtTimeEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtTimeEnd.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.dtTimeEnd.FormatString = "hh:mm tt";
            this.dtTimeEnd.Location = new System.Drawing.Point(0, 0);
            this.dtTimeEnd.MaskInput = "hh:mm tt";
            this.dtTimeEnd.Name = "dtTimeEnd";
            this.dtTimeEnd.Size = new System.Drawing.Size(121, 21);
            this.dtTimeEnd.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.dtTimeEnd.TabIndex = 22;
            this.dtTimeEnd.TabStop = false;
            this.dtTimeEnd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.dtTimeEnd.Value = new System.DateTime(2003, 7, 28, 0, 0, 0, 0);
            
            // 
            // dtTimeStart
            // 
            this.dtTimeStart.DateTime = new System.DateTime(2003, 7, 28, 0, 0, 0, 0);
            this.dtTimeStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtTimeStart.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.dtTimeStart.FormatString = "hh:mm tt";
            this.dtTimeStart.Location = new System.Drawing.Point(0, 0);
            this.dtTimeStart.MaskInput = "hh:mm tt";
            this.dtTimeStart.Name = "dtTimeStart";
            this.dtTimeStart.Size = new System.Drawing.Size(121, 21);
            this.dtTimeStart.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.dtTimeStart.TabIndex = 21;
            this.dtTimeStart.TabStop = false;
            this.dtTimeStart.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.dtTimeStart.Value = new System.DateTime(2003, 7, 28, 0, 0, 0, 0);
            
            // 
            // dtDate
            // 
            this.dtDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tlpTimeRange.SetColumnSpan(this.dtDate, 3);
            this.dtDate.DateButtons.Add(dateButton1);
            this.dtDate.Location = new System.Drawing.Point(78, 3);
            this.dtDate.Name = "dtDate";
            this.dtDate.NonAutoSizeHeight = 23;
            this.dtDate.Size = new System.Drawing.Size(121, 21);
            this.dtDate.TabIndex = 1;
            this.dtDate.Value = null;
            this.dtDate.ValueChanged += new System.EventHandler(this.dtDate_ValueChanged);
            this.dtDate.BeforePerformAction += new Infragistics.Win.UltraWinSchedule.BeforeCalendarComboPerformActionEventHandler(this.dtDate_BeforePerformAction);
            this.dtDate.Leave += new System.EventHandler(this.dtDate_Leave);
            
            // 
            // cboTimeStart
            // 
            this.cboTimeStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboTimeStart.Location = new System.Drawing.Point(0, 0);
            this.cboTimeStart.Name = "cboTimeStart";
            this.cboTimeStart.Size = new System.Drawing.Size(121, 21);
            this.cboTimeStart.TabIndex = 6;
            this.cboTimeStart.Visible = false;
            this.cboTimeStart.BeforeExitEditMode += new Infragistics.Win.BeforeExitEditModeEventHandler(this.cboTimeStart_BeforeExitEditMode);
            // 
            // cboTimeEnd
            // 
            this.cboTimeEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboTimeEnd.Location = new System.Drawing.Point(0, 0);
            this.cboTimeEnd.Name = "cboTimeEnd";
            this.cboTimeEnd.Size = new System.Drawing.Size(121, 21);
            this.cboTimeEnd.TabIndex = 7;
            this.cboTimeEnd.Visible = false;
            this.cboTimeEnd.BeforeExitEditMode += new Infragistics.Win.BeforeExitEditModeEventHandler(this.cboTimeEnd_BeforeExitEditMode);
            // 
            // tlpTimeRange
            // 
            this.tlpTimeRange.BackColor = System.Drawing.Color.Transparent;
            this.tlpTimeRange.ColumnCount = 5;
            this.tlpTimeRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpTimeRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tlpTimeRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tlpTimeRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpTimeRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpTimeRange.Controls.Add(this.lblDuration, 0, 6);
            this.tlpTimeRange.Controls.Add(this.btnCustom, 0, 3);
            this.tlpTimeRange.Controls.Add(this.lblDateTo, 0, 2);
            this.tlpTimeRange.Controls.Add(this.btnAM, 1, 3);
            this.tlpTimeRange.Controls.Add(this.btnPM, 3, 3);
            this.tlpTimeRange.Controls.Add(this.lblTimeEnd, 0, 5);
            this.tlpTimeRange.Controls.Add(this.btnDay, 4, 3);
            this.tlpTimeRange.Controls.Add(this.lblDate, 0, 1);
            this.tlpTimeRange.Controls.Add(this.lblTimeStart, 0, 4);
            this.tlpTimeRange.Controls.Add(this.dtDate, 2, 1);
            this.tlpTimeRange.Controls.Add(this.dtDateTo, 2, 2);
            this.tlpTimeRange.Controls.Add(this.panTimeStart, 2, 4);
            this.tlpTimeRange.Controls.Add(this.panTimeEnd, 2, 5);
            this.tlpTimeRange.Controls.Add(this.cboDuration, 2, 6);
            this.tlpTimeRange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTimeRange.Location = new System.Drawing.Point(0, 0);
            this.tlpTimeRange.Margin = new System.Windows.Forms.Padding(0);
            this.tlpTimeRange.Name = "tlpTimeRange";
            this.tlpTimeRange.RowCount = 8;
            this.tlpTimeRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTimeRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTimeRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTimeRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTimeRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTimeRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTimeRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTimeRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTimeRange.Size = new System.Drawing.Size(202, 203);
            this.tlpTimeRange.TabIndex = 30;
            // 
            // btnDay
            // 
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance4.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.btnDay.Appearance = appearance4;
            this.btnDay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDay.Location = new System.Drawing.Point(151, 55);
            this.btnDay.Margin = new System.Windows.Forms.Padding(1);
            this.btnDay.Name = "btnDay";
            this.btnDay.Size = new System.Drawing.Size(50, 43);
            this.btnDay.TabIndex = 5;
            this.btnDay.Text = "DAY";
            this.btnDay.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnPM
            // 
            appearance5.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance5.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.btnPM.Appearance = appearance5;
            this.btnPM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnPM.Location = new System.Drawing.Point(101, 55);
            this.btnPM.Margin = new System.Windows.Forms.Padding(1);
            this.btnPM.Name = "btnPM";
            this.btnPM.Size = new System.Drawing.Size(48, 43);
            this.btnPM.TabIndex = 4;
            this.btnPM.Text = "PM";
            this.btnPM.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnAM
            // 
            appearance6.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance6.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.btnAM.Appearance = appearance6;
            this.tlpTimeRange.SetColumnSpan(this.btnAM, 2);
            this.btnAM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAM.Location = new System.Drawing.Point(51, 55);
            this.btnAM.Margin = new System.Windows.Forms.Padding(1);
            this.btnAM.Name = "btnAM";
            this.btnAM.Size = new System.Drawing.Size(48, 43);
            this.btnAM.TabIndex = 3;
            this.btnAM.Text = "AM";
            this.btnAM.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnCustom
            // 
            appearance7.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance7.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.btnCustom.Appearance = appearance7;
            this.btnCustom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCustom.Location = new System.Drawing.Point(1, 55);
            this.btnCustom.Margin = new System.Windows.Forms.Padding(1);
            this.btnCustom.Name = "btnCustom";
            this.btnCustom.Size = new System.Drawing.Size(48, 43);
            this.btnCustom.TabIndex = 2;
            this.btnCustom.Text = "?";
            this.btnCustom.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblDuration
            // 
            appearance8.TextVAlignAsString = "Middle";
            this.lblDuration.Appearance = appearance8;
            this.lblDuration.AutoSize = true;
            this.tlpTimeRange.SetColumnSpan(this.lblDuration, 2);
            this.lblDuration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDuration.Location = new System.Drawing.Point(3, 162);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(69, 21);
            this.lblDuration.TabIndex = 31;
            this.lblDuration.Text = "Duration %:";
            this.lblDuration.Visible = false;

            // 
            // cboDuration
            // 
            this.tlpTimeRange.SetColumnSpan(this.cboDuration, 3);
            this.cboDuration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboDuration.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cboDuration.Location = new System.Drawing.Point(78, 162);
            this.cboDuration.Name = "cboDuration";
            this.cboDuration.Size = new System.Drawing.Size(121, 21);
            this.cboDuration.TabIndex = 32;
            this.cboDuration.Visible = false;

            // 
            // dtDateTo
            // 
            this.dtDateTo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tlpTimeRange.SetColumnSpan(this.dtDateTo, 3);
            this.dtDateTo.DateButtons.Add(dateButton2);
            this.dtDateTo.Location = new System.Drawing.Point(78, 30);
            this.dtDateTo.Name = "dtDateTo";
            this.dtDateTo.NonAutoSizeHeight = 23;
            this.dtDateTo.Size = new System.Drawing.Size(121, 21);
            this.dtDateTo.TabIndex = 33;
            this.dtDateTo.Value = null;
            // 
            // lblDateTo
            // 
            appearance9.TextVAlignAsString = "Middle";
            this.lblDateTo.Appearance = appearance9;
            this.lblDateTo.AutoSize = true;
            this.tlpTimeRange.SetColumnSpan(this.lblDateTo, 2);
            this.lblDateTo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDateTo.Location = new System.Drawing.Point(3, 30);
            this.lblDateTo.Name = "lblDateTo";
            this.lblDateTo.Size = new System.Drawing.Size(69, 21);
            this.lblDateTo.TabIndex = 34;
            this.lblDateTo.Text = "Date To:";
            // 
            // panTimeEnd
            // 
            this.tlpTimeRange.SetColumnSpan(this.panTimeEnd, 3);
            this.panTimeEnd.Controls.Add(this.cboTimeEnd);
            this.panTimeEnd.Controls.Add(this.dtTimeEnd);
            this.panTimeEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTimeEnd.Location = new System.Drawing.Point(78, 132);
            this.panTimeEnd.Name = "panTimeEnd";
            this.panTimeEnd.Size = new System.Drawing.Size(121, 24);
            this.panTimeEnd.TabIndex = 35;
            // 
            // panTimeStart
            // 
            this.tlpTimeRange.SetColumnSpan(this.panTimeStart, 3);
            this.panTimeStart.Controls.Add(this.cboTimeStart);
            this.panTimeStart.Controls.Add(this.dtTimeStart);
            this.panTimeStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTimeStart.Location = new System.Drawing.Point(78, 102);
            this.panTimeStart.Name = "panTimeStart";
            this.panTimeStart.Size = new System.Drawing.Size(121, 24);
            this.panTimeStart.TabIndex = 36;
            // 
            // DateTimeAdvEntryCTRL
            // 
            this.Controls.Add(this.tlpTimeRange);
            this.Name = "DateTimeAdvEntryCTRL";
            this.Size = new System.Drawing.Size(202, 203);
            ((System.ComponentModel.ISupportInitialize)(this.dtTimeEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtTimeStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTimeStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTimeEnd)).EndInit();
            this.tlpTimeRange.ResumeLayout(false);
            this.tlpTimeRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDateTo)).EndInit();
            this.panTimeEnd.ResumeLayout(false);
            this.panTimeEnd.PerformLayout();
            this.panTimeStart.ResumeLayout(false);
            this.panTimeStart.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtTimeEnd;
        internal Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtTimeStart;
        private Infragistics.Win.Misc.UltraLabel lblDate;
        private Infragistics.Win.Misc.UltraLabel lblTimeEnd;
        private Infragistics.Win.Misc.UltraLabel lblTimeStart;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboTimeStart;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboTimeEnd;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtDate;
        private System.Windows.Forms.TableLayoutPanel tlpTimeRange;
        private Infragistics.Win.Misc.UltraButton btnDay;
        private Infragistics.Win.Misc.UltraButton btnPM;
        private Infragistics.Win.Misc.UltraButton btnAM;
        private Infragistics.Win.Misc.UltraButton btnCustom;
        private Infragistics.Win.Misc.UltraLabel lblDuration;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboDuration;
        private Infragistics.Win.Misc.UltraLabel lblDateTo;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtDateTo;
        private System.Windows.Forms.Panel panTimeStart;
        private System.Windows.Forms.Panel panTimeEnd;
    }
}
