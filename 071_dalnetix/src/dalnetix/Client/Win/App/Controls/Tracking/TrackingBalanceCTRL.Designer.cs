namespace dalnetix.Client.Win.App.Controls.Tracking
{
    partial class TrackingBalanceCTRL
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private Infragistics.Win.Misc.UltraLabel lblStartKm;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valStartKm;
        private Infragistics.Win.Misc.UltraLabel lblStartTankVolume;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valStartTankVolume;
        private Infragistics.Win.Misc.UltraLabel lblEndTankVolume;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valEndTankVolume;
        private Infragistics.Win.Misc.UltraLabel lblKmBonus;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valKmBonus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblStartKm = new Infragistics.Win.Misc.UltraLabel();
            this.valStartKm = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblStartTankVolume = new Infragistics.Win.Misc.UltraLabel();
            this.valStartTankVolume = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblEndTankVolume = new Infragistics.Win.Misc.UltraLabel();
            this.valEndTankVolume = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblKmBonus = new Infragistics.Win.Misc.UltraLabel();
            this.valKmBonus = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpMain.Location = new System.Drawing.Point(3, 3);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 4;
            // 
            // lblStartKm
            // 
            this.lblStartKm.AutoSize = true;
            this.lblStartKm.Name = "lblStartKm";
            this.lblStartKm.Text = "Start km:";
            this.tlpMain.Controls.Add(this.lblStartKm, 0, 0);
            // 
            // valStartKm
            // 
            this.valStartKm.Name = "valStartKm";
            this.valStartKm.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Integer;
            this.valStartKm.Nullable = true;
            this.valStartKm.NullText = "";
            this.valStartKm.Size = new System.Drawing.Size(120, 21);
            this.valStartKm.TabIndex = 0;
            this.valStartKm.ValueChanged += new System.EventHandler(this.valStartKm_ValueChanged);
            this.tlpMain.Controls.Add(this.valStartKm, 1, 0);
            // 
            // lblStartTankVolume
            // 
            this.lblStartTankVolume.AutoSize = true;
            this.lblStartTankVolume.Name = "lblStartTankVolume";
            this.lblStartTankVolume.Text = "Tank volume at start:";
            this.tlpMain.Controls.Add(this.lblStartTankVolume, 0, 1);
            // 
            // valStartTankVolume
            // 
            this.valStartTankVolume.Name = "valStartTankVolume";
            this.valStartTankVolume.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.valStartTankVolume.Nullable = true;
            this.valStartTankVolume.NullText = "";
            this.valStartTankVolume.Size = new System.Drawing.Size(120, 21);
            this.valStartTankVolume.TabIndex = 1;
            this.valStartTankVolume.ValueChanged += new System.EventHandler(this.valStartTankVolume_ValueChanged);
            this.tlpMain.Controls.Add(this.valStartTankVolume, 1, 1);
            // 
            // lblEndTankVolume
            // 
            this.lblEndTankVolume.AutoSize = true;
            this.lblEndTankVolume.Name = "lblEndTankVolume";
            this.lblEndTankVolume.Text = "Tank volume at end:";
            this.tlpMain.Controls.Add(this.lblEndTankVolume, 0, 2);
            // 
            // valEndTankVolume
            // 
            this.valEndTankVolume.Name = "valEndTankVolume";
            this.valEndTankVolume.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.valEndTankVolume.Nullable = true;
            this.valEndTankVolume.NullText = "";
            this.valEndTankVolume.Size = new System.Drawing.Size(120, 21);
            this.valEndTankVolume.TabIndex = 2;
            this.valEndTankVolume.ValueChanged += new System.EventHandler(this.valEndTankVolume_ValueChanged);
            this.tlpMain.Controls.Add(this.valEndTankVolume, 1, 2);
            // 
            // lblKmBonus
            // 
            this.lblKmBonus.AutoSize = true;
            this.lblKmBonus.Name = "lblKmBonus";
            this.lblKmBonus.Text = "Kilometre bonus:";
            this.tlpMain.Controls.Add(this.lblKmBonus, 0, 3);
            // 
            // valKmBonus
            // 
            this.valKmBonus.Name = "valKmBonus";
            this.valKmBonus.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.valKmBonus.Nullable = true;
            this.valKmBonus.NullText = "";
            this.valKmBonus.Size = new System.Drawing.Size(120, 21);
            this.valKmBonus.TabIndex = 3;
            this.valKmBonus.ValueChanged += new System.EventHandler(this.valKmBonus_ValueChanged);
            this.tlpMain.Controls.Add(this.valKmBonus, 1, 3);
            // 
            // TrackingBalanceCTRL
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "TrackingBalanceCTRL";
            this.Size = new System.Drawing.Size(400, 140);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
