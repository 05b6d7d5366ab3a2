/*
 * Shows the commissions of one contract in a grid with a toolbar, and lets the user add, clone,
 * edit, delete, print and export them. The constructor stores the contract value object, builds
 * the designer layout, and then InitializeComponents adds the tools allowed by the user's roles.
 * Toolbar clicks are routed through tbmMain_ToolClick. Add, Clone and Edit open a detail dialog
 * through GuiRequestor under a fresh token, and ContractCommissionDetail_DialogCompleted saves the
 * result and re-runs RefreshData. ThisContract is loaded lazily and cached in _ThisContract, and
 * several methods test that field directly, so they see no contract until the property has been
 * read once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using WinClient.Core;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseUserControl = TelsaVio.Client.Win.Base.Services.AppBaseUserControl;
using welvolor.dalnetix.Core;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract
{
	public partial class ContractCommissionWithToolbarCTRL : AppBaseUserControl
	{
		///<summary>
		///TeamReferences: Contract.ContractService
		///</summary>
		[SpringObject("ContractService")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IContractService ContractService { get; set; }

		/// <summary>
		/// RefreshData reads Id from this object to limit the search, so it must be set before any
		/// search runs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContractVO CommissionsForContract { get; set; }

		/// <summary>
		/// Calls GetSetting on every access and caches nothing, so each use below fetches the
		/// settings again.
		/// </summary>
		private ContractModuleSettingDto MS => ContractService.GetSetting();

		/// <summary>
		/// Holds the token of the dialog request this control is waiting for; a new token per Add,
		/// Clone or Edit lets the completion handler ignore dialogs raised by anyone else.
		/// </summary>
		private GuiRequestor.DialogListener _dl;

		private ColumnConfigToolbar _contractConfigToolbar;
		private ContractVO _CommissionsForContract;
		/// <summary>
		/// Cache behind ThisContract; it stays null until the property is read with
		/// CommissionsForContract set.
		/// </summary>
		private ContractDto _ThisContract;

		/// <summary>
		/// An indirect reference to a parent contract
		/// </summary>
		public ContractDto ThisContract
		{
			get
			{
				// A null result from the service is not cached, so the next read calls the service
				// again.
				if (_ThisContract == null && CommissionsForContract != null)
				{
					_ThisContract = ContractService.FindWithCustomDisplayName(CommissionsForContract.Id, false);
				}

				return _ThisContract;
			}
		}

		public ContractCommissionWithToolbarCTRL(ContractVO CommissionsForContract)
		{
			// Assigned before InitializeComponents runs, because that method reads ThisContract,
			// which needs this value to load the contract.
			this.CommissionsForContract = CommissionsForContract;
			InitializeComponent();
			InitializeComponents();
		}

		private void InitializeComponents()
		{
			// In the designer, all session and service calls are skipped, so only the layout from
			// InitializeComponent is shown.
			if (IsDesignMode)
			{
				return;
			}

			tbmMain.ImageListSmall = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.CommonImageListSmall;

			// The toolbar comes from the designer file; tools are appended to it in the order of
			// the calls below, which fixes the button order.
			var tbBase = tbmMain.Toolbars["tbBase"];

			//choices of print template, existence of any print template
			bool print = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Print) ||
						 AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Export);

			// The template combo appears with either right, but each button needs its own right:
			// an Export-only user gets the combo and the PDF button, with no Print button.
			var pdfVisible = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Export);
			var printVisible = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Print);

			if (print)
			{
				var cmbPrintTemplate = new ComboBoxTool("tbMain_cmbPrintTemplate");
				cmbPrintTemplate.SharedProps.Width = 150;
				tbmMain.Tools.Add(cmbPrintTemplate);

				tbBase.Tools.AddTool("tbMain_cmbPrintTemplate");

				// This runs before ThisContract is first read further down, so it finds the cache
				// empty and leaves the combo empty; RefreshAfterSettingContract fills it later.
				LoadPrintTemplates();
			}

			if (printVisible)
			{
				// The LoadPrintTemplates call above ran before this button existed, so this button
				// stays enabled until the next LoadPrintTemplates call sets it by template count.
				addMenuItem(tbmMain, tbBase, "tbMain_Print", "Print", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Print.png")).SharedProps.Enabled = true;
			}

			if (pdfVisible)
			{
				addMenuItem(tbmMain, tbBase, "tbMain_ExportPDF", "Export PDF", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("print_PDF.png")).SharedProps.Enabled = true;
			}

			//data operations

			addMenuItem(tbmMain, tbBase, "tbData_ShowContractDetail", "Show Contract Detail...", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Preview.png"));
			// One Edit right gates all four commission tools, which is why later code checks
			// Tools.Exists before touching them.
			bool contractCommissionOperationsPossible = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Edit);

			if (contractCommissionOperationsPossible)
			{
				addMenuItem(tbmMain, tbBase, "tbData_Add", "Add", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Clone.png"));
				addMenuItem(tbmMain, tbBase, "tbData_Clone", "Clone", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Clone.png"));
				addMenuItem(tbmMain, tbBase, "tbData_Edit", "Edit", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Edit.png"));
				addMenuItem(tbmMain, tbBase, "tbData_Delete", "Delete", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Delete.png"));
			}

			addMenuItem(tbmMain, tbBase, "tbData_ExportGridToExcel", "Export", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));

			addMenuItem(tbmMain, tbBase, "tbData_Search", "Search", global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));

			// The column configuration chosen in this toolbar decides which columns RefreshData
			// requests, and its events are wired to grouping, filtering and re-searching.
			_contractConfigToolbar = new ColumnConfigToolbar(tbmMain, SearchConfigVO.ConfigKey.Contract, true, true, null, null, "ContractCommissionWithToolbarCTRL");
			_contractConfigToolbar.SelectedConfigChanged += ContractConfigToolbarOnSelectedConfigChanged;
			_contractConfigToolbar.FilteringChanged += ContractConfigToolbarOnFilteringChanged;
			_contractConfigToolbar.GrouppingChanged += ContractConfigToolbarOnGrouppingChanged;


			_contractConfigToolbar.FilteringEnabled = true;
			// Filtering is switched on, but its toggle is hidden from the user.
			_contractConfigToolbar.FilteringVisible = false;

			contractListCTRL1.OnSelectedChangedMessageHandler += ContractListCTRL1_OnSelectedChangedMessageHandler;
			contractListCTRL1.StateColorColumnKey = "Transaction_CONTRACT_STATE_KEY";

			// Reading ThisContract here first triggers the lazy service load; the detail control
			// starts disabled, and changes go through the toolbar dialog.
			contractCommissionDetailCTRL1.ThisContract = ThisContract;
			contractCommissionDetailCTRL1.SetEnabled(false);


			_dl = new GuiRequestor.DialogListener();
			// The handler is only stored here; each Add, Clone or Edit subscribes it, and the
			// completion handler unsubscribes it in its finally block.
			_dl.EventHandler = ContractCommissionDetail_DialogCompleted;
		}

		/// <summary>
		/// Reloadeaza/ actualizeaza contractul after assigning the parent contract <see cref="ThisContract"/>
		/// </summary>
		public void RefreshAfterSettingContract()
		{
			// Tests the cache field rather than the property, so it returns without reloading if
			// ThisContract has not been read yet.
			if (_ThisContract == null)
			{
				return;
			}


			LoadPrintTemplates();
			contractCommissionDetailCTRL1.ThisContract = ThisContract;
			if (tbmMain.Tools.Exists("tbData_Add"))
			{
				// Past the guard above, this always evaluates to true.
				tbmMain.Tools["tbData_Add"].SharedProps.Enabled = _ThisContract != null;
			}
		}

		private void ContractListCTRL1_OnSelectedChangedMessageHandler(object sender, EventArgs e)
		{
			RefreshDetail();
		}

		/// <summary>
		/// Returns currently selected contracttCommission in the grid
		/// </summary>
		private ContractCommissionDto GetContractCommissionFromActiveRow()
		{
			var grdVR = contractListCTRL1.GrdData;
			// Returns null when the active row's Transaction_ID text is not a GUID, and every
			// caller treats null as nothing to do; a found id is fetched fresh from the service,
			// so changing the result does not touch the grid data.
			if (!Guid.TryParse(grdVR.GetCellText(grdVR.ActiveRow, "Transaction_ID"), out var id))
			{
				return null;
			}

			return ContractService.GetContractCommission(id);
		}

		private void ContractConfigToolbarOnGrouppingChanged(object sender, CheckedEventArgs checkedEventArgs)
		{
			// Each toggle handler passes its new state together with the other toggle's current
			// state, so grouping and filtering are always applied together.
			contractListCTRL1.DoGrouping(_contractConfigToolbar.FilteringEnabled, checkedEventArgs.Checked);
		}

		private void ContractConfigToolbarOnFilteringChanged(object sender, CheckedEventArgs checkedEventArgs)
		{
			contractListCTRL1.DoFiltering(checkedEventArgs.Checked, _contractConfigToolbar.GrouppingEnabled);
		}

		private void ContractConfigToolbarOnSelectedConfigChanged(object sender, SelectedConfigChangedEventArgs selectedConfigChangedEventArgs)
		{
			// Only re-searches when the event asks for it; otherwise the new configuration waits
			// for Search.
			if (selectedConfigChangedEventArgs.RunSearch)
			{
				RefreshData();
			}
		}

		private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
		{
			// column-configuration analyse shortcut buttons handled already before
			if (e.Tool.Key.StartsWith("tbColumnConfig"))
			{
				return;
			}

			// Keys not listed here, such as the print combo, fall through without any action.
			switch (e.Tool.Key)
			{
				case "tbData_ShowContractDetail":
					contractListCTRL1.ShowContractFromColumn("Transaction_ID_CONTRACT");
					break;
				case "tbData_Add":
					// The token is renewed before subscribing, and the handler compares e.Token
					// with _dl.Token, so only the latest request's result is saved.
					_dl.NewToken();
					GuiRequestor.Instance.OnDialogCompletedMessageHandler += _dl.EventHandler;
					var primaryCurrency = CurrencyBO.getPrimaryCurrencyForDate(DateTime.Today);

					// Counts the pairs where the contract type is the source key against the pairs
					// where it is the profiting value. With pairs A→B, A→C and C→B, type A gives 2
					// against 0 and is the source, type B gives 0 against 2 and is profiting, and
					// type C ties at 1 against 1, which counts as the source.
					var contractIsSource = MS.CommissionSourceProfitingTypePairs.Count(kvp => ThisContract.Type.Key == kvp.Key) >= MS.CommissionSourceProfitingTypePairs.Count(kvp => ThisContract.Type.Key == kvp.Value);

					// The new entry starts at zero amounts with the manual-correction type and
					// today's date; Currency stays null when there is no primary currency for
					// today.
					GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.ContractCommissionDetail, _dl.Token, ThisContract, new ContractCommissionDto()
					{
						SourceContract = contractIsSource ? ThisContract : null,
						ProfitingContract = contractIsSource ? null : ThisContract,
						SystemCalculated = false, Amount = 0, CommissionBase = 0,
						Currency = primaryCurrency?.Code,
						CommissionType = ContractCommissionTypes.ET.FindByKey("MANUAL_CORRECTION"),
						Date = DateTime.Today
					});

					break;

				case "tbData_Clone":
					var contractCommissionDto = GetContractCommissionFromActiveRow();
					if (contractCommissionDto == null)
					{
						break;
					}

					_dl.NewToken();
					GuiRequestor.Instance.OnDialogCompletedMessageHandler += _dl.EventHandler;
					// Clearing Id and SystemCalculated means the copy no longer carries the source
					// row's id and is marked as not system calculated.
					contractCommissionDto.Id = Guid.Empty;
					contractCommissionDto.SystemCalculated = false;

					GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.ContractCommissionDetail, _dl.Token, ThisContract, contractCommissionDto);

					break;

				case "tbData_Edit":
					var dto = GetContractCommissionFromActiveRow();
					if (dto == null)
					{
						break;
					}

					_dl.NewToken();
					GuiRequestor.Instance.OnDialogCompletedMessageHandler += _dl.EventHandler;
					GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.ContractCommissionDetail, _dl.Token, ThisContract, dto);

					break;

				case "tbData_Delete":
					var contractCommissionDelete = GetContractCommissionFromActiveRow();
					if (contractCommissionDelete == null)
					{
						break;
					}

					// If the user declines, the switch is left and nothing is deleted.
					if (!StyledDialog.ConfirmDestructive(
						    this,
						    LocalizeKey("valCaptionConfirmDelete", "Confirm delete"),
						    LocalizeKey("valmsgDelConfirm", "Do you really want to remove this entry?"),
						    global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdDelete))
					{
						break;
					}

					ContractService.DeleteContractCommission(contractCommissionDelete.Id);

					// Clearing the active row makes RefreshData, which only sets ActiveRow when it
					// is null, select the first row again.
					contractListCTRL1.GrdData.ActiveRow = null;
					RefreshData();
					break;

				case "tbData_ExportGridToExcel":
					contractListCTRL1.ExportGridToExcel();
					break;

				case "tbData_Search":
					RefreshData();
					break;

				case "tbMain_Print":
					Print(false);
					break;

				case "tbMain_ExportPDF":
					Print(true);
					break;
			}
		}

		private void ContractCommissionDetail_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
		{
			try
			{
				// These early returns also run the finally block, so a completion with a foreign
				// or missing token still unsubscribes this handler.
				if (e == null || e.Token == null || !e.Token.Equals(_dl.Token))
				{
					return;
				}

				// A cancelled dialog, or one with no parameters, saves nothing.
				if (e.Parameters.Length == 0 || e.DialogResult != DialogResult.OK)
				{
					return;
				}

				var cc = e.Parameters[0] as ContractCommissionDto;

				ContractService.SaveContractCommission(cc);
				// An exception from the save is raised only after the finally block has
				// unsubscribed the handler.
				RefreshData();
			}
			finally
			{
				GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _dl.EventHandler;
			}
		}

		///<summary>
		/// Method refactored from BaseContracts - must do the search and fill the view
		///</summary>
		public void RefreshData()
		{
			var ds = new DataSet();
			// The outer finally restores the cursor and hides the busy indicator even when the
			// search throws.
			try
			{
				//--- presentation parameters to display search results correctly
				contractListCTRL1.PriCur = CurrencyBO.getPrimaryCurrencyForDate(DateTime.Today);
				// Today's primary and secondary currencies are set before filling the grid, so the
				// results are shown against them.
				contractListCTRL1.SecCur = CurrencyBO.getSecondaryCurrencyForDate(DateTime.Today);
				//--- presentation parameters

				GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
				Cursor = Cursors.WaitCursor;

				try
				{
					//configuration-based selection of fields:
					var config = new SearchConfigBO(_contractConfigToolbar.CurrentConfig);
					// Each list names the fields of one kind that the current column configuration
					// selects; the cost-centre list is read from a second SearchConfigBO built on
					// the same configuration.
					List<string> contractCols = config.getContractColumnList();
					List<string> coFieldCols = config.getCoFieldsColumnList();
					List<string> ParentIdCols = config.getCoFieldsParentColumnList();
					List<string> coStatesCols = config.getCoStatesColumnList();

					List<string> fullPersonnalDatafromDatabase = config.getPersonfromDatabaseColumnList();//this list is used to see if personal identifyers are radio box or included in the columns
					List<string> dynamicalUserDefinedFields = config.getDynFldColumnList();

					var pSearch = new PersonSearchWinClientVO();

					InstitutionSearchVO iSearch = new InstitutionSearchWinClientVO();
					var cSearch = new ContractSearchVO();

					// Limits the search to the commissions of this control's contract, sorted by
					// change date.
					cSearch.CommissionForContractId = CommissionsForContract.Id;
					cSearch.UserId = AppSession.Instance.DataOwnerUser.Values.Id;
					cSearch.SortByChangeDate = true;

					var filterByTag = AppSession.Instance.FilterByTag;
					ds = ContractBO.search(pSearch, iSearch, cSearch, null, false, contractCols, coFieldCols, DateTime.Today, coStatesCols, new SearchConfigBO(_contractConfigToolbar.CurrentConfig).getCoCostCentersColumnList(),
						AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().ParentContractDisplayNameQuery, ParentIdCols
						, fullPersonnalDatafromDatabase
						, dynamicalUserDefinedFields
						, filterByTag
					);

					contractListCTRL1.FillSearchedContractsValues(ds, _contractConfigToolbar.CurrentConfig);

					var grd = contractListCTRL1.GrdData;
					if (grd.ColumnExists("Transaction_CHANGEDATE"))
					{
						// Sorts ascending by change date, but only when the current configuration
						// includes that column.
						grd.SortBy("Transaction_CHANGEDATE", ListSortDirection.Ascending, true);
					}

					var rows = grd.Rows;
					// An existing active row is kept, otherwise the first row is selected; an
					// empty result leaves no row selected.
					if (grd.ActiveRow == null && rows.Count > 0)
					{
						grd.ActiveRow = rows[0];
					}

					var hasResults = (rows.Count > 0);
					// With zero rows, Show Contract Detail, Clone, Edit and Delete are disabled,
					// while Add depends only on the cached contract; Show Contract Detail needs no
					// Exists check because it is always added.
					tbmMain.Tools["tbData_ShowContractDetail"].SharedProps.Enabled = hasResults;
					if (tbmMain.Tools.Exists("tbData_Add"))
					{
						tbmMain.Tools["tbData_Add"].SharedProps.Enabled = _ThisContract != null;
					}

					if (tbmMain.Tools.Exists("tbData_Clone"))
					{
						tbmMain.Tools["tbData_Clone"].SharedProps.Enabled = hasResults && grd.ActiveRow != null;
					}

					if (tbmMain.Tools.Exists("tbData_Edit"))
					{
						tbmMain.Tools["tbData_Edit"].SharedProps.Enabled = hasResults && grd.ActiveRow != null;
					}

					if (tbmMain.Tools.Exists("tbData_Delete"))
					{
						tbmMain.Tools["tbData_Delete"].SharedProps.Enabled = hasResults && grd.ActiveRow != null;
					}
				}
				catch (InvalidArgumentException ian)
				{
					// For this exception the message is looked up by ParamName, and the grid
					// counter below is still refreshed, which does not happen for exceptions
					// caught by the outer handler.
					AppMessageBox.Show(LocalizationHelper.Instance.getResString(this, ian.ParamName, "Argument too long!"), ian.ParamName);
				}

				contractListCTRL1.GridCounter.RefreshLabels();
			}
			catch (Exception exc)
			{
				AppSession.showErrorMessage(exc);
			}
			finally
			{
				Cursor = Cursors.Default;
				GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
			}
		}


		private void RefreshDetail()
		{
			// Runs on every selection change; a null result clears the detail view.
			ContractCommissionDto dto = GetContractCommissionFromActiveRow();
			contractCommissionDetailCTRL1.ContractCommissionDto = dto;
		}

		private void tbmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
		{
			saveToolbarPositions(tbmMain, e);
		}

		/// <summary>
		/// Must be called in order to be configured only after setting parent contract
		/// </summary>
		public void LoadPrintTemplates()
		{
			// A new list is built on each call and replaces the combo contents, so the templates
			// always match the current contract's state and type.
			var cbPrintTemplateList = new ValueList();
			if (_ThisContract != null) //if there is a contract template is needed in those two tools
			{
				// Uses the ids of the user's Contracts roles with the View or Edit action,
				// together with the contract's state and type, to choose the templates.
				foreach (var template in ContractService.GetTemplatesForUserRightsAndState(AppSession.Instance.DataOwnerUser.Roles.Where(role =>
						         role.Definition.SectionType == SectionType.Contracts &&
						         (role.Definition.ActionType == ActionType.View || role.Definition.ActionType == ActionType.Edit)).Select(r => r.Id),
					         ThisContract.State.Id, ThisContract.Type.Id))
				{
					cbPrintTemplateList.ValueListItems.Add(template, template.Name);
				}
			}

			if (tbmMain.Tools.Exists("tbMain_cmbPrintTemplate")) //ugly but it works, this cannot be nested into prev if, cause it is done in the instatiatiing as well
			{
				((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).ValueList = cbPrintTemplateList;
				((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedIndex = cbPrintTemplateList.ValueListItems is { Count: > 0 } && MS.PreselectPrintTemplateInCombo ? 0 : -1;
			}

			if (tbmMain.Tools.Exists("tbMain_Print"))
			{
				// Print and PDF export are enabled only when at least one template is listed.
				tbmMain.Tools["tbMain_Print"].SharedProps.Enabled = cbPrintTemplateList.ValueListItems.Count > 0;
			}

			if (tbmMain.Tools.Exists("tbMain_ExportPDF"))
			{
				tbmMain.Tools["tbMain_ExportPDF"].SharedProps.Enabled = cbPrintTemplateList.ValueListItems.Count > 0;
			}
		}

		private void Print(bool pdf)
		{
			try
			{
				// With no template selected, nothing happens and no message is shown.
				if (((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem == null)
				{
					return;
				}

				var template = (ContractTemplateDto)((ValueListItem)((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem).DataValue;

				// The service returns the path of the produced file, which is then copied instead
				// of opened in place.
				var filename = ContractService.Print(ThisContract.Id, template.Id, pdf,false, null);

				// The copy is named "Co" plus the local time to the second, with the extension of
				// the produced file; when no export folder is set, the fixed root path is used.
				var targetFilename = Path.Combine(AppSession.Instance.SystemInfo.Values.ExportFolder ?? @"D:\", "Co" + DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetExtension(filename));
				File.Copy(filename, targetFilename);

				CommonGuiServices.SaveToHiddenFolder(targetFilename);
				// The copy is first passed to SaveToHiddenFolder and then opened through the
				// shell.
				ShellHelper.OpenFile(targetFilename);
			}
			catch (Exception exc)
			{
				AppSession.showErrorMessage(exc);
			}
		}
	}
}
