using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls
{
    partial class PersonViewWideCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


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
            this.lblInstUnitName = new UltraLabel();
            this.lblInstName = new UltraLabel();
            this.lblPersonName = new UltraLabel();
            this.cmdChange = new Infragistics.Win.Misc.UltraButton();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.lblNotSelected = new UltraLabel();
            this.lblDistrict = new UltraLabel();
            this.lblSpecialization = new UltraLabel();
            this.tlpMain = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL();
            this.continfoMain = new ContactInfoViewCTRL();
            
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstUnitName
            // 
            this.lblInstUnitName.AutoSize = true;
            this.lblInstUnitName.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstUnitName.Location = new System.Drawing.Point(3, 67);
            this.lblInstUnitName.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.lblInstUnitName.Name = "lblInstUnitName";
            this.lblInstUnitName.Size = new System.Drawing.Size(150, 17);
            this.lblInstUnitName.TabIndex = 16;
            this.lblInstUnitName.Text = "[Institution Unit Name]";
            this.lblInstUnitName.Visible = false;
            // 
            // lblInstName
            // 
            this.lblInstName.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblInstName, 2);
            this.lblInstName.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstName.Location = new System.Drawing.Point(3, 39);
            this.lblInstName.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.lblInstName.Name = "lblInstName";
            this.lblInstName.Size = new System.Drawing.Size(135, 17);
            this.lblInstName.TabIndex = 15;
            this.lblInstName.Text = "[Institution name]";
            this.lblInstName.Visible = false;
            // 
            // lblPersonName
            // 
            this.lblPersonName.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblPersonName, 2);
            this.lblPersonName.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPersonName.Location = new System.Drawing.Point(3, 8);
            this.lblPersonName.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.lblPersonName.Name = "lblPersonName";
            this.lblPersonName.Size = new System.Drawing.Size(135, 20);
            this.lblPersonName.TabIndex = 14;
            this.lblPersonName.Text = "[Person Name]";
            this.lblPersonName.Visible = false;
            // 
            // cmdChange
            // 
            this.cmdChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdChange.Location = new System.Drawing.Point(280, 136);
            this.cmdChange.Name = "cmdChange";
            this.cmdChange.Size = new System.Drawing.Size(75, 25);
            this.cmdChange.TabIndex = 46;
            this.cmdChange.Text = "change ▼";
            this.cmdChange.Visible = false;
            this.cmdChange.Click += new System.EventHandler(this.cmdChange_Click);
            // 
            // cmdRemove
            // 
            this.cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRemove.Location = new System.Drawing.Point(199, 136);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(75, 25);
            this.cmdRemove.TabIndex = 47;
            this.cmdRemove.Text = "remove";
            this.cmdRemove.Visible = false;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // lblNotSelected
            // 
            this.lblNotSelected.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotSelected.Location = new System.Drawing.Point(159, 67);
            this.lblNotSelected.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.lblNotSelected.Name = "lblNotSelected";
            this.lblNotSelected.Size = new System.Drawing.Size(100, 23);
            this.lblNotSelected.TabIndex = 49;
            this.lblNotSelected.Text = "(not selected)";
            this.lblNotSelected.Visible = false;
            // 
            // lblDistrict
            // 
            this.lblDistrict.AutoSize = true;
            this.lblDistrict.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDistrict.Location = new System.Drawing.Point(3, 101);
            this.lblDistrict.Margin = new System.Windows.Forms.Padding(3, 8, 3, 10);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new System.Drawing.Size(69, 17);
            this.lblDistrict.TabIndex = 51;
            this.lblDistrict.Text = "[District]";
            this.lblDistrict.Visible = false;
            // 
            // lblSpecialization
            // 
            this.lblSpecialization.AutoSize = true;
            this.lblSpecialization.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSpecialization.Location = new System.Drawing.Point(159, 101);
            this.lblSpecialization.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.lblSpecialization.Name = "lblSpecialization";
            this.lblSpecialization.Size = new System.Drawing.Size(115, 17);
            this.lblSpecialization.TabIndex = 50;
            this.lblSpecialization.Text = "[Specialization]";
            this.lblSpecialization.Visible = false;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.lblPersonName, 0, 0);
            this.tlpMain.Controls.Add(this.cmdChange, 2, 4);
            this.tlpMain.Controls.Add(this.cmdRemove, 1, 4);
            this.tlpMain.Controls.Add(this.continfoMain, 2, 0);
            this.tlpMain.Controls.Add(this.lblInstName, 0, 1);
            this.tlpMain.Controls.Add(this.lblNotSelected, 1, 2);
            this.tlpMain.Controls.Add(this.lblSpecialization, 1, 3);
            this.tlpMain.Controls.Add(this.lblDistrict, 0, 3);
            this.tlpMain.Controls.Add(this.lblInstUnitName, 0, 2);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 5;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Size = new System.Drawing.Size(465, 164);
            this.tlpMain.TabIndex = 52;
            // 
            // continfoMain
            // 
            this.continfoMain.Address = null;
            this.continfoMain.AutoScroll = true;
            this.continfoMain.AutoSize = true;
            this.continfoMain.BackColor = System.Drawing.Color.Transparent;
            this.continfoMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.continfoMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.continfoMain.IGStyleSetName = "";
            this.continfoMain.Location = new System.Drawing.Point(297, 3);
            this.continfoMain.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.continfoMain.Name = "continfoMain";
            this.tlpMain.SetRowSpan(this.continfoMain, 4);
            this.continfoMain.Size = new System.Drawing.Size(165, 122);
            this.continfoMain.TabIndex = 48;
            // 
            // PersonViewWideCTRL
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.tlpMain);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PersonViewWideCTRL";
            this.Size = new System.Drawing.Size(465, 164);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private UltraLabel lblInstUnitName;
        private UltraLabel lblInstName;
        private UltraLabel lblPersonName;
        private Infragistics.Win.Misc.UltraButton cmdChange;
        private Infragistics.Win.Misc.UltraButton cmdRemove;
        private ContactInfoViewCTRL continfoMain;
        private UltraLabel lblNotSelected;
        private UltraLabel lblDistrict;
        private UltraLabel lblSpecialization;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL tlpMain;
    }
}
