using Infragistics.Win;
using Infragistics.Win.Misc;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    partial class WHRelatedObjectTypeSelectorCTRL
    {
        private System.ComponentModel.Container components = null;
        private UltraButton cmdPerson;
        private UltraButton cmdInstitution;
        private UltraButton cmdWarehouse;
        private UltraButton cmdActivity;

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
            this.cmdPerson = new Infragistics.Win.Misc.UltraButton();
            this.cmdInstitution = new Infragistics.Win.Misc.UltraButton();
            this.cmdWarehouse = new Infragistics.Win.Misc.UltraButton();
            this.cmdActivity = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // cmdPerson
            // 
            this.cmdPerson.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdPerson.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.cmdPerson.Appearance.ImageVAlign = Infragistics.Win.VAlign.Bottom;
            this.cmdPerson.Location = new System.Drawing.Point(7, 9);
            this.cmdPerson.Name = "cmdPerson";
            this.cmdPerson.Padding = new System.Drawing.Size(5, 0);
            this.cmdPerson.Size = new System.Drawing.Size(157, 32);
            this.cmdPerson.TabIndex = 0;
            this.cmdPerson.Text = "Person";
            this.cmdPerson.Click += new System.EventHandler(this.cmdPerson_Click);
            // 
            // cmdInstitution
            // 
            this.cmdInstitution.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdInstitution.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.cmdInstitution.Appearance.ImageVAlign = Infragistics.Win.VAlign.Bottom;
            this.cmdInstitution.Location = new System.Drawing.Point(7, 47);
            this.cmdInstitution.Name = "cmdInstitution";
            this.cmdInstitution.Padding = new System.Drawing.Size(5, 0);
            this.cmdInstitution.Size = new System.Drawing.Size(157, 32);
            this.cmdInstitution.TabIndex = 1;
            this.cmdInstitution.Text = "Institution";
            this.cmdInstitution.Click += new System.EventHandler(this.cmdInstitution_Click);
            // 
            // cmdWarehouse
            // 
            this.cmdWarehouse.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdWarehouse.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.cmdWarehouse.Appearance.ImageVAlign = Infragistics.Win.VAlign.Bottom;
            this.cmdWarehouse.Location = new System.Drawing.Point(7, 86);
            this.cmdWarehouse.Name = "cmdWarehouse";
            this.cmdWarehouse.Padding = new System.Drawing.Size(5, 0);
            this.cmdWarehouse.Size = new System.Drawing.Size(157, 32);
            this.cmdWarehouse.TabIndex = 2;
            this.cmdWarehouse.Text = "Warehouse";
            this.cmdWarehouse.Click += new System.EventHandler(this.cmdWarehouse_Click);
            // 
            // cmdActivity
            // 
            this.cmdActivity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdActivity.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.cmdActivity.Appearance.ImageVAlign = Infragistics.Win.VAlign.Bottom;
            this.cmdActivity.Location = new System.Drawing.Point(7, 124);
            this.cmdActivity.Name = "cmdActivity";
            this.cmdActivity.Padding = new System.Drawing.Size(5, 0);
            this.cmdActivity.Size = new System.Drawing.Size(157, 32);
            this.cmdActivity.TabIndex = 3;
            this.cmdActivity.Text = "Activity";
            this.cmdActivity.Click += new System.EventHandler(this.cmdActivity_Click);
            // 
            // WHRelatedObjectTypeSelectorCTRL
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.cmdPerson);
            this.Controls.Add(this.cmdInstitution);
            this.Controls.Add(this.cmdWarehouse);
            this.Controls.Add(this.cmdActivity);
            this.Name = "WHRelatedObjectTypeSelectorCTRL";
            this.Size = new System.Drawing.Size(171, 163);
            this.Resize += new System.EventHandler(this.WHRelatedObjectTypeSelectorCTRL_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
