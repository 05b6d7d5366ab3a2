/*
 * A call-center operator panel that shows the operator's status, the current call, the selected
 * caller, a quick search and a list of future calls, all driven by a CallCenterDeskViewModel.
 * Button, grid and text events call view-model methods; the view model answers through
 * PropertyChanged, and RefreshGui routes each property name to a display method that updates the
 * controls. Typing in the search box is held back by a one-second timer before PerformSearchAsync
 * runs, and the results come back as SearchData. Dialogs opened through GuiRequestor are matched
 * to their completion events by DialogListener tokens. Two Windows Forms timers drive the
 * call-duration label and the blinking number while a call is waiting.
 */
using Dalnetix.CallCenter.Service.Contract.Dto;
using Dalnetix.CallCenter.Service.Contract.ET;
using Dalnetix.CallCenter.Views.Presentation;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using TelsaVio.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using DialogResult = System.Windows.Forms.DialogResult;
using DockStyle = System.Windows.Forms.DockStyle;

namespace Dalnetix.CallCenter.Views;

public class CallCenterDeskCTRL : AppBaseUserControl
{
        /// <summary>
        /// The transfer-order shift passed to CreateTO. It is set directly when only one shift
        /// exists, or by the picker's completion handler, and is cleared to null right after use.
        /// </summary>
        private StateShiftVO _selectedTOStateShift;
        /// <summary>
        /// The contract shift passed to CreateContract. It follows the same set, use and reset
        /// cycle as the transfer-order field.
        /// </summary>
        private StateShiftVO _selectedContractStateShift;
        /// <summary>
        /// Counts blinker ticks. Odd values paint the number red and even values clear it; it is
        /// reset to 0 when the Waiting status starts, so the first tick turns the label red.
        /// </summary>
        private int blinkerIndex;

        /// <summary>
        /// The current view model, whose PropertyChanged event is the only route by which display
        /// updates reach this control.
        /// </summary>
        private CallCenterDeskViewModel _viewModel;

        /// <summary>
        /// Owns the timers, the popup and the panels that are built with it, and is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ImprovedTableLayoutPanelCTRL tlpMain;
        private UltraLabel lblTotalStatusTimeValue;
        private ImprovedPanelCTRL panActive;
        private UltraPictureBox picIcon;
        private ImprovedPanelCTRL panCallerWithButt;
        private UltraLabel lblCallTime;
        private UltraLabel lblCallTimeValue;
        private UltraLabel lblCallingNumberValue;
        private ImprovedPanelCTRL panBottom;
        private UltraExpandableGroupBox grpFutureCalls;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel2;
        private UltraExpandableGroupBox grpSearch;
        private UltraExpandableGroupBoxPanel grpSearchPanel;
        private UltraTextEditor teSearchInput;
        private UltraGrid grdSearchResults;
        private UltraGrid grdFutureCalls;
        private UltraGroupBox grpActive;
        private UltraPictureBox picStatusIcon;
        private UltraComboEditor cmbStatus;
        private UltraLabel btnHang;
        private UltraLabel btnCall;
        private ImprovedPanelCTRL panCallerDetails;
        private UltraButton btnContactReport;
        private UltraButton btnShowTO;
        private UltraButton btnShowContracts;
        private UltraButton btnShowDetail;
        /// <summary>
        /// Ticks while a call is live and redraws the elapsed time. No interval is set, so it uses
        /// the Windows Forms default.
        /// </summary>
        private System.Windows.Forms.Timer timCurrentCall;
        /// <summary>
        /// Flashes the number label while the operator status is Waiting; its interval is 500 ms.
        /// </summary>
        private System.Windows.Forms.Timer timBlinker;
        private ImprovedPanelCTRL panCallNumber;
        private UltraButton btnDirectCall;
        private UltraButton btnClearSelected;
        private ImprovedTableLayoutPanelCTRL tlpSwitchOperator;
        /// <summary>
        /// Hosts tlpSwitchOperator as its popup content, showing the list of operators a busy call
        /// can be switched to.
        /// </summary>
        private UltraPopupControlContainer popUp;

        /// <summary>
        /// Each DialogListener holds a token that is renewed before its dialog opens. Its handler
        /// is subscribed to GuiRequestor only while that dialog is pending.
        /// </summary>
        private DialogListener _browseTOPickerDL = new DialogListener();
        private DialogListener _browseContractPickerDL = new DialogListener();
        private DialogListener _createPersonDL = new DialogListener();
        /// <summary>
        /// Debounces the search box. It is started or restarted by typing and stops itself after
        /// firing once.
        /// </summary>
        private System.Windows.Forms.Timer searchTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// The person card, the institution card and the dial keypad are stacked in
        /// panCallerDetails. Only one of them is docked Fill and brought to front at a time.
        /// </summary>
        private PersonCardViewCTRL callerDetailPerson = new PersonCardViewCTRL();
        private InstitutionCardViewCTRL callerDetailInstitution = new InstitutionCardViewCTRL();
        private DialKeyboardCTRL dialler = new DialKeyboardCTRL();

        /// <summary>
        /// InitializeComponent must run first, because InitializeComponents reads the controls it
        /// creates.
        /// </summary>
        public CallCenterDeskCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Setting the same instance again does nothing. A new instance is subscribed and then
        /// refreshed with an empty property name, which RefreshGui treats as "refresh everything".
        /// Setting null only unsubscribes the old instance and leaves the controls as they are.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CallCenterDeskViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                if (_viewModel == value) return;

                if (_viewModel is not null)
                {
                    // Detaching the old view model stops it from updating this control after it
                    // has been replaced.
                    _viewModel.PropertyChanged -= RefreshGui;
                }
                _viewModel = value;

