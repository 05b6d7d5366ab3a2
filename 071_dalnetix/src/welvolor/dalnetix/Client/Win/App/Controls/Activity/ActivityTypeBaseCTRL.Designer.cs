using welvolor.dalnetix.Client.Win.Base.Controls;
using Infragistics.Win.Misc;
namespace welvolor.dalnetix.Client.Win.App.Controls.Activity {
    partial class ActivityTypeBaseCTRL {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.panBase = new ImprovedPanelCTRL(this.components);
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.grpPlan = new Infragistics.Win.Misc.UltraGroupBox();
            this.ActivityTiming = new TelsaVio.Client.Win.App.Controls.DateTimeAdvEntryCTRL();
            this.grpPlannedNote = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtPlannedNote = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.grpNote = new Infragistics.Win.Misc.UltraGroupBox();
            this.rtfNote = new TelsaVio.Client.Win.Base.Controls.RTFEdit();
            this.panSpace = new ImprovedPanelCTRL(this.components);
            this.panBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPlan)).BeginInit();
            this.grpPlan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPlannedNote)).BeginInit();
            this.grpPlannedNote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpNote)).BeginInit();
            this.grpNote.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panBase
            // 
            this.panBase.Controls.Add(this.tlpMain);
            this.panBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBase.Location = new System.Drawing.Point(0, 0);
            this.panBase.Name = "panBase";
            this.panBase.Size = new System.Drawing.Size(550, 470);
            this.panBase.TabIndex = 0;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.grpPlan, 0, 0);
            this.tlpMain.Controls.Add(this.grpNote, 0, 2);
            this.tlpMain.Controls.Add(this.grpPlannedNote, 0, 1);
            this.tlpMain.Controls.Add(this.panSpace, 1, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.Size = new System.Drawing.Size(550, 470);
            this.tlpMain.TabIndex = 8;
            // 
            // grpPlan
            // 
            this.grpPlan.Controls.Add(this.ActivityTiming);
            this.grpPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPlan.Location = new System.Drawing.Point(3, 3);
            this.grpPlan.Name = "grpPlan";
            this.grpPlan.Size = new System.Drawing.Size(219, 229);
            this.grpPlan.TabIndex = 5;
            this.grpPlan.Text = "Event timing";
            // 
            // ActivityTiming
            // 
            this.ActivityTiming.ActivityTimeRange = TelsaVio.Core.Values.ActivityVO.ActivityTimeRangeType.Custom;
            this.ActivityTiming.AllowNoEntry = false;
            this.ActivityTiming.Date = new System.DateTime(2003, 9, 16, 0, 0, 0, 0);
            this.ActivityTiming.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ActivityTiming.IsReadOnly = false;
            this.ActivityTiming.Location = new System.Drawing.Point(3, 16);
            this.ActivityTiming.Name = "ActivityTiming";
            this.ActivityTiming.ShowDate = true;
            this.ActivityTiming.Size = new System.Drawing.Size(213, 210);
            this.ActivityTiming.TabIndex = 0;
            this.ActivityTiming.TimeEnd = ((object)(new System.DateTime(((long)(0)))));
            this.ActivityTiming.TimeRange = TelsaVio.Core.Objects.TimeRangeBO.TimeRangeType.Custom;
            this.ActivityTiming.TimeStart = ((object)(new System.DateTime(((long)(0)))));
            // 
            // grpPlannedNote
            // 
            this.tlpMain.SetColumnSpan(this.grpPlannedNote, 2);
            this.grpPlannedNote.Controls.Add(this.txtPlannedNote);
            this.grpPlannedNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPlannedNote.Location = new System.Drawing.Point(3, 238);
            this.grpPlannedNote.Name = "grpPlannedNote";
            this.grpPlannedNote.Size = new System.Drawing.Size(544, 111);
            this.grpPlannedNote.TabIndex = 6;
            this.grpPlannedNote.Text = "Personal note for plan";
            // 
            // txtPlannedNote
            // 
            this.txtPlannedNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPlannedNote.Location = new System.Drawing.Point(3, 16);
            this.txtPlannedNote.Multiline = true;
            this.txtPlannedNote.Name = "txtPlannedNote";
            this.txtPlannedNote.Size = new System.Drawing.Size(538, 92);
            this.txtPlannedNote.TabIndex = 0;
            // 
            // grpNote
            // 
            this.tlpMain.SetColumnSpan(this.grpNote, 2);
            this.grpNote.Controls.Add(this.rtfNote);
            this.grpNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpNote.Location = new System.Drawing.Point(3, 355);
            this.grpNote.Name = "grpNote";
            this.grpNote.Size = new System.Drawing.Size(544, 112);
            this.grpNote.TabIndex = 7;
            this.grpNote.Text = "Public note for activity";
            // 
            // rtfNote
            // 
            this.rtfNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfNote.Location = new System.Drawing.Point(3, 16);
            this.rtfNote.Name = "rtfNote";
            this.rtfNote.PlainText = "";
            this.rtfNote.ReadOnly = false;
            this.rtfNote.RtfText = "{\\rtf1\\ansi\\ansicpg1250\\deff0\\deflang1029{\\fonttbl{\\f0\\fnil\\fcharset238 Microso" +
                "ft Sans Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
            this.rtfNote.Size = new System.Drawing.Size(538, 93);
            this.rtfNote.TabIndex = 0;
            // 
            // panSpace
            // 
            this.panSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panSpace.Location = new System.Drawing.Point(228, 3);
            this.panSpace.Name = "panSpace";
            this.panSpace.Size = new System.Drawing.Size(319, 229);
            this.panSpace.TabIndex = 8;
            // 
            // ActivityTypeBaseCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panBase);
            this.Name = "ActivityTypeBaseCTRL";
            this.Size = new System.Drawing.Size(550, 470);
            this.panBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpPlan)).EndInit();
            this.grpPlan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpPlannedNote)).EndInit();
            this.grpPlannedNote.ResumeLayout(false);
            this.grpPlannedNote.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpNote)).EndInit();
            this.grpNote.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        protected ImprovedPanelCTRL panBase;
        protected TelsaVio.Client.Win.App.Controls.DateTimeAdvEntryCTRL ActivityTiming;
        protected Infragistics.Win.UltraWinEditors.UltraTextEditor txtPlannedNote;
        protected TelsaVio.Client.Win.Base.Controls.RTFEdit rtfNote;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private UltraGroupBox grpPlan;
        private UltraGroupBox grpPlannedNote;
        protected UltraGroupBox grpNote;
        public ImprovedPanelCTRL panSpace;
    }
}
