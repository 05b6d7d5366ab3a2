namespace dalnetix.Client.Win.App.Controls.Tracking
{
    partial class CarInfoCTRL
    {
        private System.ComponentModel.IContainer components = null;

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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelCaption = new Infragistics.Win.Misc.UltraLabel();
            this.labelCarplate = new Infragistics.Win.Misc.UltraLabel();
            this.labelVIN = new Infragistics.Win.Misc.UltraLabel();
            this.labellsSpareCar = new Infragistics.Win.Misc.UltraLabel();
            this.labelFuelType = new Infragistics.Win.Misc.UltraLabel();
            this.labellTankVolume = new Infragistics.Win.Misc.UltraLabel();
            this.labelAvgConsumtion = new Infragistics.Win.Misc.UltraLabel();
            this.dataCaption = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.dataCarplate = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.dataVIN = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.dataIsSpareCar = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.dataFuelType = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.dataTankVolume = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.dataAvgConsumption = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataCaption)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataCarplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVIN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataIsSpareCar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataFuelType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTankVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataAvgConsumption)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelCarplate, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labellsSpareCar, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelFuelType, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labellTankVolume, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelAvgConsumtion, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.dataCaption, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.dataCarplate, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.dataIsSpareCar, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.dataFuelType, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.dataTankVolume, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.dataAvgConsumption, 1, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(323, 182);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = true;
            this.labelCaption.Location = new System.Drawing.Point(3, 3);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(46, 14);
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "Caption:";
            // 
            // labelCarplate
            // 
            this.labelCarplate.AutoSize = true;
            this.labelCarplate.Location = new System.Drawing.Point(3, 29);
            this.labelCarplate.Name = "labelCarplate";
            this.labelCarplate.Size = new System.Drawing.Size(77, 14);
            this.labelCarplate.TabIndex = 1;
            this.labelCarplate.Text = "Car plate sign:";
            // 
            // labelVIN
            // 
            this.labelVIN.AutoSize = true;
            this.labelVIN.Location = new System.Drawing.Point(3, 55);
            this.labelVIN.Name = "labelVIN";
            this.labelVIN.Size = new System.Drawing.Size(26, 14);
            this.labelVIN.TabIndex = 2;
            this.labelVIN.Text = "VIN:";
            // 
            // labellsSpareCar
            // 
            this.labellsSpareCar.AutoSize = true;
            this.labellsSpareCar.Location = new System.Drawing.Point(3, 81);
            this.labellsSpareCar.Name = "labellsSpareCar";
            this.labellsSpareCar.Size = new System.Drawing.Size(66, 14);
            this.labellsSpareCar.TabIndex = 3;
            this.labellsSpareCar.Text = "Is spare car:";
            // 
            // labelFuelType
            // 
            this.labelFuelType.AutoSize = true;
            this.labelFuelType.Location = new System.Drawing.Point(3, 107);
            this.labelFuelType.Name = "labelFuelType";
            this.labelFuelType.Size = new System.Drawing.Size(54, 14);
            this.labelFuelType.TabIndex = 4;
            this.labelFuelType.Text = "Fuel type:";
            // 
            // labellTankVolume
            // 
            this.labellTankVolume.AutoSize = true;
            this.labellTankVolume.Location = new System.Drawing.Point(3, 133);
            this.labellTankVolume.Name = "labellTankVolume";
            this.labellTankVolume.Size = new System.Drawing.Size(72, 14);
            this.labellTankVolume.TabIndex = 5;
            this.labellTankVolume.Text = "Tank volume:";
            // 
            // labelAvgConsumtion
            // 
            this.labelAvgConsumtion.AutoSize = true;
            this.labelAvgConsumtion.Location = new System.Drawing.Point(3, 159);
            this.labelAvgConsumtion.Name = "labelAvgConsumtion";
            this.labelAvgConsumtion.Size = new System.Drawing.Size(117, 14);
            this.labelAvgConsumtion.TabIndex = 6;
            this.labelAvgConsumtion.Text = "Average consumption:";
            // 
            // dataCaption
            // 
            this.dataCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataCaption.Location = new System.Drawing.Point(126, 3);
            this.dataCaption.Name = "dataCaption";
            this.dataCaption.ReadOnly = true;
            this.dataCaption.Size = new System.Drawing.Size(194, 21);
            this.dataCaption.TabIndex = 7;
            this.dataCaption.Text = "dataCaption";
            // 
            // dataCarplate
            // 
            this.dataCarplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataCarplate.Location = new System.Drawing.Point(126, 29);
            this.dataCarplate.Name = "dataCarplate";
            this.dataCarplate.ReadOnly = true;
            this.dataCarplate.Size = new System.Drawing.Size(194, 21);
            this.dataCarplate.TabIndex = 8;
            this.dataCarplate.Text = "dataCarplate";
            // 
            // dataVIN
            // 
            this.dataVIN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataVIN.Location = new System.Drawing.Point(126, 55);
            this.dataVIN.Name = "dataVIN";
            this.dataVIN.ReadOnly = true;
            this.dataVIN.Size = new System.Drawing.Size(194, 21);
            this.dataVIN.TabIndex = 9;
            this.dataVIN.Text = "dataVIN";
            // 
            // dataIsSpareCar
            // 
            this.dataIsSpareCar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataIsSpareCar.Location = new System.Drawing.Point(126, 81);
            this.dataIsSpareCar.Name = "dataIsSpareCar";
            this.dataIsSpareCar.ReadOnly = true;
            this.dataIsSpareCar.Size = new System.Drawing.Size(194, 21);
            this.dataIsSpareCar.TabIndex = 10;
            this.dataIsSpareCar.Text = "dataIsSpareCar";
            // 
            // dataFuelType
            // 
            this.dataFuelType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataFuelType.Location = new System.Drawing.Point(126, 107);
            this.dataFuelType.Name = "dataFuelType";
            this.dataFuelType.ReadOnly = true;
            this.dataFuelType.Size = new System.Drawing.Size(194, 21);
            this.dataFuelType.TabIndex = 11;
            this.dataFuelType.Text = "dataFuelType";
            // 
            // dataTankVolume
            // 
            this.dataTankVolume.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataTankVolume.Location = new System.Drawing.Point(126, 133);
            this.dataTankVolume.Name = "dataTankVolume";
            this.dataTankVolume.ReadOnly = true;
            this.dataTankVolume.Size = new System.Drawing.Size(194, 21);
            this.dataTankVolume.TabIndex = 12;
            this.dataTankVolume.Text = "dataTankVolume";
            // 
            // dataAvgConsumption
            // 
            this.dataAvgConsumption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataAvgConsumption.Location = new System.Drawing.Point(126, 159);
            this.dataAvgConsumption.Name = "dataAvgConsumption";
            this.dataAvgConsumption.ReadOnly = true;
            this.dataAvgConsumption.Size = new System.Drawing.Size(194, 21);
            this.dataAvgConsumption.TabIndex = 13;
            this.dataAvgConsumption.Text = "dataAvgConsumption";
            // 
            // CarInfoCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CarInfoCTRL";
            this.Size = new System.Drawing.Size(326, 185);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataCaption)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataCarplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataVIN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataIsSpareCar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataFuelType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTankVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataAvgConsumption)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Infragistics.Win.Misc.UltraLabel labelCaption;
        private Infragistics.Win.Misc.UltraLabel labelCarplate;
        private Infragistics.Win.Misc.UltraLabel labelVIN;
        private Infragistics.Win.Misc.UltraLabel labellsSpareCar;
        private Infragistics.Win.Misc.UltraLabel labelFuelType;
        private Infragistics.Win.Misc.UltraLabel labellTankVolume;
        private Infragistics.Win.Misc.UltraLabel labelAvgConsumtion;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor dataCaption;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor dataCarplate;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor dataVIN;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor dataIsSpareCar;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor dataFuelType;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor dataTankVolume;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor dataAvgConsumption;
    }
}
