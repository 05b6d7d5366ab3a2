/*
 * A user control that keeps a list of person and institution targets in a grid, lets the user add
 * entries through person or institution browse dialogs, and removes the selected entry. The list
 * is stored only as the BindingSource's DataSource, and TargetIds converts it to and from a string
 * through ContractBO, so the two display-name queries should be set before TargetIds is assigned.
 * Adding is event driven: a browse method issues a new token, subscribes its listener's handler to
 * GuiRequestor and requests the dialog, and the completion handler accepts only its own token,
 * appends new items, rebinds and unsubscribes. Every list change ends with RefreshCounters and
 * SetEnabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinGrid;
using WinGrid = Infragistics.Win.UltraWinGrid;
using Resources = dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class PersInstSelectorGridCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Last value passed to SetEnabled, reapplied after every list change so the Delete button
        /// follows the current count.
        /// </summary>
        private bool _currentlyEnabled = true;
        /// <summary>
        /// Separate listeners for persons and institutions, so each completion handler accepts only
        /// the token its own browse issued.
        /// </summary>
        private readonly GuiRequestor.DialogListener _browsePersonDL = new GuiRequestor.DialogListener();
        private readonly GuiRequestor.DialogListener _browseInstDL = new GuiRequestor.DialogListener();
        /// <summary>
        /// Passed to ContractBO whenever entries are built, both when parsing TargetIds and when
        /// adding browsed items.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PersonDisplayNameQuery { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string InstitutionDisplayNameQuery { get; set; }
        /// <summary>
        /// Getter serializes the current list; setter replaces it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TargetIds
        {
            get { return ContractBO.CreateValueFromTargetFromDatabaseList(_TargetList); }
            set
            {
                // Emptying the list first means a null value yields an empty list, not the old
                // one; the early return then leaves the counter label and buttons as they were.
                _TargetList = new List<ContractBO.TargetFromDatabaseInfo>();
                if (value == null)
                    return;

                // Uses the current display-name queries, so they must already be set.
                _TargetList = ContractBO.CreateTargetFromDatabaseListFromValue(value, PersonDisplayNameQuery, InstitutionDisplayNameQuery);
                RefreshCounters();
                SetEnabled(_currentlyEnabled);
            }
        }
        public string TargetsDisplayName
        {
            get { return ContractBO.CreateLabelFromTargetFromDatabaseList(_TargetList); }
        }
        /// <summary>
        /// Matches the active grid row to a list entry by comparing Ids as strings; null when there
        /// is no active row or no match.
        /// </summary>
        public ContractBO.TargetFromDatabaseInfo SelectedTarget
        {
            get
            {
                if (grdTargets.ActiveRow == null)
                    return null;

                return _TargetList.Find(p => p.Id.ToString() == grdTargets.ActiveRow.Cells["Id"].Value.ToString());
            }
        }
        /// <summary>
        /// Read by SetEnabled and the Validating handler, so a change shows on the buttons only at
        /// the next SetEnabled call.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SingleTargetSelectorMode { get; set; }
        public bool CurrentlyEnabled
        {
            get { return _currentlyEnabled; }
        }
        /// <summary>
        /// Returns null whenever the DataSource is not a list, as with the designer's type-only
        /// DataSource before InitializeComponents assigns one.
        /// </summary>
        private List<ContractBO.TargetFromDatabaseInfo> _TargetList
        {
            get { return (bsTarget.DataSource is List<ContractBO.TargetFromDatabaseInfo>) ? (List<ContractBO.TargetFromDatabaseInfo>) bsTarget.DataSource : null; }
            set { bsTarget.DataSource = value; }
        }
        public PersInstSelectorGridCTRL()
        {
            // Must run first, because InitializeComponents uses the controls it creates.
            InitializeComponent();
            InitializeComponents();
        }
        private void InitializeComponents()
        {
            // In design mode nothing below runs, so the list stays null.
            if (IsDesignMode) return;
            localizeUserControlControls(this);
            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
            // Handlers are assigned once here; subscribing to GuiRequestor happens on each browse.
            _browsePersonDL.EventExtHandler = browsePerson_DialogCompletedExt;
            _browseInstDL.EventExtHandler = browseInst_DialogCompletedExt;
            _TargetList = new List<ContractBO.TargetFromDatabaseInfo>();
            btnAddInst.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("AddInstitution");
            // Replaces the designer tooltips with localized text and an info image.
            ttManager.SetUltraToolTip(btnAddInst, new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(LocalizeKey("btnAddInstToolTip", "Add Institutions"), Infragistics.Win.ToolTipImage.Info, "",
                                                                          Infragistics.Win.DefaultableBoolean.True));
            btnAddPers.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("AddPerson");
            ttManager.SetUltraToolTip(btnAddPers, new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(LocalizeKey("btnAddPersToolTip", "Add Persons"), Infragistics.Win.ToolTipImage.Info, "",
                                                                          Infragistics.Win.DefaultableBoolean.True));
            btnDelete.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("Delete");
            ttManager.SetUltraToolTip(btnDelete,
                                      new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(LocalizeKey("btnDeleteToolTip", "Delete selected item"),
                                                                                            Infragistics.Win.ToolTipImage.Info, "",
                                                                                            Infragistics.Win.DefaultableBoolean.True));
        }
        public void RefreshData()
        {
            // Points the grid straight at the list, replacing bsTarget as its data source.
            grdTargets.DataSource = _TargetList;
        }
        private void btnAddPers_Click(object sender, EventArgs e)
        {
            browsePerson();
        }
        private void btnAddInst_Click(object sender, EventArgs e)
        {
            browseInstitution();
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Removes through bsTarget so the grid drops the row at once.
            if (SelectedTarget != null)
                bsTarget.Remove(SelectedTarget);
            RefreshCounters();
            // Reapplied so Delete turns off when the last entry is removed.
            SetEnabled(_currentlyEnabled);
        }
        /// <summary>
        /// Returns whether the listener's result is OK when DemandFormDisplay returns; the click
        /// handlers ignore it. Exceptions are shown to the user and give false.
        /// </summary>
        private bool browsePerson()
        {
            try
            {
                _browsePersonDL.NewToken();
                // Removed only by the completion handler once a matching token arrives.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browsePersonDL.EventExtHandler;
                // Same form type as the institution browse; the string argument is what differs.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonAndAddress, new object[] { true, _browsePersonDL.Token, "person", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt });
                return _browsePersonDL.DialogResult.Equals(DialogResult.OK);
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
                return false;
            }
        }
        private bool browseInstitution()
        {
            try
            {
                _browseInstDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseInstDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonAndAddress, new object[] { true, _browseInstDL.Token, "institution", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt });
                return _browseInstDL.DialogResult.Equals(DialogResult.OK);
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
                return false;
            }
        }
        /// <summary>
        /// Completion events for any token reach every subscribed handler, so the token check keeps
        /// this one to its own dialog.
        /// </summary>
        private void browsePerson_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                if (!e.Token.Equals(_browsePersonDL.Token))
                    return;
                _browsePersonDL.Parameters = e.Parameters;
                _browsePersonDL.DialogResult = e.DialogResult;
                // On OK, Parameters[0] must be an ArrayList of PersonBO. An item is skipped when
                // any entry already has its Id, whatever its type: picking A and B with A already
                // listed adds only B.
                if (e.DialogResult.Equals(DialogResult.OK))
                    foreach (PersonBO person in ((System.Collections.ArrayList)e.Parameters[0]))
                    {
                        if (!_TargetList.Exists(a => a.Id == ((BaseVO)person.Values).Id))
                            _TargetList.Add(ContractBO.CreateTargetFromDatabaseInfo(ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Person, ((BaseVO)person.Values).Id, PersonDisplayNameQuery,
                                                                                    InstitutionDisplayNameQuery));
                    }
                // List.Add raises no change notification, so without this reset the grid would not
                // show the new rows.
                bsTarget.ResetBindings(false);
                // Unsubscribing here keeps the next browse from subscribing the handler a second
                // time.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browsePersonDL.EventExtHandler;
                RefreshCounters();
                SetEnabled(_currentlyEnabled);
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }
        /// <summary>
        /// Same steps as the person handler, with InstitutionBO items and the Institution target
        /// type.
        /// </summary>
        private void browseInst_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                if (!e.Token.Equals(_browseInstDL.Token))
                    return;
                _browseInstDL.Parameters = e.Parameters;
                _browseInstDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(DialogResult.OK))
                    foreach (InstitutionBO inst in ((System.Collections.ArrayList)e.Parameters[0]))
                    {
                        if (!_TargetList.Exists(a => a.Id == ((BaseVO)inst.Values).Id))
                            _TargetList.Add(ContractBO.CreateTargetFromDatabaseInfo(ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Institution, ((BaseVO)inst.Values).Id, PersonDisplayNameQuery,
                                                                                    InstitutionDisplayNameQuery));
                    }
                bsTarget.ResetBindings(false);
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseInstDL.EventExtHandler;
                RefreshCounters();
                SetEnabled(_currentlyEnabled);
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }
        /// <summary>
        /// Two persons and one institution give "Persons: 2, Institutions: 1" with the default
        /// format; persons are argument 0.
        /// </summary>
        private void RefreshCounters()
        {
            var institutionCounter = _TargetList.Count(p => p.TargetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Institution);
            var personCounter = _TargetList.Count(p => p.TargetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Person);

            lblCounter.Text = string.Format(LocalizeKey("PersInstSelectorGridCount", "Persons: {0}, Institutions: {1}"), personCounter, institutionCounter);
        }
        /// <summary>
        /// Add buttons are off in single-target mode; Delete also needs a non-empty list. The grid
        /// stays enabled so rows can still be selected and double-clicked.
        /// </summary>
        public void SetEnabled(bool pEnableEditor)
        {
            btnAddPers.Enabled = pEnableEditor && !SingleTargetSelectorMode;
            btnAddInst.Enabled = pEnableEditor && !SingleTargetSelectorMode;
            btnDelete.Enabled = (pEnableEditor && _TargetList != null && _TargetList.Count > 0 && !SingleTargetSelectorMode);
            grdTargets.Enabled = true;
            _currentlyEnabled = pEnableEditor;
        }
        public bool GetEnabled()
        {
            return _currentlyEnabled;
        }
        /// <summary>
        /// Hides headers, fits only the last column, and adds an unbound 24-pixel image column at
        /// visible position 2, between the hidden TargetType (1) and DisplayName (3).
        /// </summary>
        private void GrdTargetsOnInitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            foreach (var band in e.Layout.Bands)
            {
                band.ColHeadersVisible = false;
            }
            var colImage = e.Layout.Bands[0].Columns.Add("My Image Column");
            colImage.DataType = typeof(Image);
            colImage.Style = WinGrid.ColumnStyle.Image;
            colImage.Header.VisiblePosition = 2;
            colImage.Width = 24;
        }
        /// <summary>
        /// Institution rows get the institution icon and every other type the user icon; the
        /// existence checks skip rows without those cells.
        /// </summary>
        private void GrdTargetsOnInitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row.Cells.Exists("TargetType"))
            {
                var targetType = (ContractBO.TargetFromDatabaseInfo.TargetTypeEnum)e.Row.Cells["TargetType"].Value;
                var imageKey = targetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Institution
                    ? "institution_16x16.png"
                    : "user_16x16.png";
                if (e.Row.Cells.Exists("My Image Column"))
                    e.Row.Cells["My Image Column"].Value = ImageListFRM.Instance.ilstGetImageFromName(imageKey);
            }
        }
        private void GrdTargetsOnDoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            // The cell comes from the last UI element entered, not the event arguments; a
            // double-click on the image column opens the detail form non-modal, any other cell
            // modal.
            var cell = ((WinGrid.UltraGrid)sender).DisplayLayout.UIElement.LastElementEntered.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell != null)
                ShowDetail(cell, cell.Column.Key != "My Image Column");
        }
        /// <summary>
        /// The Id cell must hold a Guid. A business object is built from it and the matching detail
        /// form requested; other target types do nothing.
        /// </summary>
        private void ShowDetail(UltraGridCell cell, bool modal)
        {
            var targetType = (ContractBO.TargetFromDatabaseInfo.TargetTypeEnum)cell.Row.Cells["TargetType"].Value;
            var id = ((Guid)cell.Row.Cells["Id"].Value);
            if (targetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Person)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, new object[] { new PersonBO(new PersonVO(id)), modal });
            }
            else if (targetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Institution)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new object[] { new InstitutionBO(new InstitutionVO(id)), modal });
            }
        }
        /// <summary>
        /// Only in single-target mode with a non-empty list and no active row does this warn and
        /// cancel, keeping focus on the grid; an empty list or an active row passes.
        /// </summary>
        private void GrdTargetsOnValidating(object sender, CancelEventArgs e)
        {
            if (SingleTargetSelectorMode)
            {
                if (_TargetList.Count > 0)
                {
                    if (grdTargets.ActiveRow == null)
                    {
                        welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.Show(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capWarning,
                                                                  global::dalnetix.Client.Win.SharedStrings.Resources.Strings.msgSelectAnItemFromList,
                                                                  welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                                                                  welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }
    }
}
