/*
 * Shows a caption header above a details list of specializations that belong to an owner value
 * object. Assigning OwnerVO calls refreshData, which clears the list and stops early when the
 * owner is null. Construction builds the designer layout first, then localizes the controls and
 * the list view.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls {
  public partial class SpecializationListCTRL : AppBaseUserControl {

    private IValueObject _ownerVO;
    /// <summary>
    /// Represents the parent Value object 
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public IValueObject OwnerVO {
      get {
        return _ownerVO;
      }
      set {
        _ownerVO = value;
        refreshData();
      }
    }

    /// <summary>
    /// Set the container caption text
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public string Caption {
      get {
        return SpecializationList_lblCaption.Text;
      }
      set {
        SpecializationList_lblCaption.Text = value;
      }
    }

    public SpecializationListCTRL() {
      InitializeComponent();
      InitializeComponents();
    }

    /// <summary>
    /// The list is cleared before the null check, so setting OwnerVO to null leaves the list empty.
    /// </summary>
    public void refreshData() {
      // refresh data
      lvwMain.Items.Clear();
      if (_ownerVO == null) {
        return;
      }
    }

    /// <summary>
    /// Runs after InitializeComponent, so the label and list view it localizes already exist.
    /// </summary>
    private void InitializeComponents() {
      InitializeToolbarsManagers();
      // localize
      this.localizeUserControlControls(this);
      CommonGuiServices.localizeListView(this, lvwMain);
    }

    private void InitializeToolbarsManagers() {
    }
  }
}
