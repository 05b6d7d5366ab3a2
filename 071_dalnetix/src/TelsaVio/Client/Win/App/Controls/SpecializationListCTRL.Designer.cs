namespace TelsaVio.Client.Win.App.Controls {
  partial class SpecializationListCTRL {
    private System.Windows.Forms.ListView lvwMain;
    private System.Windows.Forms.ColumnHeader colId;
    private System.Windows.Forms.ColumnHeader colName;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panHeader;
    private System.Windows.Forms.Label SpecializationList_lblCaption;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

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
    private void InitializeComponent() {
      this.lvwMain = new System.Windows.Forms.ListView();
      this.colId = new System.Windows.Forms.ColumnHeader();
      this.colName = new System.Windows.Forms.ColumnHeader();
      this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
      this.SpecializationList_lblCaption = new System.Windows.Forms.Label();
      this.panHeader.SuspendLayout();
      this.SuspendLayout();
      // 
      // lvwMain
      // 
      this.lvwMain.BackColor = System.Drawing.Color.WhiteSmoke;
      this.lvwMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colId,
            this.colName});
      this.lvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lvwMain.FullRowSelect = true;
      this.lvwMain.HideSelection = false;
      this.lvwMain.Location = new System.Drawing.Point(0, 34);
      this.lvwMain.Name = "lvwMain";
      this.lvwMain.Size = new System.Drawing.Size(245, 232);
      this.lvwMain.TabIndex = 10;
      this.lvwMain.View = System.Windows.Forms.View.Details;
      // 
      // colId
      // 
      this.colId.Text = "Key";
      this.colId.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.colId.Width = 40;
      // 
      // colName
      // 
      this.colName.Text = "Name";
      this.colName.Width = 130;
      // 
      // panHeader
      // 
      this.panHeader.Controls.Add(this.SpecializationList_lblCaption);
      this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.panHeader.Location = new System.Drawing.Point(0, 0);
      this.panHeader.Name = "panHeader";
      this.panHeader.Size = new System.Drawing.Size(245, 34);
      this.panHeader.TabIndex = 9;
      // 
      // SpecializationList_lblCaption
      // 
      this.SpecializationList_lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.SpecializationList_lblCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.SpecializationList_lblCaption.Location = new System.Drawing.Point(8, 9);
      this.SpecializationList_lblCaption.Name = "SpecializationList_lblCaption";
      this.SpecializationList_lblCaption.Size = new System.Drawing.Size(227, 15);
      this.SpecializationList_lblCaption.TabIndex = 1;
      this.SpecializationList_lblCaption.Text = "Specializations";
      // 
      // SpecializationListCTRL
      // 
      this.Controls.Add(this.lvwMain);
      this.Controls.Add(this.panHeader);
      this.Name = "SpecializationListCTRL";
      this.Size = new System.Drawing.Size(245, 266);
      this.panHeader.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
