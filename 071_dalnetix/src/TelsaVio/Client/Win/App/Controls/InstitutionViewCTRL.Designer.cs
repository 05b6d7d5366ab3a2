using TelsaVio.Core.Objects;
using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls
{
    partial class InstitutionViewCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblInstName = new Infragistics.Win.Misc.UltraLabel();
            this.lblInstTypeName = new Infragistics.Win.Misc.UltraLabel();
            this.lblDistrict = new Infragistics.Win.Misc.UltraLabel();
            this.lblIds = new Infragistics.Win.Misc.UltraLabel();
            this.cmdChange = new Infragistics.Win.Misc.UltraButton();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.continfoMain = new ContactInfoViewCTRL();
            this.lblNotSelected = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // lblInstName
            // 
            this.lblInstName.AutoSize = true;
            this.lblInstName.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInstName.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstName.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblInstName.Location = new System.Drawing.Point(8, 6);
            this.lblInstName.Name = "lblInstName";
            this.lblInstName.Size = new System.Drawing.Size(150, 18);
            this.lblInstName.TabIndex = 10;
            this.lblInstName.Text = "[Institution name]";
            // 
            // lblInstTypeName
            // 
            this.lblInstTypeName.AutoSize = true;
            this.lblInstTypeName.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInstTypeName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstTypeName.Location = new System.Drawing.Point(8, 30);
            this.lblInstTypeName.Name = "lblInstTypeName";
            this.lblInstTypeName.Size = new System.Drawing.Size(150, 18);
            this.lblInstTypeName.TabIndex = 11;
            this.lblInstTypeName.Text = "[Institution type]";
            // 
            // lblDistrict
            // 
            this.lblDistrict.AutoSize = true;
            this.lblDistrict.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDistrict.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDistrict.ForeColor = System.Drawing.Color.Green;
            this.lblDistrict.Location = new System.Drawing.Point(8, 52);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new System.Drawing.Size(150, 18);
            this.lblDistrict.TabIndex = 12;
            this.lblDistrict.Text = "[District]";
            // 
            // lblIds
            // 
            this.lblIds.AutoSize = true;
            this.lblIds.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIds.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIds.Location = new System.Drawing.Point(8, 74);
            this.lblIds.Name = "lblIds";
            this.lblIds.Size = new System.Drawing.Size(150, 18);
            this.lblIds.TabIndex = 13;
            this.lblIds.Text = "[ICO / DIC / IBAN]";
            // 
            // cmdChange
            // 
            this.cmdChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdChange.Location = new System.Drawing.Point(190, 145);
            this.cmdChange.Name = "cmdChange";
            this.cmdChange.Size = new System.Drawing.Size(75, 25);
            this.cmdChange.TabIndex = 46;
            this.cmdChange.Text = "change";
            this.cmdChange.Visible = false;
            this.cmdChange.Click += new System.EventHandler(this.cmdChange_Click);
            // 
            // cmdRemove
            // 
            this.cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRemove.Location = new System.Drawing.Point(109, 145);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(75, 25);
            this.cmdRemove.TabIndex = 47;
            this.cmdRemove.Text = "remove";
            this.cmdRemove.Visible = false;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // continfoMain
            // 
            this.continfoMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.continfoMain.AutoScroll = true;
            this.continfoMain.BackColor = System.Drawing.Color.Transparent;
            this.continfoMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.continfoMain.Location = new System.Drawing.Point(8, 95);
            this.continfoMain.Name = "continfoMain";
            this.continfoMain.Size = new System.Drawing.Size(257, 45);
            this.continfoMain.TabIndex = 48;
            // 
            // lblNotSelected
            // 
            this.lblNotSelected.ForeColor = System.Drawing.Color.DimGray;
            this.lblNotSelected.Location = new System.Drawing.Point(179, 23);
            this.lblNotSelected.Name = "lblNotSelected";
            this.lblNotSelected.Size = new System.Drawing.Size(100, 23);
            this.lblNotSelected.TabIndex = 49;
            this.lblNotSelected.Text = "(not selected)";
            // 
            // InstitutionViewCTRL
            // 
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.cmdChange);
            this.Controls.Add(this.lblInstName);
            this.Controls.Add(this.lblInstTypeName);
            this.Controls.Add(this.lblDistrict);
            this.Controls.Add(this.lblIds);
            this.Controls.Add(this.continfoMain);
            this.Controls.Add(this.lblNotSelected);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "InstitutionViewCTRL";
            this.Size = new System.Drawing.Size(277, 173);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private UltraLabel lblInstName;
        private UltraLabel lblInstTypeName;
        private UltraLabel lblDistrict;
        private UltraLabel lblIds;
        private Infragistics.Win.Misc.UltraButton cmdChange;
        private Infragistics.Win.Misc.UltraButton cmdRemove;
        private ContactInfoViewCTRL continfoMain;
        private UltraLabel lblNotSelected;
    }
}
