/*
 * Lets the user set one custom field to the same value on many contracts at once, with a preview
 * before anything is saved. InitializeForm takes a DataSet, a list of columns to show and the
 * contract ids, then fills the field combo with the fields of those contracts. Picking a field
 * swaps in a value editor that suits the field's type. Preview looks up each contract's current
 * value and editability, queues the editable ones in UpdateList and shows the rows coloured by
 * outcome. Confirm writes the queued values and closes with OK.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.App.Controls;
using Dalnetix.Contract.Service.Contract;
using WinClient.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using dalnetix.Client.Win.SharedResources;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Seltevan.Common.Utils;
using welvolor.Common.Utils;
using System.Collections;

namespace welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract
{
  public class CustomFieldMultiChangeFRM : AppBaseForm
  {
    /// <summary>
    /// Value editor currently placed in panTop. It is replaced on each field selection, and
    /// RefreshData branches on its runtime class to decide how to read and format the new value.
    /// </summary>
    private Control newControl;
    /// <summary>
    /// Private copy that the grid binds to. RefreshData adds columns to its first table and writes
    /// values into it, so the caller's DataSet is left unchanged.
    /// </summary>
    private DataSet _passedDataSet;
    private IContainer components;
    private ImprovedPanelCTRL panTop;
    private UltraLabel lblSelectCF;
    private UltraLabel lblPreviewResults;
    private UltraComboEditor cmbCF;
    private UltraButton btnPreview;
    private UltraLabel lblCFValue;
    private Infragistics.Win.UltraWinGrid.UltraGrid grdResults;
    private ImprovedPanelCTRL panBottom;
    private UltraButton btnCancel;
    private UltraButton btnConfirmChanges;
    private UltraGroupBox grpLegend;
    private UltraLabel lblChangeNotConfirmed;
    private UltraLabel lblChangeConfirmed;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DataSet PassedDataSet
    {
      get
      {
        return this._passedDataSet;
      }
      set
      {
        // A null assignment is ignored and keeps any earlier copy.
        if (value == null)
          return;
        // DataSet.Copy duplicates both schema and rows, so the preview columns added later exist
        // only in this form's copy.
        this._passedDataSet = value.Copy();
      }
    }

    /// <summary>
    /// Pairs of column name and header caption. ApplyPassedColumns shows only these columns, in
    /// list order.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<KeyValuePair<string, string>> PassedColumns { get; set; }

    [SpringObject("ContractService")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IContractService ContractService { get; set; }

    /// <summary>
    /// Values queued during preview, one per contract whose field is editable and for which a new
    /// value was taken. It drives row colours, the Confirm button and SaveCustomFields.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<CoFieldValueVO> UpdateList { get; set; }

    /// <summary>
    /// Contracts to change. Rows whose CONTRACT_ID is not in this set get no values in preview and
    /// are hidden in the grid.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HashSet<Guid> PassedIds { get; set; } = new HashSet<Guid>();

    public CustomFieldMultiChangeFRM()
    {
      // InitializeComponent must run first, because InitializeComponents localizes and styles the
      // controls it creates.
      this.InitializeComponent();
      this.InitializeComponents();
    }

    private void InitializeComponents()
    {
      // In the designer, skip runtime localization, icon and style loading.
      if (this.IsDesignMode)
        return;
      this.localizeFormControls((Form) this);
      this.Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.Financing);
      this.Text = LocalizationHelper.Instance.getResString((Form) this, "CFMultiChange_frmCaption", "Bulk change of Custom Fields");
      welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources((Control) this);
    }

    public override void InitializeForm(params object[] parameters)
    {
      // Parameters are matched by type, not position, so a later argument of the same kind
      // replaces an earlier one. The key/value list test comes before the Guid sequence test.
      foreach (object parameter in parameters)
      {
        if (parameter != null)
        {
          if (parameter is DataSet)
          {
            this.PassedDataSet = parameter as DataSet;
          }
          else
          {
            IList<KeyValuePair<string, string>> list = parameter as IList<KeyValuePair<string, string>>;
            if (list != null)
              this.PassedColumns = list;
            else if (parameter is IEnumerable<Guid>)
              this.PassedIds = new HashSet<Guid>(parameter as IEnumerable<Guid>);
          }
        }
      }
      // Runs after the loop so PassedIds is filled. Each combo item carries its CoFieldVO as
      // DataValue, which the selection handler and RefreshData read back.
      foreach (CoFieldVO current in CoFieldBO.GetAllFieldsForContractList(this.PassedIds.Select<Guid, ContractVO>((Func<Guid, ContractVO>) (id => new ContractVO(id))).ToList<ContractVO>()))
      {
        ValueListItem valueListItem = new ValueListItem();
        valueListItem.DisplayText = current.DisplayName;
        valueListItem.DataValue = (object) current;
        this.cmbCF.Items.Add(valueListItem);
      }
      // UpdateList is created here, so InitializeForm must run before Preview is clicked.
      this.UpdateList = new List<CoFieldValueVO>();
    }

    private void cmbCF_SelectionChanged(object sender, EventArgs e)
    {
      // A cleared selection leaves the previous editor in place.
      if (this.cmbCF.SelectedItem == null)
        return;
      // The old editor is removed first so only one editor occupies the value slot.
      this.panTop.Controls.Remove(this.newControl);
      CoFieldVO selectedCoField = this.cmbCF.SelectedItem.DataValue as CoFieldVO;
      // The field's Type string picks the editor. Both "url" and "string" get a plain text editor,
      // which RefreshData handles in its last, raw-text branch.
      switch (selectedCoField.Type)
      {
        case "url":
        case "string":
            this.newControl = (Control) new UltraTextEditor();
            break;
        case "person_from_database":
            this.newControl = (Control) new PersInstSelectorCTRL();
            ((PersInstSelectorCTRL)this.newControl).SelectorType = PersInstSelectorCTRL.QuickSelectorType.Person;
            ((PersInstSelectorCTRL)this.newControl).InstitutionButtonVisible = false;
            // With no ContractService the query stays null and the selector keeps its default
            // display query.
            string personDisplayNameQuery = this.ContractService?.GetSetting().PersonFromDatabaseDisplayNameQuery;
            if (!string.IsNullOrEmpty(personDisplayNameQuery))
              ((PersInstSelectorCTRL)this.newControl).PersonDisplayNameQuery = personDisplayNameQuery;
            break;
        case "institution_from_database":
            this.newControl = (Control) new PersInstSelectorCTRL();
            ((PersInstSelectorCTRL)this.newControl).SelectorType = PersInstSelectorCTRL.QuickSelectorType.Institution;
            ((PersInstSelectorCTRL)this.newControl).PersonButtonVisible = false;
            ((PersInstSelectorCTRL)this.newControl).InstitutionButtonVisible = true;
            string institutionDisplayNameQuery = this.ContractService?.GetSetting().InstitutionFromDatabaseDisplayNameQuery;
            if (!string.IsNullOrEmpty(institutionDisplayNameQuery))
              ((PersInstSelectorCTRL)this.newControl).InstitutionDisplayNameQuery = institutionDisplayNameQuery;
            break;
        case "targets_from_database":
            // Text editor for person and institution targets, labelled with the field's display
            // name. RefreshData reads its Value only when its display type is this one.
            this.newControl = (Control)new UltraTextEditorWithEditorCTRL(GuiRequestor.CtrlDisplayTypes.PersonAndInstitutionTextDatabase)
            {
                LabelControl = new System.Windows.Forms.Label()
                {
                    Text = selectedCoField.DisplayName
                }
            };
            ((UltraTextEditorWithEditorCTRL)this.newControl).SetEnabled(true);
            break;
          case "combo_workplaces":
            // A plain label takes no typed input. In RefreshData it falls to the last branch, so
            // its Text becomes the new value.
            this.newControl = (Control) new UltraLabel();
            break;
          case "valuelist":
            // DropDown style allows typing, but RefreshData queues a value only when an item is
            // actually selected. The item's Tag supplies the stored value and the shown text
            // supplies the label.
            this.newControl = (Control) new UltraComboEditor();
            (this.newControl as UltraComboEditor).DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            foreach (CoFieldValueListItemVO valueListItem in selectedCoField.ValueListItems)
            {
              ValueListItem valueListItem1 = new ValueListItem();
              valueListItem1.DisplayText = valueListItem.Label;
              valueListItem1.Tag = valueListItem.Value;
              valueListItem1.DataValue = valueListItem.Value;
              (this.newControl as UltraComboEditor).Items.Add(valueListItem1);
            }
            break;
        case "integer":
            // Nullable with an empty NullText shows an unset number as blank. RefreshData reads
            // Text, so a blank editor gives an empty string.
            this.newControl = (Control) new UltraNumericEditor();
            (this.newControl as UltraNumericEditor).NumericType = NumericType.Integer;
            (this.newControl as UltraNumericEditor).Nullable = true;
            (this.newControl as UltraNumericEditor).NullText = "";
            (this.newControl as UltraNumericEditor).Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            break;
        case "double":
            this.newControl = (Control) new UltraNumericEditor();
            (this.newControl as UltraNumericEditor).NumericType = NumericType.Double;
            (this.newControl as UltraNumericEditor).Nullable = true;
            (this.newControl as UltraNumericEditor).NullText = "";
            (this.newControl as UltraNumericEditor).Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            break;
        case "date":
            this.newControl = (Control) new UltraDateTimeEditor();
            break;
        // Unknown field types leave no value editor and Preview is turned off.
        default:
          // The return skips adding and positioning. The previous editor has already been removed,
          // so no value slot is shown.
          this.newControl = null;
          this.btnPreview.Enabled = false;
          return;
      }
      // Fixed position under the "2. Enter Custom Field value" label, with the same width as the
      // field combo.
      this.panTop.Controls.Add(this.newControl);
      this.btnPreview.Enabled = true;
      if (this.newControl is UltraControlBase)
        (this.newControl as UltraControlBase).StyleSetName = this.IGStyleSetName;
      this.newControl.Location = new Point(3, 93);
      this.newControl.Size = new Size(350, 22);
    }

    private void btnPreview_Click(object sender, EventArgs e)
    {
      // Switches the form to review mode. Disabling panTop freezes the chosen field and value, and
      // RefreshData may turn Confirm off again if nothing is queued.
      this.grdResults.Enabled = true;
      this.panTop.Enabled = false;
      this.panBottom.Enabled = true;
      this.btnConfirmChanges.Enabled = true;
      this.btnCancel.Enabled = true;
      this.RefreshData();
    }

    /// <summary>
    /// For each row of the first table that belongs to PassedIds, RefreshData fetches the current
    /// value and its editability. It records the original value and, when the field is editable,
    /// writes the new value into the row and queues the value object. It then binds and configures
    /// the grid.
    /// </summary>
    private void RefreshData()
    {
      // The Contains checks keep a repeated call from adding duplicate columns.
      if (!this.PassedDataSet.Tables[0].Columns.Contains("OriginalValue"))
        this.PassedDataSet.Tables[0].Columns.Add("OriginalValue", typeof (string));
      if (!this.PassedDataSet.Tables[0].Columns.Contains("UpdatedValue"))
        this.PassedDataSet.Tables[0].Columns.Add("UpdatedValue", typeof (string));
      foreach (DataRow row in this.PassedDataSet.Tables[0].Rows)
      {
        Guid result;
        // TryParse skips rows whose id is empty or not a Guid. A DBNull id turns into an empty
        // string and fails here.
        if (Guid.TryParse(row["CONTRACT_ID"].ToString(), out result) && this.PassedIds.Contains(result))
        {
          Guid id = new Guid(row["CONTRACT_ID"].ToString());
          // Editability is judged only against the data owner's roles for the Contracts section in
          // the WinClient application.
          CoFieldValueVO valueAndCheckEditability = CoFieldBO.GetValueAndCheckEditability(id, (this.cmbCF.SelectedItem.DataValue as CoFieldVO).Id, AppSession.Instance.DataOwnerUser.Roles.Where<RoleVO>((Func<RoleVO, bool>)(p => p.Definition.SectionType == SectionType.Contracts && p.Definition.ApplicationType == ApplicationType.WinClient)).ToList<RoleVO>(), AppSession.Instance.DataOwnerUser.Values.Id);
          // Missing contract and type ids are filled from the row id and from the loaded contract,
          // so the saved value refers to the right contract and type.
          if (valueAndCheckEditability.IdContract == Guid.Empty)
            valueAndCheckEditability.IdContract = id;
          if (valueAndCheckEditability.IdCoType == Guid.Empty)
          {
            ContractBO contractBo = new ContractBO();
            contractBo.find(id);
            valueAndCheckEditability.IdCoType = contractBo.Values.Type.Id;
          }
          // The original value is stored before the editability check, so read-only contracts
          // still show their current value but no updated value.
          row["OriginalValue"] = (object) valueAndCheckEditability.Value;
          // Only editable fields are queued. The others stay salmon in the grid and are not saved.
          if (valueAndCheckEditability != null && valueAndCheckEditability.COField != null && valueAndCheckEditability.COField.Editable)
          {
            if (this.newControl is UltraComboEditor)
            {
              if ((this.newControl as UltraComboEditor).SelectedItem != null)
              {
                // Tag holds the item's stored value, and the visible text is kept as the label.
                valueAndCheckEditability.Value = (this.newControl as UltraComboEditor).SelectedItem.Tag.ToString();
                valueAndCheckEditability.Label = this.newControl.Text;
                row["UpdatedValue"] = (object) this.newControl.Text;
                this.UpdateList.Add(valueAndCheckEditability);
              }
            }
            else if (this.newControl is UltraNumericEditor)
            {
              // Commas become dots so decimals are stored the same way in any culture; for example
              // "3,5" becomes "3.5".
              valueAndCheckEditability.Value = this.newControl.Text.Replace(',', '.');
              row["UpdatedValue"] = (object) this.newControl.Text.Replace(',', '.');
              this.UpdateList.Add(valueAndCheckEditability);
            }
            else if (this.newControl is UltraDateTimeEditor)
            {
              // DateTime.MinValue marks "no date"; an empty editor queues nothing. A chosen date
              // is stored as invariant "yyyy-MM-dd HH:mm" text.
              DateTime dateTime = DateTime.MinValue;
              if ((this.newControl as UltraDateTimeEditor).Value is DateTime)
                dateTime = (DateTime) (this.newControl as UltraDateTimeEditor).Value;
              if (dateTime != DateTime.MinValue)
              {
                valueAndCheckEditability.Value = dateTime.ToString("yyyy-MM-dd HH:mm", (IFormatProvider) CultureInfo.InvariantCulture);
                row["UpdatedValue"] = (object) dateTime.ToString("yyyy-MM-dd HH:mm", (IFormatProvider) CultureInfo.InvariantCulture);
                this.UpdateList.Add(valueAndCheckEditability);
              }
            }
            else if (this.newControl is PersInstSelectorCTRL)
            {
              // With no selection, both value and label become empty strings and are still queued,
              // so the field is cleared on those contracts.
              valueAndCheckEditability.Value = (this.newControl as PersInstSelectorCTRL).SelectedItem != null ? (this.newControl as PersInstSelectorCTRL).SelectedItem.Id.ToString() : string.Empty;
              valueAndCheckEditability.Label = (this.newControl as PersInstSelectorCTRL).SelectedItem == null ? string.Empty : (this.newControl as PersInstSelectorCTRL).SelectedItem.DisplayName;
              row["UpdatedValue"] = (object) valueAndCheckEditability.Value;
              this.UpdateList.Add(valueAndCheckEditability);
            }
            else if (this.newControl is UltraTextEditorWithEditorCTRL)
            {
              UltraTextEditorWithEditorCTRL uteWithEditor = this.newControl as UltraTextEditorWithEditorCTRL;
              // Only this display type is handled. An editor of any other display type leaves the
              // row unqueued.
              if (uteWithEditor.CtrlDisplayType == GuiRequestor.CtrlDisplayTypes.PersonAndInstitutionTextDatabase)
              {
                valueAndCheckEditability.Value = uteWithEditor.Value.ToString();
                valueAndCheckEditability.Label = uteWithEditor.Text;
                row["UpdatedValue"] = (object) valueAndCheckEditability.Value;
                this.UpdateList.Add(valueAndCheckEditability);
              }
            }
            else
            {
              // Text editors and the label pass their raw Text through unchanged.
              valueAndCheckEditability.Value = this.newControl.Text;
              row["UpdatedValue"] = (object) this.newControl.Text;
              this.UpdateList.Add(valueAndCheckEditability);
            }
          }
        }
      }
      // Bound after the loop so the grid sees the added columns and the filled values.
      this.grdResults.DataSource = (object) this.PassedDataSet;
      this.ApplyPassedColumns();
      // Both value columns are moved to the front, ahead of the passed columns, and given fixed
      // widths.
      this.grdResults.DisplayLayout.Bands[0].Columns["OriginalValue"].Header.VisiblePosition = 0;
      this.grdResults.DisplayLayout.Bands[0].Columns["OriginalValue"].Header.Caption = this.LocalizeKey("CF_MultiChange_OriginalValue", "Original Value");
      this.grdResults.DisplayLayout.Bands[0].Columns["OriginalValue"].Width = 150;
      this.grdResults.DisplayLayout.Bands[0].Columns["UpdatedValue"].Header.VisiblePosition = 0;
      this.grdResults.DisplayLayout.Bands[0].Columns["UpdatedValue"].Header.Caption = this.LocalizeKey("CF_MultiChange_UpdatedValue", "Updated Value");
      this.grdResults.DisplayLayout.Bands[0].Columns["UpdatedValue"].Width = 150;
      // Every cell is disabled, so the preview cannot be edited even though updates are allowed at
      // band level.
      foreach (UltraGridColumn column in this.grdResults.DisplayLayout.Bands[0].Columns)
        column.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
      this.grdResults.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
      this.grdResults.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
      this.grdResults.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
      this.grdResults.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
      this.grdResults.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      this.grdResults.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
      this.grdResults.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      // Re-fires InitializeRow on every row so hiding and colours reflect the UpdateList just
      // built.
      this.grdResults.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.FireInitializeRow);
      // Confirm is offered only when at least one value is queued.
      this.btnConfirmChanges.Enabled = this.UpdateList.Count > 0;
    }

    /// <summary>
    /// Writes the queued values one by one. For a field with a write-through type, the contract is
    /// loaded and passed to HandleWriteThroughCF, and it is saved only if that made it dirty; the
    /// field value is then saved itself. An exception stops the loop, and nothing here undoes
    /// earlier saves.
    /// </summary>
    private void SaveCustomFields()
    {
      // The explicit enumerator with Dispose in finally behaves like a foreach loop.
      List<CoFieldValueVO>.Enumerator enumerator = this.UpdateList.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          CoFieldValueVO current = enumerator.Current;
          if (current.COField.WriteThroughType != null)
          {
            ContractBO contractBo = new ContractBO(new ContractVO(current.IdContract));
            contractBo.ensureLoaded();
            ContractBO.HandleWriteThroughCF(contractBo, current);
            if (contractBo.Values.IsDirty)
              contractBo.save(AppSession.Instance.CurrentUser.Values, true);
          }
          CoFieldBO.SaveValue(current, AppSession.Instance.CurrentUser.Values);
        }
      }
      finally
      {
        enumerator.Dispose();
      }
    }

      /// <summary>
      /// Shows only the passed columns, with their captions and in list order. Names missing from
      /// the band are skipped, and a null list leaves only the two value columns visible.
      /// </summary>
      private void ApplyPassedColumns()
      {
          UltraGridBand band = this.grdResults.DisplayLayout.Bands[0];

          // Hide all columns initially
          foreach (UltraGridColumn col in band.Columns)
              col.Hidden = true;

          int visiblePosition = 0;

          foreach (var kvp in PassedColumns ?? new List<KeyValuePair<string, string>>())
          {
              var (key, value) = kvp; // deconstruct KeyValuePair
              if (band.Columns.Exists(key))
              {
                  band.Columns[key].Hidden = false;
                  band.Columns[key].Header.Caption = value;
                  // The counter moves only on a match; for example NAME, a missing X, then CODE
                  // gives NAME position 0 and CODE position 1.
                  band.Columns[key].Header.VisiblePosition = visiblePosition++;
              }
          }

          // Ensure OriginalValue and UpdatedValue are visible
          band.Columns["OriginalValue"].Hidden = false;
          band.Columns["UpdatedValue"].Hidden = false;
      }

      /// <summary>
      /// Hides rows of contracts outside PassedIds and colours the rest: light green if a value is
      /// queued, salmon otherwise, matching the legend.
      /// </summary>
      private void grdResults_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      Guid rowId;
      // A failed parse leaves rowId as Guid.Empty, and the row is hidden unless PassedIds contains
      // it.
      Guid.TryParse(e.Row.Cells["CONTRACT_ID"].Value.ToString(), out rowId);
      e.Row.Hidden = !this.PassedIds.Contains(rowId);
      if (e.Row.Hidden)
        return;
      e.Row.Appearance.BackColor = this.UpdateList.Any<CoFieldValueVO>((Func<CoFieldValueVO, bool>) (p => p.IdContract == rowId)) ? Color.LightGreen : Color.Salmon;
    }

    private void btnConfirm_Click(object sender, EventArgs e)
    {
      // The save runs before DialogResult is set, so an exception during saving leaves the dialog
      // open.
      this.SaveCustomFields();
      this.DialogResult = DialogResult.OK;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      // Closes without writing any queued value.
      this.DialogResult = DialogResult.Cancel;
    }

    protected override void Dispose(bool disposing)
    {
      // components owns the panels that were created with it.
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a top panel with the three numbered steps and the legend, a fill-docked grid and a
    /// bottom panel with Confirm and Cancel. Preview, Confirm and Cancel all start disabled.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (IContainer) new Container();
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      this.panTop = new ImprovedPanelCTRL(this.components);
      this.grpLegend = new UltraGroupBox();
      this.lblChangeNotConfirmed = new UltraLabel();
      this.lblChangeConfirmed = new UltraLabel();
      this.lblSelectCF = new UltraLabel();
      this.lblPreviewResults = new UltraLabel();
      this.cmbCF = new UltraComboEditor();
      this.btnPreview = new UltraButton();
      this.lblCFValue = new UltraLabel();
      this.grdResults = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.panBottom = new ImprovedPanelCTRL(this.components);
      this.btnCancel = new UltraButton();
      this.btnConfirmChanges = new UltraButton();
      this.panTop.SuspendLayout();
      ((ISupportInitialize) this.grpLegend).BeginInit();
      this.grpLegend.SuspendLayout();
      ((ISupportInitialize) this.cmbCF).BeginInit();
      ((ISupportInitialize) this.grdResults).BeginInit();
      this.panBottom.SuspendLayout();
      this.SuspendLayout();
      this.panTop.Controls.Add((Control) this.grpLegend);
      this.panTop.Controls.Add((Control) this.lblSelectCF);
      this.panTop.Controls.Add((Control) this.lblPreviewResults);
      this.panTop.Controls.Add((Control) this.cmbCF);
      this.panTop.Controls.Add((Control) this.btnPreview);
      this.panTop.Controls.Add((Control) this.lblCFValue);
      this.panTop.Dock = DockStyle.Top;
      this.panTop.Location = new Point(0, 0);
      this.panTop.Name = "panTop";
      this.panTop.Size = new Size(969, 151);
      this.panTop.TabIndex = 9;
      this.grpLegend.Controls.Add((Control) this.lblChangeNotConfirmed);
      this.grpLegend.Controls.Add((Control) this.lblChangeConfirmed);
      this.grpLegend.Location = new Point(614, 33);
      this.grpLegend.Name = "grpLegend";
      this.grpLegend.Size = new Size(343, 81);
      this.grpLegend.TabIndex = 7;
      this.grpLegend.Text = "Legend";
      appearance1.BackColor = Color.Salmon;
      this.lblChangeNotConfirmed.Appearance = appearance1;
      this.lblChangeNotConfirmed.AutoSize = true;
      this.lblChangeNotConfirmed.Location = new Point(6, 48);
      this.lblChangeNotConfirmed.Name = "lblChangeNotConfirmed";
      this.lblChangeNotConfirmed.Size = new Size(220, 15);
      this.lblChangeNotConfirmed.TabIndex = 5;
      this.lblChangeNotConfirmed.Text = "Change of Custom field not confirmed";
      this.lblChangeNotConfirmed.UseAppStyling = false;
      appearance2.BackColor = Color.LightGreen;
      this.lblChangeConfirmed.Appearance = appearance2;
      this.lblChangeConfirmed.AutoSize = true;
      this.lblChangeConfirmed.Location = new Point(6, 25);
      this.lblChangeConfirmed.Name = "lblChangeConfirmed";
      this.lblChangeConfirmed.Size = new Size(198, 15);
      this.lblChangeConfirmed.TabIndex = 4;
      this.lblChangeConfirmed.Text = "Change of Custom field confirmed";
      this.lblChangeConfirmed.UseAppStyling = false;
      this.lblSelectCF.AutoSize = true;
      this.lblSelectCF.Location = new Point(3, 13);
      this.lblSelectCF.Name = "lblSelectCF";
      this.lblSelectCF.Size = new Size(132, 15);
      this.lblSelectCF.TabIndex = 2;
      this.lblSelectCF.Text = "1. Select Custom Field";
      this.lblPreviewResults.AutoSize = true;
      this.lblPreviewResults.Location = new Point(3, 133);
      this.lblPreviewResults.Name = "lblPreviewResults";
      this.lblPreviewResults.Size = new Size(106, 15);
      this.lblPreviewResults.TabIndex = 6;
      this.lblPreviewResults.Text = "3. Preview results";
      this.cmbCF.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
      this.cmbCF.Location = new Point(3, 33);
      this.cmbCF.Name = "cmbCF";
      this.cmbCF.Size = new Size(350, 22);
      this.cmbCF.TabIndex = 0;
      this.cmbCF.SelectionChanged += new EventHandler(this.cmbCF_SelectionChanged);
      this.btnPreview.Enabled = false;
      this.btnPreview.Location = new Point(400, 33);
      this.btnPreview.Name = "btnPreview";
      this.btnPreview.Size = new Size(175, 81);
      this.btnPreview.TabIndex = 5;
      this.btnPreview.Text = "Preview results";
      this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
      this.lblCFValue.AutoSize = true;
      this.lblCFValue.Location = new Point(3, 73);
      this.lblCFValue.Name = "lblCFValue";
      this.lblCFValue.Size = new Size(162, 15);
      this.lblCFValue.TabIndex = 3;
      this.lblCFValue.Text = "2. Enter Custom Field value";
      this.grdResults.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
      this.grdResults.DisplayLayout.GroupByBox.Hidden = true;
      this.grdResults.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
      this.grdResults.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
      this.grdResults.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      this.grdResults.Dock = DockStyle.Fill;
      this.grdResults.Location = new Point(0, 151);
      this.grdResults.Name = "grdResults";
      this.grdResults.Size = new Size(969, 243);
      this.grdResults.TabIndex = 8;
      this.grdResults.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdResults_InitializeRow);
      this.panBottom.Controls.Add((Control) this.btnCancel);
      this.panBottom.Controls.Add((Control) this.btnConfirmChanges);
      this.panBottom.Dock = DockStyle.Bottom;
      this.panBottom.Location = new Point(0, 394);
      this.panBottom.Name = "panBottom";
      this.panBottom.Size = new Size(969, 42);
      this.panBottom.TabIndex = 10;
      this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btnCancel.Enabled = false;
      this.btnCancel.Location = new Point(784, 6);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(175, 30);
      this.btnCancel.TabIndex = 7;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      this.btnConfirmChanges.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btnConfirmChanges.Enabled = false;
      this.btnConfirmChanges.Location = new Point(602, 6);
      this.btnConfirmChanges.Name = "btnConfirmChanges";
      this.btnConfirmChanges.Size = new Size(175, 30);
      this.btnConfirmChanges.TabIndex = 6;
      this.btnConfirmChanges.Text = "Confirm Changes";
      this.btnConfirmChanges.Click += new EventHandler(this.btnConfirm_Click);
      this.AutoScaleDimensions = new SizeF(7f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(969, 436);
      this.Controls.Add((Control) this.grdResults);
      this.Controls.Add((Control) this.panBottom);
      this.Controls.Add((Control) this.panTop);
      this.Name = nameof (CustomFieldMultiChangeFRM);
      this.Text = nameof (CustomFieldMultiChangeFRM);
      this.panTop.ResumeLayout(false);
      this.panTop.PerformLayout();
      ((ISupportInitialize) this.grpLegend).EndInit();
      this.grpLegend.ResumeLayout(false);
      this.grpLegend.PerformLayout();
      ((ISupportInitialize) this.cmbCF).EndInit();
      ((ISupportInitialize) this.grdResults).EndInit();
      this.panBottom.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
