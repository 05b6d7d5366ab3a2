using Infragistics.Win;
using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls {
  partial class RelatedObjectTypeSelectorCTRL {
    private System.ComponentModel.Container components = null;
    private UltraButton cmdDoctor;
    private UltraButton cmdPerson;
    private UltraButton cmdPharmacy;
    private UltraButton cmdInstitution;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelatedObjectTypeSelectorCTRL));
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      this.cmdDoctor = new Infragistics.Win.Misc.UltraButton();
      this.cmdPerson = new Infragistics.Win.Misc.UltraButton();
      this.cmdPharmacy = new Infragistics.Win.Misc.UltraButton();
      this.cmdInstitution = new Infragistics.Win.Misc.UltraButton();
      this.SuspendLayout();
      //
      // cmdDoctor
      //
      this.cmdDoctor.Anchor = System.Windows.Forms.AnchorStyles.Left;
      appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
      appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
      appearance1.ImageVAlign = Infragistics.Win.VAlign.Bottom;
      this.cmdDoctor.Appearance = appearance1;
      this.cmdDoctor.Location = new System.Drawing.Point(7, 9);
      this.cmdDoctor.Name = "cmdDoctor";
      this.cmdDoctor.Padding = new System.Drawing.Size(5, 0);
      this.cmdDoctor.Size = new System.Drawing.Size(157, 32);
      this.cmdDoctor.TabIndex = 0;
      this.cmdDoctor.Text = "Doctor";
      this.cmdDoctor.Click += new System.EventHandler(this.cmdDoctor_Click);
      //
      // cmdPerson
      //
      this.cmdPerson.Anchor = System.Windows.Forms.AnchorStyles.Left;
      appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
      appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
      appearance2.ImageVAlign = Infragistics.Win.VAlign.Bottom;
      this.cmdPerson.Appearance = appearance2;
      this.cmdPerson.Location = new System.Drawing.Point(7, 86);
      this.cmdPerson.Name = "cmdPerson";
      this.cmdPerson.Padding = new System.Drawing.Size(5, 0);
      this.cmdPerson.Size = new System.Drawing.Size(157, 32);
      this.cmdPerson.TabIndex = 1;
      this.cmdPerson.Text = "Other Person";
      this.cmdPerson.Click += new System.EventHandler(this.cmdPerson_Click);
      //
      // cmdPharmacy
      //
      this.cmdPharmacy.Anchor = System.Windows.Forms.AnchorStyles.Left;
      appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
      appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
      appearance3.ImageVAlign = Infragistics.Win.VAlign.Bottom;
      this.cmdPharmacy.Appearance = appearance3;
      this.cmdPharmacy.Location = new System.Drawing.Point(7, 47);
      this.cmdPharmacy.Name = "cmdPharmacy";
      this.cmdPharmacy.Padding = new System.Drawing.Size(5, 0);
      this.cmdPharmacy.Size = new System.Drawing.Size(157, 32);
      this.cmdPharmacy.TabIndex = 2;
      this.cmdPharmacy.Text = "Pharmacy";
      this.cmdPharmacy.Click += new System.EventHandler(this.cmdPharmacy_Click);
      //
      // cmdInstitution
      //
      this.cmdInstitution.Anchor = System.Windows.Forms.AnchorStyles.Left;
      appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
      appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
      appearance4.ImageVAlign = Infragistics.Win.VAlign.Bottom;
      this.cmdInstitution.Appearance = appearance4;
      this.cmdInstitution.Location = new System.Drawing.Point(7, 124);
      this.cmdInstitution.Name = "cmdInstitution";
      this.cmdInstitution.Padding = new System.Drawing.Size(5, 0);
      this.cmdInstitution.Size = new System.Drawing.Size(157, 32);
      this.cmdInstitution.TabIndex = 3;
      this.cmdInstitution.Text = "Other Institution";
      this.cmdInstitution.Click += new System.EventHandler(this.cmdInstitution_Click);
      //
      // RelatedObjectTypeSelectorCTRL
      //
      this.AutoScroll = true;
      this.Controls.Add(this.cmdInstitution);
      this.Controls.Add(this.cmdPharmacy);
      this.Controls.Add(this.cmdPerson);
      this.Controls.Add(this.cmdDoctor);
      this.Name = "RelatedObjectTypeSelectorCTRL";
      this.Size = new System.Drawing.Size(172, 163);
      this.Resize += new System.EventHandler(this.RelatedObjectTypeSelectorCTRL_Resize);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
