namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class RatingsGridCTRL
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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            this.grpRatings = new Infragistics.Win.Misc.UltraGroupBox();
            this.grdRatings = new Infragistics.Win.UltraWinGrid.UltraGrid();
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.grpRatings.Appearance = appearance1;
            this.grpRatings.Controls.Add(this.grdRatings);
            this.grpRatings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpRatings.Location = new System.Drawing.Point(0, 0);
            this.grpRatings.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.grpRatings.Name = "grpRatings";
            this.grpRatings.Size = new System.Drawing.Size(200, 224);
            this.grpRatings.TabIndex = 1;
            this.grpRatings.Text = "Ratings";
            this.grdRatings.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdRatings.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand1.ColHeadersVisible = false;
            ultraGridBand1.GroupHeadersVisible = false;
            this.grdRatings.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdRatings.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdRatings.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grdRatings.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.grdRatings.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdRatings.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdRatings.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.grdRatings.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdRatings.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdRatings.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            this.grdRatings.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdRatings.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdRatings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdRatings.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdRatings.Location = new System.Drawing.Point(3, 17);
            this.grdRatings.Name = "grdRatings";
            this.grdRatings.Size = new System.Drawing.Size(194, 204);
            this.grdRatings.TabIndex = 0;
            this.grdRatings.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdRatings_InitializeLayout);
            this.Controls.Add(this.grpRatings);
        }

        private Infragistics.Win.Misc.UltraGroupBox grpRatings;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdRatings;

        #endregion
    }
}