                if (value is not null)
                {
                    value.PropertyChanged += RefreshGui;
                    // Pulls the current state at once, so the controls do not wait for the next
                    // change notification.
                    RefreshGui(this, new PropertyChangedEventArgs(string.Empty));
                }
            }
        }

        /// <summary>
        /// Skipped in design mode, so no view model is created and no resources are loaded there.
        /// Creating the view model triggers a full refresh before the combo items, handlers and
        /// button states below are set up.
        /// </summary>
        public void InitializeComponents()
        {
            if (IsDesignMode) return;
            ViewModel = new CallCenterDeskViewModel();

            WinFormStyleHelper.Instance.LoadResources(this);

            btnShowDetail.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("User.png");
            btnShowContracts.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Contract.png");
            btnShowTO.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("TransferOrder.png");
            btnContactReport.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("ContactReport.png");
            btnClearSelected.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("User_add.png");

            // A search runs one second after the last keystroke.
            searchTimer.Interval = 1000;
            searchTimer.Tick += searchTimer_Tick;

            panCallerDetails.Controls.Add(callerDetailInstitution);
            panCallerDetails.Controls.Add(callerDetailPerson);
            panCallerDetails.Controls.Add(dialler);
            // With no caller selected, the keypad is the view shown first.
            dialler.BringToFront();

            // Each item's DataValue is the ConsumerStateEnum. cmbStatus_ValueChanged and the
            // selection loop in displayOperatorStatus cast it back to the enum.
            cmbStatus.Items.Add(ConsumerStateEnum.Available, LocalizeKey("call_active", "Active"));
            cmbStatus.Items.Add(ConsumerStateEnum.Unavailable, LocalizeKey("call_inactive", "Inactive"));
            cmbStatus.Items.Add(ConsumerStateEnum.Waiting, LocalizeKey("call_waiting", "Waiting"));
            cmbStatus.Items.Add(ConsumerStateEnum.Away, LocalizeKey("call_idle", "Idle"));
            cmbStatus.Items.Add(ConsumerStateEnum.Busy, LocalizeKey("call_busy", "Busy"));

            // This overrides the Enabled state left by the full refresh at ViewModel assignment,
            // which had enabled Call through displayActualCall. Both buttons therefore start
            // disabled until a status or a caller enables them.
            btnCall.Enabled = false;
            btnHang.Enabled = false;

            // These only assign the handlers; each one is attached to GuiRequestor just before its
            // dialog is shown.
            _browseTOPickerDL.EventExtHandler = browseTOTypes_DialogCompletedExt;
            _browseContractPickerDL.EventExtHandler = browseContractTypes_DialogCompletedExt;
            _createPersonDL.EventExtHandler = createPerson_DialogCompletedExt;

            dialler.OnKeyPressedEventHandler += dialler_OnKeyPressedEventHandler;
            callerDetailPerson.ShowRemoveButton = false;
            callerDetailInstitution.ShowRemoveButton = false;
        }

        /// <summary>
        /// Binds the search results, hides the ID columns when they are present, and labels the
        /// group with the row count, for example "Quick search: 3". When exactly one row comes
        /// back, that caller is selected at once without a double-click.
        /// </summary>
        private void populateSearchGrid(DataSet data)
        {
            grdSearchResults.DataSource = data;
            if (grdSearchResults.DisplayLayout.Bands.Count > 0 && grdSearchResults.DisplayLayout.Bands[0].Columns.Exists("ID_0001"))
                grdSearchResults.DisplayLayout.Bands[0].Columns["ID_0001"].Hidden = true;
            if (grdSearchResults.DisplayLayout.Bands.Count > 0 && grdSearchResults.DisplayLayout.Bands[0].Columns.Exists("ID_0002"))
                grdSearchResults.DisplayLayout.Bands[0].Columns["ID_0002"].Hidden = true;
            if (grdSearchResults.DisplayLayout.Bands.Count > 0 && grdSearchResults.DisplayLayout.Bands[0].Columns.Exists("ID_0017"))
                grdSearchResults.DisplayLayout.Bands[0].Columns["ID_0017"].Hidden = true;

            // With one match the caller is chosen automatically; with two or more the operator
            // must double-click a row.
            if (grdSearchResults.Rows.Count == 1)
            {
                var personId = (Guid) grdSearchResults.Rows[0].Cells["ID_0001"].Value;
                var personType = (int) grdSearchResults.Rows[0].Cells["ID_0002"].Value;
                // A DBNull in ID_0017 becomes Guid.Empty, so a row without that value can still be
                // selected.
                var empId = grdSearchResults.Rows[0].Cells["ID_0017"].Value.GetType().Equals(typeof(DBNull)) ? Guid.Empty : (Guid)grdSearchResults.Rows[0].Cells["ID_0017"].Value;
                ViewModel.ChangeCaller(personId, personType, empId);
            }

            // Bands[0] is set up only when the grid has a band.
            if (grdSearchResults.DisplayLayout.Bands.Count > 0)
            {
                grdSearchResults.DisplayLayout.Bands[0].ColHeadersVisible = false;
                grdSearchResults.DisplayLayout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
            }
            grpSearch.Text = LocalizeKey("grpSearch", "Quick search: ") + grdSearchResults.Rows.Count;
        }

        /// <summary>
        /// Runs the search once with the current text and then disables itself. PerformSearchAsync
        /// is not awaited; its results arrive later through the SearchData notification.
        /// </summary>
        private void searchTimer_Tick(object sender, EventArgs e)
        {
            ViewModel.PerformSearchAsync(teSearchInput.Text);
            searchTimer.Enabled = false;
        }

        /// <summary>
        /// The first keystroke starts the countdown, and later ones restart it. For example, typing
        /// "abc" quickly starts the timer on "a", restarts it on "b" and "c", and searches for
        /// "abc" one second after the last key.
        /// </summary>
        private void teSearchInput_TextChanged(object sender, EventArgs e)
        {
            if (searchTimer.Enabled == false)
            {
                searchTimer.Enabled = true;
                return;
            }
            searchTimer.Stop();
            searchTimer.Start();
        }

        /// <summary>
        /// Reads the same three cells as the single-result case in populateSearchGrid and hands
        /// them to ChangeCaller.
        /// </summary>
        private void grdSearchResults_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            var personId = (Guid)e.Row.Cells["ID_0001"].Value;
            var personType = (int)e.Row.Cells["ID_0002"].Value;
            var empId = e.Row.Cells["ID_0017"].Value.GetType().Equals(typeof(DBNull)) ? Guid.Empty : (Guid)e.Row.Cells["ID_0017"].Value;
            ViewModel.ChangeCaller(personId, personType, empId);
        }

        /// <summary>
        /// Picks the view from the runtime type: PersonVO shows the person card, InstitutionVO
        /// shows the institution card, and anything else, including null, shows the keypad. The
        /// caller's first filled phone number replaces the number label only while no call is live,
        /// meaning there is no call, its number is empty, or it has finished.
        /// </summary>
        private void displayCallerDetail(IValueObject valueObject)
        {
            // With no call at all, the previous caller's number is cleared before a new one is
            // looked up.
            if (ViewModel.ActualCall == null)
                lblCallingNumberValue.Text = "";


            if (valueObject is PersonVO)
            {
                callerDetailInstitution.Dock = DockStyle.None;
                dialler.Dock = DockStyle.None;
                var personBO = new PersonBO(valueObject as PersonVO);
                // Only the first workplace is attached, and its address supplies the phone number
                // below.
                if (personBO.Values.Workplaces is { Count: > 0 })
                    personBO.Workplace = new WorkplaceBO(personBO.Values.Workplaces[0]);
                callerDetailPerson.Person = personBO;
                callerDetailPerson.Dock = DockStyle.Fill;
                callerDetailPerson.BringToFront();

                if ((ViewModel.ActualCall == null || string.IsNullOrEmpty(ViewModel.ActualCall.Number) || ViewModel.ActualCall.Finished)
                    && callerDetailPerson.Person.Workplace != null && callerDetailPerson.Person.Workplace.Values.Address != null)
                    lblCallingNumberValue.Text = callerDetailPerson.Person.Workplace.Values.Address.FirstFilledPhoneNumber;
            }
            else if (valueObject is InstitutionVO)
            {
                callerDetailPerson.Dock = DockStyle.None;
                dialler.Dock = DockStyle.None;
                callerDetailInstitution.Institution = new InstitutionBO(valueObject as InstitutionVO);
                callerDetailInstitution.Dock = DockStyle.Fill;
                callerDetailInstitution.BringToFront();

                if ((ViewModel.ActualCall == null || string.IsNullOrEmpty(ViewModel.ActualCall.Number) || ViewModel.ActualCall.Finished)
                    && callerDetailInstitution.Institution != null && callerDetailInstitution.Institution.Values.Address != null)
                    lblCallingNumberValue.Text = callerDetailInstitution.Institution.Values.Address.FirstFilledPhoneNumber;
            }
            else
            {
                callerDetailInstitution.Dock = DockStyle.None;
                callerDetailPerson.Dock = DockStyle.None;
                dialler.Dock = DockStyle.Fill;
                dialler.BringToFront();
            }

            // The icon matches what btnClearSelected_Click does. Delete is shown while a caller is
            // displayed, since a click clears it; User_add is shown when none is displayed, since
            // a click opens the create-person dialog.
            btnClearSelected.Appearance.Image = valueObject != null ? ImageListFRM.Instance.ilstGetImageFromName("Delete.png") : ImageListFRM.Instance.ilstGetImageFromName("User_add.png");

            // Call is offered only when there is a number to dial and no live call. Otherwise the
            // button states set elsewhere are left untouched.
            if (!string.IsNullOrEmpty(lblCallingNumberValue.Text) && (ViewModel.ActualCall == null || ViewModel.ActualCall.Finished))
            {
                btnCall.Enabled = true;
                btnHang.Enabled = false;
            }
        }

        private void cmbStatus_ValueChanged(object sender, EventArgs e)
        {
            if (cmbStatus.SelectedItem != null)
                ViewModel.ChangeOperatorStatus((ConsumerStateEnum)cmbStatus.SelectedItem.DataValue);
        }





        /// <summary>
        /// Dispatches on the property name, and names not listed are ignored. The empty name
        /// refreshes the caller, status, call and search parts, but not future activities or status
        /// text. Only displayFutureActivities switches to the UI thread itself.
        /// </summary>
        private void RefreshGui(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DisplayedCaller":
                    displayCallerDetail(ViewModel.DisplayedCaller);
                    break;
                case "OperatorStatus":
                    displayOperatorStatus(ViewModel.OperatorStatus);
                    break;
                case "ActualCall":
                    displayActualCall(ViewModel.ActualCall);
                    break;
                case "SearchData":
                    populateSearchGrid(ViewModel.SearchData);
                    break;
                case "":
                    displayCallerDetail(ViewModel.DisplayedCaller);
                    displayOperatorStatus(ViewModel.OperatorStatus);
                    displayActualCall(ViewModel.ActualCall);
                    populateSearchGrid(ViewModel.SearchData);
                    break;
                case "FutureActivities":
                    displayFutureActivities();
                    break;
                case "OperatorStatusText":
                    displayOperatorStatusText();
                    break;
            }
        }

        private void displayOperatorStatusText()
        {
            lblTotalStatusTimeValue.Text = ViewModel.OperatorStatusText;
        }

        /// <summary>
        /// Call is always enabled here. A non-null call shows its number and enables Hang; null
        /// disables Hang and keeps the current label text.
        /// </summary>
        private void displayActualCall(CallerDto telephoneCall)
        {
            btnCall.Enabled = true;
            if (telephoneCall != null)
            {
                lblCallingNumberValue.Text = telephoneCall.Number;
                btnHang.Enabled = true;
            }
            else
                btnHang.Enabled = false;
        }

        /// <summary>
        /// Available stops both timers and restores the call icon. Unavailable and Away disable
        /// both buttons. Waiting enables both buttons and starts blinking from index 0. Busy swaps
        /// the call icon to "Transfer" and enables Hang, and btnCall_Click then opens the operator
        /// switch instead of dialling. The loop at the end keeps the combo in step with the status.
        /// </summary>
        private void displayOperatorStatus(ConsumerStateEnum operatorStatus)
        {
            switch (operatorStatus)
            {
                case ConsumerStateEnum.Available:
                    picStatusIcon.Image = ImageListFRM.Instance.ilstGetImageFromName("green_dot.png");
                    btnCall.Appearance.ImageBackground = ImageListFRM.Instance.ilstLargeGetImageFromName("CUSTOMER_CALL");
                    btnCall.Enabled = true;
                    btnHang.Enabled = false;
                    timBlinker.Stop();
                    timCurrentCall.Stop();
                    lblCallingNumberValue.Appearance.BackColor = Color.Transparent;
                    break;
                        
                case ConsumerStateEnum.Unavailable:
                    picStatusIcon.Image = ImageListFRM.Instance.ilstGetImageFromName("red_dot.png");
                    btnCall.Enabled = false;
                    btnHang.Enabled = false;
                    timBlinker.Stop();
                    lblCallingNumberValue.Appearance.BackColor = Color.Transparent;
                    break;
                case ConsumerStateEnum.Waiting:
                    picStatusIcon.Image = ImageListFRM.Instance.ilstGetImageFromName("orange_dot.png");
                    btnCall.Enabled = true;
                    btnHang.Enabled = true;
                    blinkerIndex = 0;
                    timBlinker.Start();
                    break;

                case ConsumerStateEnum.Away:
                    picStatusIcon.Image = ImageListFRM.Instance.ilstGetImageFromName("orange_dot.png");
                    btnCall.Enabled = false;
                    btnHang.Enabled = false;
                    timBlinker.Stop();
                    lblCallingNumberValue.Appearance.BackColor = Color.Transparent;
                    break;

                case ConsumerStateEnum.Busy:
                    picStatusIcon.Image = ImageListFRM.Instance.ilstGetImageFromName("orange_dot.png");
                    btnCall.Appearance.ImageBackground = ImageListFRM.Instance.ilstLargeGetImageFromName("Transfer");
                    btnHang.Enabled = true;
                    timBlinker.Stop();
                    lblCallingNumberValue.Appearance.BackColor = Color.Transparent;
                    break;
            }
            // Picks the combo item whose enum value matches; a status with no matching item leaves
            // the selection unchanged.
            foreach (ValueListItem item in cmbStatus.Items)
            {
                if ((ConsumerStateEnum)item.DataValue == operatorStatus)
                    cmbStatus.SelectedItem = item;
            }
        }

        /// <summary>
        /// While Busy, a click opens the operator-switch popup. Otherwise, when no call is live, an
        /// outgoing CallerDto is built from the label text; for example, with "123" shown and no
        /// call, an outgoing call to "123" is placed.
        /// </summary>
        private void btnCall_Click(object sender, EventArgs e)
        {
            if (ViewModel.OperatorStatus == ConsumerStateEnum.Busy)
            {
                displaySwitchOperators();
                return;
            }

            if (ViewModel.ActualCall == null ||  string.IsNullOrEmpty(ViewModel.ActualCall.Number) ||  ViewModel.ActualCall.Finished)
                ViewModel.ActualCall = new CallerDto {Incomming = false, Number = lblCallingNumberValue.Text};

            ViewModel.Call();
            // PickupTime is stamped after Call() returns, and timCurrentCall_Tick measures the
            // elapsed time from it.
            ViewModel.ActualCall.PickupTime = DateTime.Now;
            timCurrentCall.Start();
        }

        /// <summary>
        /// Rebuilds one label per registered user, with the user object in Tag, then opens the
        /// popup just below btnCall. Disposing a control removes it from its parent, so the while
        /// loop empties the table.
        /// </summary>
        private void displaySwitchOperators()
        {
            while (tlpSwitchOperator.Controls.Count > 0)
                tlpSwitchOperator.Controls[0].Dispose();
            var registeredUsers = ViewModel.ListRegistered();
            foreach (var user in registeredUsers)
            {
                var btn = new UltraLabel();
                btn.Tag = user;
                btn.Appearance.BackColor = Color.FromArgb(65, 154, 220);
                btn.Text = user.UserName;
                tlpSwitchOperator.Controls.Add(btn);
                btn.Click += lblSwitchOperator_Click;
            }
            tlpSwitchOperator.BackColor = Color.FromArgb(65, 154, 220);
            popUp.Show(btnCall, new Point(PointToScreen(btnCall.Location).X, PointToScreen(btnCall.Location).Y + btnCall.Height));
        }

        private void lblSwitchOperator_Click(object sender, EventArgs e)
        {
            // The Tag set in displaySwitchOperators carries the chosen user to SwitchCall; the
            // popup closes afterwards.
            ViewModel.SwitchCall(((sender as UltraLabel).Tag as UserVO));
            popUp.Close();
        }

        /// <summary>
        /// Stops the duration timer, so the label keeps the last elapsed time shown.
        /// </summary>
        private void bntHang_Click(object sender, EventArgs e)
        {
            ViewModel.HangUp();
            timCurrentCall.Stop();
        }

        /// <summary>
        /// Opens the detail form that matches the caller's type; with no caller nothing happens.
        /// </summary>
        private void btnShowDetail_Click(object sender, EventArgs e)
        {
            if (ViewModel.DisplayedCaller is PersonVO)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, new PersonBO(ViewModel.DisplayedCaller as PersonVO));
            else if (ViewModel.DisplayedCaller is InstitutionVO)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new InstitutionBO(ViewModel.DisplayedCaller as InstitutionVO));
        }

        /// <summary>
        /// Lists the contract shifts that have no CLONE action. With none, it returns without
        /// creating anything; with one, that shift is used; with more, a picker opens under a fresh
        /// token. CreateContract reads the field right after the branches, so the picker's choice
        /// reaches it only if the completion handler has stored it by then.
        /// </summary>
        private void btnShowContracts_Click(object sender, EventArgs e)
        {
            var shifts = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Contracts, null).Where(p => p.ShiftActionKey.Contains("CLONE") == false).ToList();
            if (shifts is { Count: > 1 })
            {
                _browseContractPickerDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseContractPickerDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ListSelector, shifts, _browseContractPickerDL.Token, "IconName");
            }
            else if (shifts is { Count: 1 })
                _selectedContractStateShift = shifts[0];
            else
                return;

            ViewModel.CreateContract(_selectedContractStateShift);
            // Clearing the field keeps one click's choice from carrying over to the next.
            _selectedContractStateShift = null;
        }



        /// <summary>
        /// Works like btnShowContracts_Click for transfer orders. It also passes the data-owner
        /// user's values in both user positions of the shift query.
        /// </summary>
        private void btnShowTO_Click(object sender, EventArgs e)
        {
            var shifts = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.TransferOrders, null, AppSession.Instance.DataOwnerUser.Values, AppSession.Instance.DataOwnerUser.Values).Where(p => p.ShiftActionKey.Contains("CLONE") == false).ToList();
            if (shifts != null && shifts.Count > 1)
            {
                _browseTOPickerDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseTOPickerDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ListSelector, shifts, _browseTOPickerDL.Token, "IconName");
            }
            else if (shifts != null && shifts.Count > 0)
                _selectedTOStateShift = shifts[0];
            else
                return;

            ViewModel.CreateTO(_selectedTOStateShift);
            _selectedTOStateShift = null;
        }

        private void btnContactReport_Click(object sender, EventArgs e)
        {
            ViewModel.CreateContactReport();
        }

        /// <summary>
        /// Ignores events with no token or with another dialog's token; those return early and
        /// leave the subscription in place. On OK, the last StateShiftVO among the parameters is
        /// kept. The handler unsubscribes once its own dialog completes, whatever the result, and
        /// errors are shown through showErrorMessage.
        /// </summary>
        private void browseTOTypes_DialogCompletedExt(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                if (e == null || e.Token == null) return;
                if (!e.Token.Equals(_browseTOPickerDL.Token)) return;

                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    foreach (var o in e.Parameters)
                    {
                        if (o is StateShiftVO)
                            _selectedTOStateShift = o as StateShiftVO;
                    }
                }
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseTOPickerDL.EventExtHandler;
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        /// <summary>
        /// Mirrors browseTOTypes_DialogCompletedExt but stores the choice for contract creation.
        /// </summary>
        private void browseContractTypes_DialogCompletedExt(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                if (e == null || e.Token == null) return;
                if (!e.Token.Equals(_browseContractPickerDL.Token)) return;

                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    foreach (var o in e.Parameters)
                    {
                        if (o is StateShiftVO)
                            _selectedContractStateShift = o as StateShiftVO;
                    }
                }
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseContractPickerDL.EventExtHandler;
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        /// <summary>
        /// When called off the UI thread, it posts the same work with BeginInvoke and returns. It
        /// sets the title with the count, for example "Future calls: 2", binds the list, hides the
        /// Key column and makes clicks select whole rows. Band 0 is assumed to exist after binding.
        /// </summary>
        private void displayFutureActivities()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    grpFutureCalls.Text = LocalizeKey("grpFutureCalls", "Future calls: ") + ViewModel.FutureActivitiesDisplay.Count;
                    grdFutureCalls.DataSource = ViewModel.FutureActivitiesDisplay;

                    if (grdFutureCalls.DisplayLayout.Bands[0].Columns.Exists("Key"))
                        grdFutureCalls.DisplayLayout.Bands[0].Columns["Key"].Hidden = true;

                    grdFutureCalls.DisplayLayout.Bands[0].ColHeadersVisible = false;
                    grdFutureCalls.DisplayLayout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
                }));
                return;
            }

            grpFutureCalls.Text = LocalizeKey("grpFutureCalls", "Future calls: ") + ViewModel.FutureActivitiesDisplay.Count;

            grdFutureCalls.DataSource = ViewModel.FutureActivitiesDisplay;

            if (grdFutureCalls.DisplayLayout.Bands[0].Columns.Exists("Key"))
                grdFutureCalls.DisplayLayout.Bands[0].Columns["Key"].Hidden = true;

            grdFutureCalls.DisplayLayout.Bands[0].ColHeadersVisible = false;
            grdFutureCalls.DisplayLayout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
        }

        /// <summary>
        /// The Key cell holds the activity object. A value that is not an ActivityVO reaches
        /// DisplayActivityDetail as null.
        /// </summary>
        private void grdFutureCalls_DoubleClick(object sender, EventArgs e)
        {
            if (grdFutureCalls.ActiveRow != null)
                ViewModel.DisplayActivityDetail(grdFutureCalls.ActiveRow.Cells["Key"].Value as ActivityVO);
        }

        /// <summary>
        /// Reloads only on expanding; collapsing does nothing.
        /// </summary>
        private void grpFutureCalls_ExpandedStateChanged(object sender, EventArgs e)
        {
            if (grpFutureCalls.Expanded)
                ViewModel.ReloadFutureActivitiesAsync();
        }

        /// <summary>
        /// Shows the time since PickupTime. For example, 83.456 s shows as "01:23.45", because ff
        /// truncates to hundredths. Only the minutes component is printed, so the hours part does
        /// not appear.
        /// </summary>
        private void timCurrentCall_Tick(object sender, EventArgs e)
        {
            lblCallTimeValue.Text = (DateTime.Now.Subtract(ViewModel.ActualCall.PickupTime)).ToString(@"mm\:ss\.ff");
        }

        /// <summary>
        /// At 500 ms per tick, the label alternates between red and clear every half second.
        /// Refresh repaints it at once instead of waiting for the next paint.
        /// </summary>
        private void timBlinker_Tick(object sender, EventArgs e)
        {
            blinkerIndex++;
            lblCallingNumberValue.Appearance.BackColor = blinkerIndex % 2 == 1 ? Color.Red : Color.Transparent;
            lblCallingNumberValue.Refresh();
        }

        private void btnHang_EnabledChanged(object sender, EventArgs e)
        {
            if (btnHang.Enabled)
                btnHang.Appearance.ImageBackground = ImageListFRM.Instance.ilstGetImageFromName("Forbidden.png");
            else
                btnHang.Appearance.ImageBackground = ImageListFRM.Instance.ilstGetImageFromName("Forbidden.png");
        }

        private void btnCall_EnabledChanged(object sender, EventArgs e)
        {
            if (btnCall.Enabled)
                btnCall.Appearance.ImageBackground = ImageListFRM.Instance.ilstLargeGetImageFromName("CUSTOMER_CALL");
            else
                btnCall.Appearance.ImageBackground = ImageListFRM.Instance.ilstLargeGetImageFromName("CUSTOMER_CALL");
        }

        /// <summary>
        /// Has two roles. When the keypad is not showing, it enters dial mode: it starts an empty
        /// CallerDto, clears the number and the displayed caller, and docks the keypad. When the
        /// keypad is showing, it acts as backspace, so "1234" becomes "123", and an empty label is
        /// left alone.
        /// </summary>
        private void btnDirectCall_Click(object sender, EventArgs e)
        {
            if (dialler.Dock != DockStyle.Fill)
            {
                ViewModel.ActualCall = new CallerDto();
                lblCallingNumberValue.Text = "";
                ViewModel.DisplayedCaller = null;
                callerDetailInstitution.Dock = DockStyle.None;
                callerDetailPerson.Dock = DockStyle.None;
                dialler.Dock = DockStyle.Fill;
                dialler.BringToFront();
            }
            else
            {
                if (lblCallingNumberValue.Text != "")
                    lblCallingNumberValue.Text = lblCallingNumberValue.Text.Substring(0, lblCallingNumberValue.Text.Length - 1);
            }  
        }

        /// <summary>
        /// Each keypad press appends its key to the number shown in the label.
        /// </summary>
        private void dialler_OnKeyPressedEventHandler(object sender, DialKeyboardCTRL.KeyPressedEventArgs e)
        {
            lblCallingNumberValue.Text += e.Key;
        }

        /// <summary>
        /// With a caller shown, the button clears it. Otherwise it opens the create-person form
        /// under a fresh token, and the completion handler takes the result.
        /// </summary>
        private void btnClearSelected_Click(object sender, EventArgs e)
        {
            if (ViewModel.DisplayedCaller != null)
                ViewModel.ClearCaller();
            else
            {
                _createPersonDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _createPersonDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonOnlineEditCallCenter, _createPersonDL.Token);
            }
        }

        /// <summary>
        /// Uses the same token checks as the picker handlers. On OK, the created person's values
        /// become the displayed caller, which the view model reports back through DisplayedCaller.
        /// </summary>
        private void createPerson_DialogCompletedExt(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                if (e == null || e.Token == null)
                    return;

                if (!e.Token.Equals(_createPersonDL.Token))
                    return;

                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    foreach (var o in e.Parameters)
                    {
                        if (o is PersonBO)
                            ViewModel.DisplayedCaller = (o as PersonBO).Values;
                    }
                }
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _createPersonDL.EventExtHandler;
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        /// <summary>
        /// Disposes the components container and the controls it owns before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. tlpMain has two columns: row 0 holds the status icon and combo,
        /// row 1 the status text, row 4 the number with the "&lt;&lt;" button, row 6 the call time,
        /// row 7 the caller panel with its action buttons, row 8 Call and Hang, row 9 the hidden
        /// switch-operator table used as popup content, and row 10 the search and future-calls
        /// groups. It also wires every control event handled above.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallCenterDeskCTRL));
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            tlpMain = new ImprovedTableLayoutPanelCTRL(components);
            panCallNumber = new ImprovedPanelCTRL(components);
            lblCallingNumberValue = new UltraLabel();
            btnDirectCall = new UltraButton();
            btnHang = new UltraLabel();
            panCallerWithButt = new ImprovedPanelCTRL(components);
            btnClearSelected = new UltraButton();
            btnContactReport = new UltraButton();
            btnShowTO = new UltraButton();
            btnShowContracts = new UltraButton();
            btnShowDetail = new UltraButton();
            panCallerDetails = new ImprovedPanelCTRL(components);
            lblCallTime = new UltraLabel();
            lblCallTimeValue = new UltraLabel();
            panBottom = new ImprovedPanelCTRL(components);
            grpFutureCalls = new UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel2 = new UltraExpandableGroupBoxPanel();
            grdFutureCalls = new UltraGrid();
            grpSearch = new UltraExpandableGroupBox();
            grpSearchPanel = new UltraExpandableGroupBoxPanel();
            grdSearchResults = new UltraGrid();
            teSearchInput = new UltraTextEditor();
            panActive = new ImprovedPanelCTRL(components);
            grpActive = new UltraGroupBox();
            picStatusIcon = new UltraPictureBox();
            cmbStatus = new UltraComboEditor();
            picIcon = new UltraPictureBox();
            btnCall = new UltraLabel();
            lblTotalStatusTimeValue = new UltraLabel();
            timCurrentCall = new System.Windows.Forms.Timer(components);
            timBlinker = new System.Windows.Forms.Timer(components);
            popUp = new UltraPopupControlContainer(components);
            tlpSwitchOperator = new ImprovedTableLayoutPanelCTRL(components);
            tlpMain.SuspendLayout();
            panCallNumber.SuspendLayout();
            panCallerWithButt.SuspendLayout();
            panBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grpFutureCalls).BeginInit();
            grpFutureCalls.SuspendLayout();
            ultraExpandableGroupBoxPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdFutureCalls).BeginInit();
            ((System.ComponentModel.ISupportInitialize)grpSearch).BeginInit();
            grpSearch.SuspendLayout();
            grpSearchPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grdSearchResults).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teSearchInput).BeginInit();
            panActive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grpActive).BeginInit();
            grpActive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cmbStatus).BeginInit();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpMain.Controls.Add(tlpSwitchOperator, 0, 9);
            tlpMain.Controls.Add(panCallNumber, 0, 4);
            tlpMain.Controls.Add(btnHang, 1, 8);
            tlpMain.Controls.Add(panCallerWithButt, 0, 7);
            tlpMain.Controls.Add(lblCallTime, 0, 6);
            tlpMain.Controls.Add(lblCallTimeValue, 1, 6);
            tlpMain.Controls.Add(panBottom, 0, 10);
            tlpMain.Controls.Add(panActive, 0, 0);
            tlpMain.Controls.Add(btnCall, 0, 8);
            tlpMain.Controls.Add(lblTotalStatusTimeValue, 0, 1);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 11;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.Size = new System.Drawing.Size(250, 900);
            tlpMain.TabIndex = 0;
            // 
            // panCallNumber
            // 
            tlpMain.SetColumnSpan(panCallNumber, 2);
            panCallNumber.Controls.Add(lblCallingNumberValue);
            panCallNumber.Controls.Add(btnDirectCall);
            panCallNumber.Dock = DockStyle.Fill;
            panCallNumber.Location = new System.Drawing.Point(0, 96);
            panCallNumber.Margin = new System.Windows.Forms.Padding(0);
            panCallNumber.Name = "panCallNumber";
            panCallNumber.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            panCallNumber.Size = new System.Drawing.Size(250, 27);
            panCallNumber.TabIndex = 19;
            // 
            // lblCallingNumberValue
            // 
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            lblCallingNumberValue.Appearance = appearance1;
            lblCallingNumberValue.Dock = DockStyle.Fill;
            lblCallingNumberValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblCallingNumberValue.Location = new System.Drawing.Point(0, 0);
            lblCallingNumberValue.Name = "lblCallingNumberValue";
            lblCallingNumberValue.Size = new System.Drawing.Size(218, 27);
            lblCallingNumberValue.TabIndex = 8;
            lblCallingNumberValue.Text = "Call number";
            // 
            // btnDirectCall
            // 
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            btnDirectCall.Appearance = appearance2;
            btnDirectCall.Dock = DockStyle.Right;
            btnDirectCall.Location = new System.Drawing.Point(218, 0);
            btnDirectCall.Name = "btnDirectCall";
            btnDirectCall.Size = new System.Drawing.Size(27, 27);
            btnDirectCall.TabIndex = 14;
            btnDirectCall.Text = "<<";
            btnDirectCall.Click += btnDirectCall_Click;
            // 
            // btnHang
            // 
            appearance3.ImageBackground = ImageListFRM.Instance.ilstGetImageFromName("Forbidden.png");
            btnHang.Appearance = appearance3;
            btnHang.Cursor = System.Windows.Forms.Cursors.Hand;
            btnHang.Location = new System.Drawing.Point(132, 348);
            btnHang.Margin = new System.Windows.Forms.Padding(7, 5, 3, 3);
            btnHang.Name = "btnHang";
            btnHang.Size = new System.Drawing.Size(93, 48);
            btnHang.TabIndex = 18;
            btnHang.EnabledChanged += btnHang_EnabledChanged;
            btnHang.Click += bntHang_Click;
            // 
            // panCallerWithButt
            // 
            tlpMain.SetColumnSpan(panCallerWithButt, 2);
            panCallerWithButt.Controls.Add(btnClearSelected);
            panCallerWithButt.Controls.Add(btnContactReport);
            panCallerWithButt.Controls.Add(btnShowTO);
            panCallerWithButt.Controls.Add(btnShowContracts);
            panCallerWithButt.Controls.Add(btnShowDetail);
            panCallerWithButt.Controls.Add(panCallerDetails);
            panCallerWithButt.Dock = DockStyle.Fill;
            panCallerWithButt.Location = new System.Drawing.Point(3, 146);
            panCallerWithButt.Name = "panCallerWithButt";
            panCallerWithButt.Size = new System.Drawing.Size(244, 194);
            panCallerWithButt.TabIndex = 11;
            // 
            // btnClearSelected
            // 
            btnClearSelected.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance4.ImageVAlign = Infragistics.Win.VAlign.Middle;
            btnClearSelected.Appearance = appearance4;
            btnClearSelected.Location = new System.Drawing.Point(209, 147);
            btnClearSelected.Name = "btnClearSelected";
            btnClearSelected.Size = new System.Drawing.Size(32, 32);
            btnClearSelected.TabIndex = 17;
            btnClearSelected.Click += btnClearSelected_Click;
            // 
            // btnContactReport
            // 
            btnContactReport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance5.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance5.ImageVAlign = Infragistics.Win.VAlign.Middle;
            btnContactReport.Appearance = appearance5;
            btnContactReport.Location = new System.Drawing.Point(209, 38);
            btnContactReport.Name = "btnContactReport";
            btnContactReport.Size = new System.Drawing.Size(32, 32);
            btnContactReport.TabIndex = 16;
            btnContactReport.Click += btnContactReport_Click;
            // 
            // btnShowTO
            // 
            btnShowTO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance6.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance6.ImageVAlign = Infragistics.Win.VAlign.Middle;
            btnShowTO.Appearance = appearance6;
            btnShowTO.Location = new System.Drawing.Point(209, 109);
            btnShowTO.Name = "btnShowTO";
            btnShowTO.Size = new System.Drawing.Size(32, 32);
            btnShowTO.TabIndex = 15;
            btnShowTO.Click += btnShowTO_Click;
            // 
            // btnShowContracts
            // 
            btnShowContracts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance7.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance7.ImageVAlign = Infragistics.Win.VAlign.Middle;
            btnShowContracts.Appearance = appearance7;
            btnShowContracts.Location = new System.Drawing.Point(209, 74);
            btnShowContracts.Name = "btnShowContracts";
            btnShowContracts.Size = new System.Drawing.Size(32, 32);
            btnShowContracts.TabIndex = 14;
            btnShowContracts.Click += btnShowContracts_Click;
            // 
            // btnShowDetail
            // 
            btnShowDetail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance8.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance8.ImageVAlign = Infragistics.Win.VAlign.Middle;
            btnShowDetail.Appearance = appearance8;
            btnShowDetail.Location = new System.Drawing.Point(209, 3);
            btnShowDetail.Name = "btnShowDetail";
            btnShowDetail.Size = new System.Drawing.Size(32, 32);
            btnShowDetail.TabIndex = 13;
            btnShowDetail.Click += btnShowDetail_Click;
            // 
            // panCallerDetails
            // 
            panCallerDetails.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panCallerDetails.Location = new System.Drawing.Point(0, 0);
            panCallerDetails.Name = "panCallerDetails";
            panCallerDetails.Size = new System.Drawing.Size(206, 194);
            panCallerDetails.TabIndex = 12;
            // 
            // lblCallTime
            // 
            lblCallTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblCallTime.AutoSize = true;
            lblCallTime.Location = new System.Drawing.Point(71, 126);
            lblCallTime.Name = "lblCallTime";
            lblCallTime.Size = new System.Drawing.Size(51, 14);
            lblCallTime.TabIndex = 9;
            lblCallTime.Text = "Call time:";
            // 
            // lblCallTimeValue
            // 
            lblCallTimeValue.AutoSize = true;
            lblCallTimeValue.Location = new System.Drawing.Point(128, 126);
            lblCallTimeValue.Name = "lblCallTimeValue";
            lblCallTimeValue.Size = new System.Drawing.Size(48, 14);
            lblCallTimeValue.TabIndex = 10;
            lblCallTimeValue.Text = "00:00:00";
            // 
            // panBottom
            // 
            tlpMain.SetColumnSpan(panBottom, 2);
            panBottom.Controls.Add(grpFutureCalls);
            panBottom.Controls.Add(grpSearch);
            panBottom.Dock = DockStyle.Fill;
            panBottom.Location = new System.Drawing.Point(3, 411);
            panBottom.Name = "panBottom";
            panBottom.Size = new System.Drawing.Size(244, 486);
            panBottom.TabIndex = 16;
            // 
            // grpFutureCalls
            // 
            grpFutureCalls.Controls.Add(ultraExpandableGroupBoxPanel2);
            grpFutureCalls.Dock = DockStyle.Fill;
            grpFutureCalls.ExpandedSize = new System.Drawing.Size(244, 306);
            grpFutureCalls.Location = new System.Drawing.Point(0, 180);
            grpFutureCalls.Name = "grpFutureCalls";
            grpFutureCalls.Size = new System.Drawing.Size(244, 306);
            grpFutureCalls.TabIndex = 1;
            grpFutureCalls.Text = "Future calls";
            grpFutureCalls.ExpandedStateChanged += grpFutureCalls_ExpandedStateChanged;
            // 
            // ultraExpandableGroupBoxPanel2
            // 
            ultraExpandableGroupBoxPanel2.Controls.Add(grdFutureCalls);
            ultraExpandableGroupBoxPanel2.Dock = DockStyle.Fill;
            ultraExpandableGroupBoxPanel2.Location = new System.Drawing.Point(3, 19);
            ultraExpandableGroupBoxPanel2.Name = "ultraExpandableGroupBoxPanel2";
            ultraExpandableGroupBoxPanel2.Size = new System.Drawing.Size(238, 284);
            ultraExpandableGroupBoxPanel2.TabIndex = 0;
            // 
            // grdFutureCalls
            // 
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            appearance9.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            grdFutureCalls.DisplayLayout.Appearance = appearance9;
            grdFutureCalls.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand1.Header.Enabled = false;
            grdFutureCalls.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            grdFutureCalls.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            grdFutureCalls.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance10.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            grdFutureCalls.DisplayLayout.GroupByBox.Appearance = appearance10;
            appearance11.ForeColor = System.Drawing.SystemColors.GrayText;
            grdFutureCalls.DisplayLayout.GroupByBox.BandLabelAppearance = appearance11;
            grdFutureCalls.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            grdFutureCalls.DisplayLayout.GroupByBox.Hidden = true;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance12.BackColor2 = System.Drawing.SystemColors.Control;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance12.ForeColor = System.Drawing.SystemColors.GrayText;
            grdFutureCalls.DisplayLayout.GroupByBox.PromptAppearance = appearance12;
            grdFutureCalls.DisplayLayout.MaxColScrollRegions = 1;
            grdFutureCalls.DisplayLayout.MaxRowScrollRegions = 1;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.ForeColor = System.Drawing.SystemColors.ControlText;
            grdFutureCalls.DisplayLayout.Override.ActiveCellAppearance = appearance13;
            appearance14.BackColor = System.Drawing.SystemColors.Highlight;
            appearance14.ForeColor = System.Drawing.SystemColors.HighlightText;
            grdFutureCalls.DisplayLayout.Override.ActiveRowAppearance = appearance14;
            grdFutureCalls.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            grdFutureCalls.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            grdFutureCalls.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            grdFutureCalls.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            grdFutureCalls.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            grdFutureCalls.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            grdFutureCalls.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            grdFutureCalls.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance15.BackColor = System.Drawing.SystemColors.Window;
            grdFutureCalls.DisplayLayout.Override.CardAreaAppearance = appearance15;
            appearance16.BorderColor = System.Drawing.Color.Silver;
            appearance16.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            grdFutureCalls.DisplayLayout.Override.CellAppearance = appearance16;
            grdFutureCalls.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            grdFutureCalls.DisplayLayout.Override.CellPadding = 0;
            appearance17.BackColor = System.Drawing.SystemColors.Control;
            appearance17.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance17.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance17.BorderColor = System.Drawing.SystemColors.Window;
            grdFutureCalls.DisplayLayout.Override.GroupByRowAppearance = appearance17;
            appearance18.TextHAlignAsString = "Left";
            grdFutureCalls.DisplayLayout.Override.HeaderAppearance = appearance18;
            grdFutureCalls.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            grdFutureCalls.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            appearance19.BorderColor = System.Drawing.Color.Silver;
            grdFutureCalls.DisplayLayout.Override.RowAppearance = appearance19;
            grdFutureCalls.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            grdFutureCalls.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            grdFutureCalls.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            grdFutureCalls.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance20.BackColor = System.Drawing.SystemColors.ControlLight;
            grdFutureCalls.DisplayLayout.Override.TemplateAddRowAppearance = appearance20;
            grdFutureCalls.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            grdFutureCalls.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            grdFutureCalls.Dock = DockStyle.Fill;
            grdFutureCalls.Location = new System.Drawing.Point(0, 0);
            grdFutureCalls.Name = "grdFutureCalls";
            grdFutureCalls.Size = new System.Drawing.Size(238, 284);
            grdFutureCalls.TabIndex = 2;
            grdFutureCalls.Text = "ultraGrid1";
            grdFutureCalls.DoubleClick += grdFutureCalls_DoubleClick;
            // 
            // grpSearch
            // 
            grpSearch.Controls.Add(grpSearchPanel);
            grpSearch.Dock = DockStyle.Top;
            grpSearch.ExpandedSize = new System.Drawing.Size(244, 180);
            grpSearch.Location = new System.Drawing.Point(0, 0);
            grpSearch.Name = "grpSearch";
            grpSearch.Size = new System.Drawing.Size(244, 180);
            grpSearch.TabIndex = 0;
            grpSearch.Text = "Quick search";
            // 
            // grpSearchPanel
            // 
            grpSearchPanel.Controls.Add(grdSearchResults);
            grpSearchPanel.Controls.Add(teSearchInput);
            grpSearchPanel.Dock = DockStyle.Fill;
            grpSearchPanel.Location = new System.Drawing.Point(3, 19);
            grpSearchPanel.Name = "grpSearchPanel";
            grpSearchPanel.Size = new System.Drawing.Size(238, 158);
            grpSearchPanel.TabIndex = 0;
            // 
            // grdSearchResults
            // 
            appearance21.BackColor = System.Drawing.SystemColors.Window;
            appearance21.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            grdSearchResults.DisplayLayout.Appearance = appearance21;
            grdSearchResults.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            grdSearchResults.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance22.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance22.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance22.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance22.BorderColor = System.Drawing.SystemColors.Window;
            grdSearchResults.DisplayLayout.GroupByBox.Appearance = appearance22;
            appearance23.ForeColor = System.Drawing.SystemColors.GrayText;
            grdSearchResults.DisplayLayout.GroupByBox.BandLabelAppearance = appearance23;
            grdSearchResults.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            grdSearchResults.DisplayLayout.GroupByBox.Hidden = true;
            appearance24.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance24.BackColor2 = System.Drawing.SystemColors.Control;
            appearance24.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance24.ForeColor = System.Drawing.SystemColors.GrayText;
            grdSearchResults.DisplayLayout.GroupByBox.PromptAppearance = appearance24;
            grdSearchResults.DisplayLayout.MaxColScrollRegions = 1;
            grdSearchResults.DisplayLayout.MaxRowScrollRegions = 1;
            appearance25.BackColor = System.Drawing.SystemColors.Window;
            appearance25.ForeColor = System.Drawing.SystemColors.ControlText;
            grdSearchResults.DisplayLayout.Override.ActiveCellAppearance = appearance25;
            appearance26.BackColor = System.Drawing.SystemColors.Highlight;
            appearance26.ForeColor = System.Drawing.SystemColors.HighlightText;
            grdSearchResults.DisplayLayout.Override.ActiveRowAppearance = appearance26;
            grdSearchResults.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            grdSearchResults.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            grdSearchResults.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            grdSearchResults.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            grdSearchResults.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            grdSearchResults.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            grdSearchResults.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance27.BackColor = System.Drawing.SystemColors.Window;
            grdSearchResults.DisplayLayout.Override.CardAreaAppearance = appearance27;
            appearance28.BorderColor = System.Drawing.Color.Silver;
            appearance28.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            grdSearchResults.DisplayLayout.Override.CellAppearance = appearance28;
            grdSearchResults.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            grdSearchResults.DisplayLayout.Override.CellPadding = 0;
            appearance29.BackColor = System.Drawing.SystemColors.Control;
            appearance29.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance29.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance29.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance29.BorderColor = System.Drawing.SystemColors.Window;
            grdSearchResults.DisplayLayout.Override.GroupByRowAppearance = appearance29;
            appearance30.TextHAlignAsString = "Left";
            grdSearchResults.DisplayLayout.Override.HeaderAppearance = appearance30;
            grdSearchResults.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            grdSearchResults.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance31.BackColor = System.Drawing.SystemColors.Window;
            appearance31.BorderColor = System.Drawing.Color.Silver;
            grdSearchResults.DisplayLayout.Override.RowAppearance = appearance31;
            grdSearchResults.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            grdSearchResults.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            grdSearchResults.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            grdSearchResults.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance32.BackColor = System.Drawing.SystemColors.ControlLight;
            grdSearchResults.DisplayLayout.Override.TemplateAddRowAppearance = appearance32;
            grdSearchResults.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            grdSearchResults.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            grdSearchResults.Dock = DockStyle.Fill;
            grdSearchResults.Location = new System.Drawing.Point(0, 21);
            grdSearchResults.Name = "grdSearchResults";
            grdSearchResults.Size = new System.Drawing.Size(238, 137);
            grdSearchResults.TabIndex = 1;
            grdSearchResults.Text = "ultraGrid1";
            grdSearchResults.DoubleClickRow += grdSearchResults_DoubleClickRow;
            // 
            // teSearchInput
            // 
            teSearchInput.Dock = DockStyle.Top;
            teSearchInput.Location = new System.Drawing.Point(0, 0);
            teSearchInput.Name = "teSearchInput";
            teSearchInput.Size = new System.Drawing.Size(238, 21);
            teSearchInput.TabIndex = 0;
            teSearchInput.TextChanged += teSearchInput_TextChanged;
            // 
            // panActive
            // 
            tlpMain.SetColumnSpan(panActive, 2);
            panActive.Controls.Add(grpActive);
            panActive.Controls.Add(picIcon);
            panActive.Dock = DockStyle.Fill;
            panActive.Location = new System.Drawing.Point(0, 0);
            panActive.Margin = new System.Windows.Forms.Padding(0);
            panActive.Name = "panActive";
            panActive.Size = new System.Drawing.Size(250, 56);
            panActive.TabIndex = 5;
            // 
            // grpActive
            // 
            grpActive.Controls.Add(picStatusIcon);
            grpActive.Controls.Add(cmbStatus);
            grpActive.Dock = DockStyle.Fill;
            grpActive.Location = new System.Drawing.Point(56, 0);
            grpActive.Name = "grpActive";
            grpActive.Size = new System.Drawing.Size(194, 56);
            grpActive.TabIndex = 1;
            // 
            // picStatusIcon
            // 
            picStatusIcon.BorderShadowColor = System.Drawing.Color.Empty;
            picStatusIcon.Dock = DockStyle.Left;
            picStatusIcon.Location = new System.Drawing.Point(3, 3);
            picStatusIcon.Name = "picStatusIcon";
            picStatusIcon.Size = new System.Drawing.Size(30, 50);
            picStatusIcon.TabIndex = 2;
            // 
            // cmbStatus
            // 
            cmbStatus.Location = new System.Drawing.Point(47, 17);
            cmbStatus.Name = "cmbStatus";
            cmbStatus.Size = new System.Drawing.Size(101, 21);
            cmbStatus.TabIndex = 0;
            cmbStatus.ValueChanged += cmbStatus_ValueChanged;
            // 
            // picIcon
            // 
            picIcon.AutoSize = true;
            picIcon.BorderShadowColor = System.Drawing.Color.Empty;
            picIcon.Dock = DockStyle.Left;
            picIcon.Image = resources.GetObject("picIcon.Image");
            picIcon.Location = new System.Drawing.Point(0, 0);
            picIcon.Margin = new System.Windows.Forms.Padding(0);
            picIcon.Name = "picIcon";
            picIcon.Size = new System.Drawing.Size(56, 56);
            picIcon.TabIndex = 0;
            // 
            // btnCall
            // 
            btnCall.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance33.ImageBackground = ImageListFRM.Instance.ilstLargeGetImageFromName("CUSTOMER_CALL");
            btnCall.Appearance = appearance33;
            btnCall.Cursor = System.Windows.Forms.Cursors.Hand;
            btnCall.Location = new System.Drawing.Point(25, 348);
            btnCall.Margin = new System.Windows.Forms.Padding(3, 5, 7, 3);
            btnCall.Name = "btnCall";
            btnCall.Size = new System.Drawing.Size(93, 48);
            btnCall.TabIndex = 17;
            btnCall.EnabledChanged += btnCall_EnabledChanged;
            btnCall.Click += btnCall_Click;
            // 
            // lblTotalStatusTimeValue
            // 
            appearance34.TextHAlignAsString = "Center";
            lblTotalStatusTimeValue.Appearance = appearance34;
            tlpMain.SetColumnSpan(lblTotalStatusTimeValue, 2);
            lblTotalStatusTimeValue.Dock = DockStyle.Fill;
            lblTotalStatusTimeValue.Location = new System.Drawing.Point(3, 59);
            lblTotalStatusTimeValue.Name = "lblTotalStatusTimeValue";
            lblTotalStatusTimeValue.Size = new System.Drawing.Size(244, 14);
            lblTotalStatusTimeValue.TabIndex = 13;
            // 
            // timCurrentCall
            // 
            timCurrentCall.Tick += timCurrentCall_Tick;
            // 
            // timBlinker
            // 
            timBlinker.Interval = 500;
            timBlinker.Tick += timBlinker_Tick;
            // 
            // popUp
            // 
            popUp.PopupControl = tlpSwitchOperator;
            // 
            // tlpSwitchOperator
            // 
            tlpSwitchOperator.ColumnCount = 1;
            tlpMain.SetColumnSpan(tlpSwitchOperator, 2);
            tlpSwitchOperator.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSwitchOperator.Location = new System.Drawing.Point(3, 406);
            tlpSwitchOperator.Name = "tlpSwitchOperator";
            tlpSwitchOperator.RowCount = 1;
            tlpSwitchOperator.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSwitchOperator.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpSwitchOperator.Size = new System.Drawing.Size(119, 1);
            tlpSwitchOperator.TabIndex = 1;
            tlpSwitchOperator.Visible = false;
            // 
            // CallCenterDeskCTRL
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tlpMain);
            Name = "CallCenterDeskCTRL";
            Size = new System.Drawing.Size(250, 900);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            panCallNumber.ResumeLayout(false);
            panCallerWithButt.ResumeLayout(false);
            panBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grpFutureCalls).EndInit();
            grpFutureCalls.ResumeLayout(false);
            ultraExpandableGroupBoxPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdFutureCalls).EndInit();
            ((System.ComponentModel.ISupportInitialize)grpSearch).EndInit();
            grpSearch.ResumeLayout(false);
            grpSearchPanel.ResumeLayout(false);
            grpSearchPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)grdSearchResults).EndInit();
            ((System.ComponentModel.ISupportInitialize)teSearchInput).EndInit();
            panActive.ResumeLayout(false);
            panActive.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)grpActive).EndInit();
            grpActive.ResumeLayout(false);
            grpActive.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)cmbStatus).EndInit();
            ResumeLayout(false);
        }
}
