using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls
{
    partial class PersonViewCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            AddressBO addressBO1 = new AddressBO();
            AddressVO addressVO1 = new AddressVO();
            this.lblInstUnitName = new UltraLabel();
            this.lblInstName = new UltraLabel();
            this.lblPersonName = new UltraLabel();
            this.cmdChange = new Infragistics.Win.Misc.UltraButton();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.continfoMain = new ContactInfoViewCTRL();
            this.lblNotSelected = new Infragistics.Win.Misc.UltraLabel();
            this.lblDistrict = new Infragistics.Win.Misc.UltraLabel();
            this.lblSpecialization = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // lblInstUnitName
            // 
            this.lblInstUnitName.AutoSize = true;
            this.lblInstUnitName.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInstUnitName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstUnitName.Location = new System.Drawing.Point(8, 48);
            this.lblInstUnitName.Name = "lblInstUnitName";
            this.lblInstUnitName.Size = new System.Drawing.Size(162, 18);
            this.lblInstUnitName.TabIndex = 16;
            this.lblInstUnitName.Text = "[Institution Unit Name]";
            // 
            // lblInstName
            // 
            this.lblInstName.AutoSize = true;
            this.lblInstName.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInstName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstName.Location = new System.Drawing.Point(8, 30);
            this.lblInstName.Name = "lblInstName";
            this.lblInstName.Size = new System.Drawing.Size(146, 18);
            this.lblInstName.TabIndex = 15;
            this.lblInstName.Text = "[Institution name]";
            // 
            // lblPersonName
            // 
            this.lblPersonName.AutoSize = true;
            this.lblPersonName.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblPersonName.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPersonName.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblPersonName.Location = new System.Drawing.Point(8, 6);
            this.lblPersonName.Name = "lblPersonName";
            this.lblPersonName.Size = new System.Drawing.Size(147, 22);
            this.lblPersonName.TabIndex = 14;
            this.lblPersonName.Text = "[Person Name]";
            // 
            // cmdChange
            // 
            this.cmdChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdChange.Location = new System.Drawing.Point(190, 145);
            this.cmdChange.Name = "cmdChange";
            this.cmdChange.Size = new System.Drawing.Size(75, 25);
            this.cmdChange.TabIndex = 46;
            this.cmdChange.Text = "change �";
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
            addressVO1.AddressLine1 = "";
            addressVO1.AddressLine2 = "";
            addressVO1.AddressLine3 = "";
            addressVO1.BeTypeNumber = 0;
            addressVO1.ChangedDate = new System.DateTime(0L);
            addressVO1.ChangedUser = "";
            addressVO1.City = "";
            addressVO1.CreatedDate = new System.DateTime(0L);
            addressVO1.CreatedUser = "";
            addressVO1.EmailHome = "";
            addressVO1.EmailWork = "";
            addressVO1.FaxWork = "";
            addressVO1.Flag = "A";
            addressVO1.GeoUnit = null;
            addressVO1.Id = new System.Guid("fa77008b-cecd-4e63-af80-f3f720c92f2f");
            addressVO1.IdNo1 = "";
            addressVO1.IdNo2 = "";
            addressVO1.IdNo3 = "";
            addressVO1.IsLoaded = false;
            addressVO1.IsPrimary = false;
            addressVO1.MonitorDirty = false;
            addressVO1.Origin = default(BaseVO.ObjectOrigin);
            addressVO1.OwnerId = new System.Guid("00000000-0000-0000-0000-000000000000");
            addressVO1.OwnerVO = null;
            addressVO1.Parish = "";
            addressVO1.PhoneCell = "";
            addressVO1.PhoneHome = "";
            addressVO1.PhoneWork1 = "";
            addressVO1.PhoneWork2 = "";
            addressVO1.PhoneWork3 = "";
            addressVO1.PrintName = ",";
            addressVO1.SortName = ",";
            addressVO1.SortOrder = 0;
            addressVO1.Type = null;
            addressVO1.ValidFrom = new System.DateTime(0L);
            addressVO1.ValidTo = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
            addressVO1.Zip = "";
            this.continfoMain.Address = addressBO1;
            this.continfoMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.continfoMain.AutoScroll = true;
            this.continfoMain.BackColor = System.Drawing.Color.Transparent;
            this.continfoMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.continfoMain.IGStyleSetName = "";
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
            // lblDistrict
            // 
            this.lblDistrict.AutoSize = true;
            this.lblDistrict.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDistrict.ForeColor = System.Drawing.Color.Green;
            this.lblDistrict.Location = new System.Drawing.Point(8, 70);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new System.Drawing.Size(74, 18);
            this.lblDistrict.TabIndex = 51;
            this.lblDistrict.Text = "[District]";
            // 
            // lblSpecialization
            // 
            this.lblSpecialization.AutoSize = true;
            this.lblSpecialization.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSpecialization.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblSpecialization.Location = new System.Drawing.Point(96, 70);
            this.lblSpecialization.Name = "lblSpecialization";
            this.lblSpecialization.Size = new System.Drawing.Size(124, 18);
            this.lblSpecialization.TabIndex = 50;
            this.lblSpecialization.Text = "[Specialization]";
            // 
            // PersonViewCTRL
            // 
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.cmdChange);
            this.Controls.Add(this.lblDistrict);
            this.Controls.Add(this.lblSpecialization);
            this.Controls.Add(this.lblInstUnitName);
            this.Controls.Add(this.lblInstName);
            this.Controls.Add(this.lblPersonName);
            this.Controls.Add(this.continfoMain);
            this.Controls.Add(this.lblNotSelected);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PersonViewCTRL";
            this.Size = new System.Drawing.Size(277, 173);
            this.ResumeLayout(false);
            this.PerformLayout();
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
    }
}
