/*
 * Sets up the contract detail form and routes its main toolbar clicks. Toolbar buttons are built
 * from module settings and user roles. Tab captions are localized, and tabs and controls are shown
 * or hidden by MS flags and role checks. InitializeComponents calls InitializeToolbarsManagers
 * before loadToolbarPositions, so saved positions can apply to the tools just created.
 * InitializeForm takes the last value object from its parameters and hands it to person or
 * institution browsing. tbmMain_ToolClick dispatches on the tool key to save, print, refresh,
 * validation and custom-field import/export, and reports any exception through AppSession.
 */
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using welvolor.dalnetix.Core.Objects;
using dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Seltevan.Common.Utils;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using dalnetix.Core.Values;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.App;
using TelsaVio.Client.Win.App.Controls.Listers;
using TelsaVio.Client.Win.App.Controls.Finance.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract;

public partial class ContractFRM : AppBaseForm, welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector
{
	private void InitializeToolbarsManagers()
	{
		try
		{
			tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
			// This list is passed to most addMenuItem calls below. The role-gated Print, Export
			// PDF, TM Detail and Show orders items are added without it.
			List<string> hiddenButtons = AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().HiddenDetailToolbarButtons;
			UltraToolbar tbrMain = tbmMain.Toolbars["tbMain"];
			// New and Delete are created but made invisible. tbmMain_ToolClick still has cases for
			// both keys.
			addMenuItem(tbmMain, tbrMain, "tbMain_Save", "Save", ImageListFRM.Instance.ilstGetIndexFromName("Save.png"), hiddenButtons);
			((ToolBase)addMenuItem(tbmMain, tbrMain, "tbMain_New", "Add New", ImageListFRM.Instance.ilstGetIndexFromName("New.png"), hiddenButtons)).SharedProps.Visible = false;
			((ToolBase)addMenuItem(tbmMain, tbrMain, "tbMain_Delete", "Delete", ImageListFRM.Instance.ilstGetIndexFromName("Delete.png"), hiddenButtons)).SharedProps.Visible = false;
			addMenuItem(tbmMain, tbrMain, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"), hiddenButtons);
			addMenuItem(tbmMain, tbrMain, "tbMain_Validate", "Validate", ImageListFRM.Instance.ilstGetIndexFromName("Favourite.png"), hiddenButtons);
			addMenuItem(tbmMain, tbrMain, "tbMain_ImportCustomFields", "Import Custom Fields", ImageListFRM.Instance.ilstGetIndexFromName("import-custom-fields.gif"), hiddenButtons);
			addMenuItem(tbmMain, tbrMain, "tbMain_ImportCustomFieldsFromExcel", "Import From Excel", ImageListFRM.Instance.ilstGetIndexFromName("Excel.png"), hiddenButtons);
			addMenuItem(tbmMain, tbrMain, "tbMain_ExportCustomFieldsToExcel", "Export To Excel", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"), hiddenButtons);
			// flag is the Edit right and flag2 is the Print right. Either one adds the print
			// template combo, but the Print button needs Edit and the Export PDF button needs
			// Print.
			bool flag = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Edit);
			bool flag2 = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Print);
			if (flag || flag2)
			{
				ComboBoxTool comboBoxTool = new ComboBoxTool("tbMain_cmbPrintTemplate");
				((ToolBase)comboBoxTool).SharedProps.Width = 150;
				((ToolsCollectionBase)tbmMain.Tools).Add((ToolBase)comboBoxTool);
				((UltraToolbarBase)tbrMain).Tools.AddTool("tbMain_cmbPrintTemplate");
			}
			// Print and Export PDF both start disabled.
			if (flag)
			{
				((ToolBase)addMenuItem(tbmMain, tbrMain, "tbMain_Print", "Print", ImageListFRM.Instance.ilstGetIndexFromName("Print.png"))).SharedProps.Enabled = false;
			}
			if (flag2)
			{
				((ToolBase)addMenuItem(tbmMain, tbrMain, "tbMain_ExportPDF", "Export PDF", ImageListFRM.Instance.ilstGetIndexFromName("print_PDF.png"))).SharedProps.Enabled = false;
			}
			tbmModuleLinks.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
			// tbrMain is reused here to point at the links toolbar of tbmModuleLinks.
			tbrMain = tbmModuleLinks.Toolbars["tbLinks"];
			addMenuItem(tbmModuleLinks, tbrMain, "tbmModuleLinks_UpdateRequestPerson", "Update request", ImageListFRM.Instance.ilstGetIndexFromName("User_updateRequest.png"), hiddenButtons);
			addMenuItem(tbmModuleLinks, tbrMain, "tbmModuleLinks_PersonDetail", "Person detail", ImageListFRM.Instance.ilstGetIndexFromName("User.png"), hiddenButtons);
			addMenuItem(tbmModuleLinks, tbrMain, "tbmModuleLinks_PersonProfiles", "Person profiles", ImageListFRM.Instance.ilstGetIndexFromName("User_profil.png"), hiddenButtons);
			if (AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.TRIAL_INTERVIEW))
			{
				addMenuItem(tbmModuleLinks, tbrMain, "tbData_TMDetail", "TM Detail", ImageListFRM.Instance.ilstGetIndexFromName("TM_detail.png"));
			}
			if (AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.View))
			{
				addMenuItem(tbmModuleLinks, tbrMain, "tbData_ShowOrders", "Show orders", ImageListFRM.Instance.ilstGetIndexFromName("Contract.png"));
			}
			tbmAttachment.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
			// The attachment items go through the CommonGuiServices overload with showText false.
			CommonGuiServices.addMenuItem(tbmAttachment, tbmAttachment.Toolbars["tbAttachment"], "tbData_AddAttachment", "Add Attachments", ImageListFRM.Instance.ilstGetIndexFromName("AddRound.png"), Shortcut.None, showText: false, hiddenButtons);
			CommonGuiServices.addMenuItem(tbmAttachment, tbmAttachment.Toolbars["tbAttachment"], "tbData_SignAttachment", "Sign Attachment", ImageListFRM.Instance.ilstGetIndexFromName("Sign_PDF.png"), Shortcut.None, showText: false, hiddenButtons);
			CommonGuiServices.addMenuItem(tbmAttachment, tbmAttachment.Toolbars["tbAttachment"], "tbData_RefreshAttachment", "Refresh Attachments", ImageListFRM.Instance.ilstGetIndexFromName("refresh.png"), Shortcut.None, showText: false, hiddenButtons);
			// DockedColumn takes the current tool count, so the state machine tools dock after
			// every button added above. This must stay the last step that adds tools to tbmMain.
			_stateMachineToolbar = new welvolor.dalnetix.Client.Win.App.Controls.StateMachineToolbar(SectionType.Contracts, tbmMain, this)
			{
				DockedColumn = tbmMain.Tools.Count,
				DockedRow = 0
			};
			// These handlers are subscribed once per call. Calling this method again would attach
			// them twice.
			_stateMachineToolbar.StateShiftRequested += _stateMachineToolbar_StateShiftRequested;
			_stateMachineToolbar.AfterToolDragEnd += _stateMachineToolbar_AfterToolDragEnd;
			_stateMachineToolbar.AfterCustomizeDialogClosed += _stateMachineToolbar_AfterCustomizeDialogClosed;
		}
		catch (Exception ex)
		{
			// Any exception stops the remaining steps, so later items and the state machine
			// toolbar are not created. The form still opens.
			AppMessageBox.Show(ex.Message);
		}
	}

	private void InitializeComponents()
	{
		// Each localization lookup is given the current designer text as its last argument.
		Text = LocalizationHelper.Instance.getResString(this, "Contract_frmCaption", Text);
		localizeFormControls(this);
		((UltraTabControlBase)tabMain).Tabs["tabGeneral"].Text = LocalizationHelper.Instance.getResString(this, "tabGeneral", ((UltraTabControlBase)tabMain).Tabs["tabGeneral"].Text);
		((UltraTabControlBase)tabMain).Tabs["tabAmounts"].Text = LocalizationHelper.Instance.getResString(this, "tabAmounts", ((UltraTabControlBase)tabMain).Tabs["tabAmounts"].Text);
		((UltraTabControlBase)tabMain).Tabs["tabNotes"].Text = LocalizationHelper.Instance.getResString(this, "tabNotes", ((UltraTabControlBase)tabMain).Tabs["tabNotes"].Text);
		((UltraTabControlBase)tabMain).Tabs["tabHistory"].Text = LocalizationHelper.Instance.getResString(this, "tabHistory", ((UltraTabControlBase)tabMain).Tabs["tabHistory"].Text);
		((UltraTabControlBase)tabMain).Tabs["tabStatus"].Text = LocalizationHelper.Instance.getResString(this, "tabStatus", ((UltraTabControlBase)tabMain).Tabs["tabStatus"].Text);
		((UltraTabControlBase)tabMain).Tabs["tabContractFamily"].Text = LocalizationHelper.Instance.getResString(this, "tabContractChildren", ((UltraTabControlBase)tabMain).Tabs["tabContractFamily"].Text);
		((UltraTabControlBase)tabMain).Tabs["tabContractFamily"].Visible = true;
		((Control)(object)lblTotal).Text = LocalizeKey(((Control)(object)lblTotal).Name, ((Control)(object)lblTotal).Text);
		// The tools must exist before loadToolbarPositions runs.
		InitializeToolbarsManagers();
		loadToolbarPositions(tbmMain);
		contractAmountCZCTRL1.Contract = _contract;
		((UltraTabControlBase)tabMain).Tabs["tabAmounts"].Visible = !AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().HideAmountCZTab;
		((UltraTabControlBase)tabMain).Tabs["tabAmounts"].Enabled = ((UltraTabControlBase)tabMain).Tabs["tabAmounts"].Visible;
		// The ViewNotes role check further down overwrites this Visible value. Enabled stays as
		// set here.
		if (!AppSession.Instance.SystemInfo.Values.Show_PersonalNotes)
		{
			((UltraTabControlBase)tabMain).Tabs["tabNotes"].Visible = false;
			((UltraTabControlBase)tabMain).Tabs["tabNotes"].Enabled = false;
		}
		try
		{
			// The Export PDF tool exists only when the Print role was granted during toolbar
			// setup. Any error in this block is swallowed.
			if (tbmMain.Tools.Exists("tbMain_ExportPDF"))
			{
				((ToolsCollectionBase)tbmMain.Tools)["tbMain_ExportPDF"].SharedProps.Visible = MS.ShowPrintToPDF || AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Print);
			}
		}
		catch
		{
		}
		((Control)(object)lblSignerPosition).Text = "";
		welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
		((Form)this).Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.Contract);
		// In grid-only mode the amount control and bottom panel are hidden, and the amounts
		// toolbar gets Filters, Group by and Export. Otherwise that toolbar is hidden entirely.
		if (MS.DisplayGridOnlyInAmounts)
		{
			((Control)(object)contractAmountCZCTRL1).Visible = false;
			((Control)(object)panAmountsBottom).Visible = false;
			UltraToolbar aTlb = tbm_amounts.Toolbars["tlb_amount"];
			((SettingsBase)aTlb.Settings).ToolDisplayStyle = (ToolDisplayStyle)4;
			CommonGuiServices.addStateButton(tbm_amounts, aTlb, "tlb_amount_Filters", "Filters", ImageListFRM.Instance.ilstGetIndexFromName("Filter.png"));
			CommonGuiServices.addStateButton(tbm_amounts, aTlb, "tlb_amount_Groupping", "Group by", ImageListFRM.Instance.ilstGetIndexFromName("Group.png"));
			addMenuItem(tbm_amounts, aTlb, "tlb_amount_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
		}
		else
		{
			tbm_amounts.Visible = false;
		}
		if (MS.HideBUMInContractDetail)
		{
			((Control)(object)lstSigners).Visible = false;
			((Control)(object)lblBum1).Visible = false;
			((Control)(object)lblSignerPosition).Visible = false;
		}
		if (MS.ShowManufacturerAndProductInContractDetail)
		{
			((Control)(object)lblManufacturer).Visible = true;
			((Control)(object)lstManufacturer).Visible = true;
			((Control)(object)lblCoProduct).Visible = true;
			((Control)(object)lstCoProduct).Visible = true;
		}
		// Attachments are counted only when the tab is shown; otherwise the caption still gets
		// "(0)". For example, three attachments give the localized caption followed by " (3)".
		int num = 0;
		if (MS.ShowAttachmentsInDetail)
		{
			((UltraTabControlBase)tabMain).Tabs["tabAttachment"].Visible = true;
			num = CoAttachmentBO.ListForContract(Contract).Count;
		}
		((SettingsBase)tbmAttachment.Toolbars["tbAttachment"].Settings).ToolDisplayStyle = (ToolDisplayStyle)4;
		((UltraTabControlBase)tabMain).Tabs["tabAttachment"].Text = LocalizationHelper.Instance.getResString(this, "tabAttachment", ((UltraTabControlBase)tabMain).Tabs["tabAttachment"].Text) + " (" + num.ToString() + ")";
		// These are image-only buttons on the parent contract picker.
		cmbParent.ButtonsRight["btnDetail"].Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Contract.png");
		cmbParent.ButtonsRight["btnDelete"].Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Delete.png");
		((UltraTabControlBase)tabMain).Tabs["tabTrialQuestionaires"].Text = LocalizationHelper.Instance.getResString(this, "tabTrialQuestionaires", ((UltraTabControlBase)tabMain).Tabs["tabTrialQuestionaires"].Text);
		((UltraTabControlBase)tabMain).Tabs["tabTrialQuestionaires"].Visible = MS.ShowTrialsInContractDetail;
		if (MS.ShowTrialsInContractDetail)
		{
			// Questionnaires are loaded by the contract's person id and contract id, so
			// _contract.Values.Person must be set when trials are shown.
			_contract.TrialQuestionairesForDisplay = Enumerable.ToList(from p in welvolor.dalnetix.Core.Objects.Trials.ResultBO.ListQuestionairesForContract(_contract.Values.Person.Id, _contract.Values.Id)
				select new welvolor.dalnetix.Core.Objects.Finance.Contract.TrialQuestionaireForContractDisplayObject(p));
		}
		((UltraTabControlBase)tabMain).SelectedTab = ((UltraTabControlBase)tabMain).Tabs["tabGeneral"];
		if (MS.ShowMaximized)
		{
			((Form)this).WindowState = FormWindowState.Maximized;
		}
		// Note editing follows the EditNotes role. The count change event lets the form react when
		// notes are added or removed.
		noteLister.CanEditNotes = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.EditNotes);
		noteLister.NotesCountChanged += NoteListerOnNotesCountChanged;
		((UltraTabControlBase)tabMain).Tabs["tabNotes"].Visible = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.ViewNotes);
		((UltraTabControlBase)tabMain).Tabs["tabHistory"].Visible = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.ViewHistory);
		// This runs after the tab captions are set, so the commissions tab is localized only when
		// its control is first built.
		showTabCommissions();
		// Each browse dialog gets a handler to run when it completes.
		_browsePersonDL.EventExtHandler = browsePerson_DialogCompletedExt;
		_browseInstDL.EventExtHandler = browseInst_DialogCompletedExt;
		lstSupplierPicker.ButtonsRight["btBrowsePerson"].Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("User_add.png");
		lstSupplierPicker.ButtonsRight["btBrowseOrganization"].Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Institution_add.png");
	}

	public void showTabCommissions()
	{
		// Without either commission right, the tab is hidden and no service call is made.
		if (!AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.EditCommissions) && !AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.ViewCommissions))
		{
			((UltraTabControlBase)tabMain).Tabs["tabCommissions"].Visible = false;
			return;
		}
		// The tab shows when the contract type key matches either side of any pair, or when the
		// service reports at least one commission. For example, pair ("A","B") with type key "B"
		// shows the tab without calling the service, because the service count is checked only if
		// no pair matches. A null type always hides the tab.
		if (Contract.Type != null && (MS.CommissionSourceProfitingTypePairs.Any((KeyValuePair<string, string> kvp) => Contract.Type.TypeKey == kvp.Key || Contract.Type.TypeKey == kvp.Value) || ContractService.GetCommisionCount(Contract.Id, null) > 0))
		{
			// The control is created once and reused, so this public method can be called again to
			// re-evaluate visibility only.
			if (contractListWithToolbarCTRL1 == null)
			{
				((UltraTabControlBase)tabMain).Tabs["tabCommissions"].Text = LocalizationHelper.Instance.getResString(this, "tabCommissions", ((UltraTabControlBase)tabMain).Tabs["tabCommissions"].Text);
				contractListWithToolbarCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.ContractCommissionWithToolbarCTRL(Contract);
				((Control)(object)ultraTabPageControl10).Controls.Add(contractListWithToolbarCTRL1);
				((Control)(object)contractListWithToolbarCTRL1).Dock = DockStyle.Fill;
				// The new control takes the form's style set.
				contractListWithToolbarCTRL1.IGStyleSetName = base.IGStyleSetName;
			}
			((UltraTabControlBase)tabMain).Tabs["tabCommissions"].Visible = true;
		}
		else
		{
			((UltraTabControlBase)tabMain).Tabs["tabCommissions"].Visible = false;
		}
	}

	public override void InitializeForm(params object[] parameters)
	{
		IValueObject valueObject = null;
		// A null parameters array is treated as empty. When several IValueObject items are passed,
		// the last one wins.
		foreach (object item in parameters ?? Enumerable.Empty<object>())
		{
			if (item != null && item is IValueObject)
			{
				valueObject = (IValueObject)item;
			}
		}
		// With no value object, the form stays as initialized.
		if (!(valueObject != null))
		{
			return;
		}
		// Only PersonVO and InstitutionVO are acted on. Any other value object is ignored.
		if (valueObject is PersonVO)
		{
			browsePersonWorker(new PersonBO((object)valueObject as PersonVO));
		}
		else if (valueObject is InstitutionVO)
		{
			browseInstitutionWorker(new InstitutionBO((object)valueObject as InstitutionVO));
		}
	}

	private void EntryFRM_Load(object sender, EventArgs e)
	{
		((Control)(object)panCommands).Visible = !DocumentHost.IsShellDocument(this);
		// When the contract type list is enabled, focus goes to the header layout panel.
		if (((Control)(object)lstCoType).Enabled)
		{
			((Control)(object)tlpHeader).Focus();
		}
	}

	private async void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
	{
		((Control)(object)tabMain).Focus();
		try
		{
			switch (e.Tool.Key)
			{
			// The refresh runs only if the save returns without throwing. A failing save skips the
			// refresh and goes to the catch.
			case "tbMain_Save":
				saveContract();
				refreshData();
				break;
			// New acts only on the Amounts and Notes tabs; on other tabs it does nothing.
			case "tbMain_New":
				if (tabMain.SelectedTab.Key == "tabAmounts")
				{
					addNewAmount();
				}
				if (tabMain.SelectedTab.Key == "tabNotes")
				{
					noteLister.AddNew();
				}
				break;
			// Delete acts only on the Amounts tab.
			case "tbMain_Delete":
				if (tabMain.SelectedTab.Key == "tabAmounts")
				{
					deleteAmount();
				}
				break;
			case "tbMain_Print":
				Print(pdf: false);
				break;
			case "tbMain_ExportPDF":
				Print(pdf: true);
				break;
			case "tbMain_Discard":
				discardContract();
				break;
			case "tbMain_Refresh":
				refreshData();
				break;
			// The true argument asks for a message on success as well.
			case "tbMain_Validate":
				checkDataComplete(pShowSuccess: true);
				break;
			case "tbMain_ImportCustomFields":
				CopyCustomFieldsFromPersonToContract();
				break;
			case "tbMain_ImportCustomFieldsFromExcel":
				ImportFieldsFromExcel();
				break;
			case "tbMain_ExportCustomFieldsToExcel":
				// The returned value is kept in lastExporttedFile.
				lastExporttedFile = ExportFieldsToExcel();
				break;
			// Keys starting with "tbData_FSM_" pass silently here. Any other unmatched key,
			// including "tbMain_cmbPrintTemplate", shows the message.
			default:
				if (!e.Tool.Key.StartsWith("tbData_FSM_"))
				{
					AppMessageBox.Show("Action is not available at this time!");
				}
				break;
			}
		}
		catch (Exception ex)
		{
			// Every exception from a case is shown here instead of leaving this async void
			// handler.
			AppSession.showErrorMessage(ex);
		}
	}
}
