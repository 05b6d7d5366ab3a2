/*
 * Four buttons let the user pick a kind of related object. Each click handler assigns
 * SelectedRelatedObjectType, whose setter stores the value and raises OnTypeSelectedMessageHandler
 * carrying it. Assigning the property from code raises the event too, even when the value does not
 * change. Resizing spaces the buttons evenly down the control and stretches them to its width.
 */
using System;

namespace TelsaVio.Client.Win.App.Controls {
  public partial class RelatedObjectTypeSelectorCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl {

    public event TypeSelectedEventHandler OnTypeSelectedMessageHandler;

    /// <summary>
    /// NotSpecified is 0, so _selRelObjType holds it until a button is clicked or the property is
    /// set.
    /// </summary>
    public enum RelatedObjectType : byte {
      NotSpecified = 0,
      Doctor = 1,
      Pharmacy = 2,
      Person = 3,
      Institution = 4,
    };

    public class TypeSelectedEventArgs : EventArgs {
      private RelatedObjectType _selType;
      public RelatedObjectType SelectedType {
        get { return _selType; }
      }
      public TypeSelectedEventArgs(RelatedObjectType pSelectedType) {
        _selType = pSelectedType;
      }
    }

    public delegate void TypeSelectedEventHandler(
      object sender, TypeSelectedEventArgs e);


    private RelatedObjectType _selRelObjType;

    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public RelatedObjectType SelectedRelatedObjectType {
      get {
        return _selRelObjType;
      }
      set {
        // Stored before the event fires, so handlers that read the property see the new value.
        _selRelObjType = value;
        this.OnTypeSelected(new TypeSelectedEventArgs(value));
      }
    }
    public RelatedObjectTypeSelectorCTRL() {
      InitializeComponent();
      // Must follow InitializeComponent, because it localizes the buttons that call creates and
      // gives them new images. The images loaded here replace the designer's.
      InitializeComponents();
    }

    protected void OnTypeSelected(TypeSelectedEventArgs e) {
      if (OnTypeSelectedMessageHandler != null) {
        OnTypeSelectedMessageHandler(this, e);
      }
    }

    private void InitializeComponents() {
      this.localizeUserControlControls(this);
      // load resources
      welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
      cmdDoctor.Appearance.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("User_doctor.png");
      cmdPerson.Appearance.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("User.png");
      cmdInstitution.Appearance.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Institution.png");
      cmdPharmacy.Appearance.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Institution_pharmacy.png");
    }

    private void RelatedObjectTypeSelectorCTRL_Resize(
      object sender, EventArgs e) {

      this.SuspendLayout();

      // Makes equal gaps above, between and below the four buttons. At the designer height of 163
      // with 32-high buttons, (163 - 128) / 5 = 7, which gives tops of 7, 46, 85 and 124. When the
      // control is shorter than the buttons, the gap is clamped to 5 and the buttons run past the
      // bottom, where AutoScroll applies.
      int top = (this.Height - (4 * cmdDoctor.Height)) / 5;
      if (top < 5) {
        top = 5;
      }
      cmdDoctor.Top = top;
      cmdPharmacy.Top = cmdDoctor.Bottom + top;
      cmdPerson.Top = cmdPharmacy.Bottom + top;
      cmdInstitution.Top = cmdPerson.Bottom + top;

      // Keeps the right margin equal to the left one, for example 172 - 2 * 7 = 158.
      cmdDoctor.Width =
        this.Width - (2 * cmdDoctor.Left);
      cmdPharmacy.Width = cmdDoctor.Width;
      cmdPerson.Width = cmdDoctor.Width;
      cmdInstitution.Width = cmdDoctor.Width;

      this.ResumeLayout();
    }

    private void cmdDoctor_Click(object sender, EventArgs e) {
      this.SelectedRelatedObjectType = RelatedObjectType.Doctor;
    }

    private void cmdPharmacy_Click(object sender, EventArgs e) {
      this.SelectedRelatedObjectType = RelatedObjectType.Pharmacy;
    }

    private void cmdPerson_Click(object sender, EventArgs e) {
      this.SelectedRelatedObjectType = RelatedObjectType.Person;
    }

    private void cmdInstitution_Click(object sender, EventArgs e) {
      this.SelectedRelatedObjectType = RelatedObjectType.Institution;
    }
  }
}
