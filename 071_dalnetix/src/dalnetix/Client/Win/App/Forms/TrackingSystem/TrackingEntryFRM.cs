/*
 * A tracking-entry form that lets a user pick a car and a tracking period, and shows the selected
 * diary in a grid and a set of tabs. The constructor builds the controls. InitializeForm then
 * takes the session user objects, loads periods and cars, and refreshes the view. Permission
 * properties all go through the data-owner user and return false when it is missing. Diary status
 * flags are read from SelectedDiary. Changes in the balance control re-gate the tabs on the end
 * tank volume and start an expense-diary update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Profiles;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.App.Controls.Tracking;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace dalnetix.Client.Win.App.Forms.TrackingSystem
{
	public partial class TrackingEntryFRM : TelsaVio.Client.Win.Base.Services.AppBaseForm
	{
		/// <summary>
		/// Read by the IsInRole properties; while it is null every one of them returns false.
		/// </summary>
		private UserBO _dataOwnerUser;

		private UserVO _currentUser = null;

		private Dictionary<string, UltraDropDown> _dropdownDict = new Dictionary<string, UltraDropDown>();
		private DataSet _ds;
		private bool _dontLoadPeriod;
		private bool _changingCellValue;
		private TrackingConfigBO _trackingConfig = new TrackingConfigBO();
		private bool _usingDropDownDataSet;
		private bool _toolbarIsVisible = true;

		bool _nonCalculatedValueHasChanged = false;
		/// <summary>
		/// EditingOwnCar compares the selected car's Id against the cars in this list.
		/// </summary>
		private List<CarAndDriverVO> _ownList = new List<CarAndDriverVO>();
		/// <summary>
		/// Read from the module setting during InitializeComponents; the tab with this key is
		/// selected at startup only if it is enabled by then.
		/// </summary>
		private string defaultTabKey;
		/// <summary>
		/// When true, RefreshTabState keeps every tab except the balance tab disabled until the
		/// diary has an end tank volume above zero.
		/// </summary>
		private bool isTankEndVolumeMandatory;
		/// <summary>
		/// Used as a one-shot delay: timer_Tick stops it before doing work, so each Start gives one
		/// expense-diary update 2000 ms later.
		/// </summary>
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		private object updateExpenseDiaryLock = new object();
		private TrackingDiaryVO _selectedDiary;
		private const string fileBackupData = "TM_dataRestore.xml";

		private IContainer components;
		private UltraComboEditor lstPeriodType;
		private ImprovedPanelCTRL panBasic;
		private ComboBox lstPeriod;
		private UltraLabel lblBannerSearchTM;
		private UltraPictureBox picBoxBasic;
		private UltraComboEditor cboPeriod;
		private UltraComboEditor cboCar;
		private MultiSortGrid grdData;
		private ImprovedPanelCTRL panelData;
		private UltraTabControl ultraTabControl1;
		private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private UltraTabPageControl ultraTabPageControl1;
		private UltraTabPageControl ultraTabPageControl2;
		private UltraToolbarsDockArea _panelData_Toolbars_Dock_Area_Left;
		private UltraToolbarsManager tbmData;
		private UltraToolbarsDockArea _panelData_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _panelData_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _panelData_Toolbars_Dock_Area_Bottom;
		private UltraLabel txtPeriodInfo;
		private TrackingStatisticsControlsCTRL trackingStatisticsControlsCTRL1;
		private UltraCalcManager ultraCalcManager1;
		private UltraLabel txtPeriodStatus;
		private UltraTabPageControl ultraTabPageControl3;
		private UltraTabPageControl ultraTabPageControl4;
		private TrackingBalanceCTRL trackingBalanceCTRL1;
		private CarInfoCTRL carInfoCTRL1;
		private UltraButton cmdReviewDiary;
		private UltraButton cmdCloseDiary;
		private UltraTabPageControl ultraTabPageControl5;
		private UserProfilesListerViewCTRL carProfilesListerView;
		private UltraTabPageControl ultraTabPageControl6;
		private UserProfilesListerViewCTRL userCarPeriodProfListView;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UserBO DataOwnerUserBO
		{
			get
			{
				return _dataOwnerUser;
			}
			set
			{
				_dataOwnerUser = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UserVO CurrentUserVO
		{
			get
			{
				return _currentUser;
			}
			set
			{
				_currentUser = value;
			}
		}


		public bool IsInRoleEditStartVolume
		{
			get
			{
				if (DataOwnerUserBO == null)
					return false;
				return DataOwnerUserBO.IsInRole(ApplicationType.WinClient, SectionType.TrackingSystem, ActionType.atEditStartVolume, ApplicationInstanceType.None);
			}
		}
		public bool IsInRoleEditEndVolume
		{
			get
			{
				if (DataOwnerUserBO == null)
					return false;
				return DataOwnerUserBO.IsInRole(ApplicationType.WinClient, SectionType.TrackingSystem, ActionType.atEditEndVolume, ApplicationInstanceType.None);
			}
		}

		/// <summary>
		/// Finds the edit-end-volume role on the session's data-owner user, lists the users that
		/// role owns, and returns true if any of them has the Id of the selected car's user.
		/// </summary>
		public bool IAmEditEndVolumeDataOwner
		{
			get
			{
				return DataOwnersBO.ListDataOwnerUsersForRole(AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.TrackingSystem, ActionType.atEditEndVolume, ApplicationInstanceType.None), AppSession.Instance.DataOwnerUser.Values).Any(r => r.Id == SelectedCarAndDriver.User.Id);
			}
		}
		public bool IAmEditStartVolumeDataOwner
		{
			get
			{
				return DataOwnersBO.ListDataOwnerUsersForRole(AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.TrackingSystem, ActionType.atEditStartVolume, ApplicationInstanceType.None), AppSession.Instance.DataOwnerUser.Values).Any(r => r.Id == SelectedCarAndDriver.User.Id);
			}
		}

		public bool IsInRoleTrackingSystemEdit
		{
			get
			{
				if (DataOwnerUserBO == null)
					return false;
				return DataOwnerUserBO.IsInRole(ApplicationType.WinClient, SectionType.TrackingSystem, ActionType.Edit, ApplicationInstanceType.None);
			}
		}


		public bool IsInRoleTrackingSystemSupervisor
		{
			get
			{
				if (DataOwnerUserBO == null)
					return false;
				return DataOwnerUserBO.IsInRole(ApplicationType.WinClient, SectionType.TrackingSystem, ActionType.atSupervisor, ApplicationInstanceType.None);
			}
		}

		/// <summary>
		/// The designer's InitializeComponent must run first, because InitializeComponents
		/// configures and subscribes to controls created there.
		/// </summary>
		public TrackingEntryFRM()
		{
			InitializeComponent();
			InitializeComponents();
		}

		/// <summary>
		/// The car is carried in the combo item's Tag; the "as" cast yields null when the tag holds
		/// some other type.
		/// </summary>
		public CarAndDriverVO SelectedCarAndDriver
		{
			get
			{
				if (cboCar.SelectedItem == null)
					return null;
				else
					return ((ValueListItem)cboCar.SelectedItem).Tag as CarAndDriverVO;
			}
		}

		/// <summary>
		/// Unlike SelectedCarAndDriver, this uses a hard cast, so every period item's Tag is
		/// expected to be a TrackingPeriodVO.
		/// </summary>
		public TrackingPeriodVO SelectedPeriod
		{
			get
			{
				if (cboPeriod.SelectedItem != null)
					return (TrackingPeriodVO)((ValueListItem)cboPeriod.SelectedItem).Tag;
				else
					return null;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TrackingDiaryVO SelectedDiary
		{
			get
			{
				return _selectedDiary;
			}
			set
			{
				_selectedDiary = value;
			}
		}

		/// <summary>
		/// With no diary selected, the null-conditional comparison is false, so this and the other
		/// two status properties all return false.
		/// </summary>
		public bool IsDiaryOpen
		{
			get
			{
				return SelectedDiary?.Status == TrackingDiaryVO.DiaryStatus.Open;
			}
		}

		public bool IsDiaryCompleted
		{
			get
			{
				return SelectedDiary?.Status == TrackingDiaryVO.DiaryStatus.Completed;
			}
		}

		public bool IsDiaryReviewed
		{
			get
			{
				return SelectedDiary?.Status == TrackingDiaryVO.DiaryStatus.Reviewed;
			}
		}

		/// <summary>
		/// True only when both diaries exist and share an Id; loadPeriods clears
		/// FirstCompletedDiary, so this is false right after a period reload.
		/// </summary>
		public bool IsFirstCompletedDiary
		{
			get
			{
				var firstCompleted = FirstCompletedDiary;
				var selected = SelectedDiary;
				return firstCompleted != null && selected != null && selected.Id.Equals(firstCompleted.Id);
			}
		}

		/// <summary>
		/// Returns false when no car is selected or the selection has no car; entries in _ownList
		/// with a null Car are skipped.
		/// </summary>
		public bool EditingOwnCar
		{
			get
			{
				CarVO car = null;
				if (SelectedCarAndDriver != null)
					car = SelectedCarAndDriver.Car;
				if (car == null)
					return false;
				foreach (var cd in _ownList)
				{
					if (cd.Car != null)
						if (cd.Car.Id.Equals(car.Id))
							return true;
				}
				return false;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TrackingDiaryVO FirstCompletedDiary { get; set; }

		/// <summary>
		/// Parameters are matched by type, so a later UserVO or UserBO overwrites an earlier one
		/// and other types are ignored; data loads only after both are taken.
		/// </summary>
		public override void InitializeForm(params object[] parameters)
		{
			foreach (var parameter in parameters)
			{
				if (parameter is UserVO)
					CurrentUserVO = parameter as UserVO;
				else if (parameter is UserBO)
					DataOwnerUserBO = parameter as UserBO;
			}
			loadDataAndRefresh();
		}
		/// <summary>
		/// _dontLoadPeriod is true only while loadData runs, so combo changes made during the load
		/// happen with the flag set; refreshData runs after it is cleared.
		/// </summary>
		private void loadDataAndRefresh()
		{
			_dontLoadPeriod = true;
			loadData();
			_dontLoadPeriod = false;
			refreshData();
		}
		private void InitializeComponents()
		{
			InitializeToolbars();
			LocalizeForm();

			// The module setting is fetched twice, once for each value.
			defaultTabKey = AppSession.Instance.GetModuleSetting<TrackingDiaryModuleSetting>().DefaultTabKey;
			isTankEndVolumeMandatory = AppSession.Instance.GetModuleSetting<TrackingDiaryModuleSetting>().IsPositiveTankVolumeRequired;


			// The grid must be bound to the calc manager before its formula error events can
			// report grid formulas.
			grdData.CalcManager = ultraCalcManager1;
			ultraCalcManager1.FormulaCircularityError += new Infragistics.Win.UltraWinCalcManager.FormulaCircularityErrorEventHandler(calcManager_FormulaCircularityError);
			ultraCalcManager1.FormulaCalculationError += new Infragistics.Win.UltraWinCalcManager.FormulaCalculationErrorEventHandler(calcManager_FormulaCalculationError);
			ultraCalcManager1.FormulaReferenceError += new Infragistics.Win.UltraWinCalcManager.FormulaCalculationErrorEventHandler(calcManager_FormulaReferenceError);
			ultraCalcManager1.FormulaSyntaxError += new Infragistics.Win.UltraWinCalcManager.FormulaSyntaxErrorEventHandler(calcManager_FormulaSyntaxError);

			welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);

			cmdReviewDiary.Text = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "cmdReviewDiary", cmdReviewDiary.Text);
			grdData.DisplayLayout.GroupByBox.Prompt = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "GridGroupByBoxPrompt", grdData.DisplayLayout.GroupByBox.Prompt);
			txtPeriodStatus.Text = "";
			txtPeriodInfo.Text = "";
			lblBannerSearchTM.Text = LocalizeKey("lblBannerSearchTM", lblBannerSearchTM.Text);

			// Combo handlers are attached after localization, so setting control texts here does
			// not fire them.
			cboCar.ValueChanged += new EventHandler(cboCar_ValueChanged);
			cboPeriod.ValueChanged += new EventHandler(cboPeriod_ValueChanged);
			GlobalEvents.Instance.OnTrackingDiaryChangedMessageHandler += GlobalEvents_Instance_OnTrackingDiaryChangedMessageHandler;
			// Both global events are subscribed here; a diary-reopened event reloads the period
			// list.
			GlobalEvents.Instance.DiaryReopened += Instance_DiaryReopened;
			Icon = dalnetix.Client.Win.SharedResources.ImageListFRM.GetIcon(dalnetix.Client.Win.SharedResources.ImageListFRM.Icons.TD);
			loadToolbarPositions(tbmData);
			// The tab state is computed before the default tab is chosen, so a default tab
			// disabled by the tank-volume rule is skipped.
			RefreshTabState();
			if (!string.IsNullOrEmpty(defaultTabKey))
			{
				foreach (var ut in ultraTabControl1.Tabs)
				{
					if (ut.Key == defaultTabKey && ut.Enabled)
					{
						ultraTabControl1.SelectedTab = ut;
						break;
					}
				}
			}

			trackingBalanceCTRL1.OnDataChanged += trackingBalanceCTRL1_OnDataChanged;

			// 2000 ms delay between a balance change and the expense-diary update.
			timer.Interval = 2000;
			timer.Tick += timer_Tick;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// Stopping first keeps the timer from ticking again while the update runs.
			timer.Stop();
			UpdateExpenseDiaryInternal();
		}

		private void trackingBalanceCTRL1_OnDataChanged(object sender, EventArgs e)
		{
			// Tabs are re-gated first because the change may have just filled or cleared the end
			// tank volume.
			RefreshTabState();
			UpdateExpenseDiary();
		}

		/// <summary>
		/// Example: with the setting on, an EndTankVolume of null or 0 disables all other tabs and
		/// selects "TrackingBalance", while 12.5 enables them; with the setting off or no diary,
		/// tab states are left unchanged.
		/// </summary>
		private void RefreshTabState()
		{
			if (isTankEndVolumeMandatory && trackingBalanceCTRL1.Diary != null)
			{
				var volumeFilled = trackingBalanceCTRL1.Diary.Values.EndTankVolume.HasValue && trackingBalanceCTRL1.Diary.Values.EndTankVolume.Value > 0;
				foreach (var ut in ultraTabControl1.Tabs)
				{
					if (ut.Key != "TrackingBalance")
						ut.Enabled = volumeFilled;
					else if (!volumeFilled)
						ultraTabControl1.SelectedTab = ut;

				}
			}
		}

		private void InitializeToolbars()
		{
			tbmData.ImageListSmall = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.CommonImageListSmall;

			// Tools are created on the manager and then placed on "tbarData"; the export combo and
			// button are added only for users with the Export role.
			tbmData.Toolbars.AddToolbar("tbarData");
			addMenuItem(tbmData, tbmData.Toolbars["tbarData"], "tbData_Refresh", "Refresh", dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("refresh.png"));

			if (AppSession.Instance.IsUserInRole(SectionType.TrackingSystem, ActionType.Export))
			{
				ComboBoxTool cmbMonthExport = new ComboBoxTool("tbMain_cmbMonthExport");
				cmbMonthExport.SharedProps.Width = 150;
				tbmData.Tools.Add(cmbMonthExport);
				tbmData.Toolbars["tbarData"].Tools.AddTool("tbMain_cmbMonthExport");
			}
			if (AppSession.Instance.IsUserInRole(SectionType.TrackingSystem, ActionType.Export))
			{
				addMenuItem(tbmData, tbmData.Toolbars["tbarData"], "tbData_Export", "Export", dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));

				tbmData.Toolbars["tbarData"].Tools["tbData_Refresh"].InstanceProps.Caption = LocalizeKey("toolRefresh",
					tbmData.Toolbars["tbarData"].Tools["tbData_Refresh"].InstanceProps.Caption);
				tbmData.Toolbars["tbarData"].Tools["tbData_Export"].InstanceProps.Caption = LocalizeKey("toolExport",
					tbmData.Toolbars["tbarData"].Tools["tbData_Export"].InstanceProps.Caption);
			}
			// Docked in row 0, column 1, so it sits beside "tbarData" on the same row.
			tbmData.Toolbars.AddToolbar("tbarDefaults");
			tbmData.Toolbars["tbarDefaults"].DockedRow = 0;
			tbmData.Toolbars["tbarDefaults"].DockedColumn = 1;
		}

		private void LocalizeForm()
		{
			localizeFormControls(this);
			this.Text = LocalizeKey("frmTrackingEntry",
				"Tracking Entry");
			lblBannerSearchTM.Text = LocalizeKey("frmTrackingEntry", "Tracking Entry");
			// The resource key is "tab" plus the tab key, for example "tabTrackingBalance"; the
			// current tab text is the fallback.
			foreach (var ut in ultraTabControl1.Tabs)
				ut.Text = this.LocalizeKey(String.Format("tab{0}", ut.Key), ut.Text);

		}


		private void Instance_DiaryReopened(object sender, EventArgs e)
		{
			// Invoke runs loadPeriods on the form's UI thread and blocks the caller until it
			// finishes.
			this.Invoke(new MethodInvoker(loadPeriods));
		}

		/// <summary>
		/// Periods load before cars. An exception from loadCars or the startup check skips the
		/// steps after it and shows the error; loadPeriods handles its own errors.
		/// </summary>
		public void loadData()
		{
			try
			{
				loadPeriods();
				loadCars();
				TrackingDiaryAppStartupChecker.OnAppStartupCheckEvent(null);
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}
		private void loadPeriods()
		{
			try
			{
				var selectedPeriodValueListItem = (ValueListItem)null;
				// The old selection is captured before Clear, so it can be matched again by Id
				// after the reload.
				ValueListItem oldSelectedItem = cboPeriod.SelectedItem;
				cboPeriod.Items.Clear();
				List<TrackingPeriodVO> periods = TrackingPeriodBO.list();
				// Reset on every reload, so IsFirstCompletedDiary is false until this is assigned
				// again.
				FirstCompletedDiary = null;
				foreach (TrackingPeriodVO period in periods)
				{
					ValueListItem item = cboPeriod.Items.Add(period.Id, period.Title);
					item.Tag = period;
					// Picks the first period in list order that has started and is still open. A
					// period that began last week and closes next week qualifies; one whose
					// DateClose is today does not, because the check is strictly later.
					if (selectedPeriodValueListItem == null)
						if (period.DateClose > DateTime.Now.Date)
							if (period.Period.DateFrom <= DateTime.Now.Date)
								selectedPeriodValueListItem = item;
				}
				// The previous period is restored by Id. If no reloaded period has that Id,
				// nothing is assigned.
				if (oldSelectedItem != null)
				{
					foreach (ValueListItem item in cboPeriod.Items)
					{
						if (((TrackingPeriodVO)item.Tag).Id.Equals(((TrackingPeriodVO)oldSelectedItem.Tag).Id))
						{
							cboPeriod.SelectedItem = item;
							break;
						}
					}
				}
				else
				{
					// With no earlier selection, the current period wins; otherwise the last
					// listed period is selected, and an empty list selects nothing.
					if (cboPeriod.Items.Count > 0)
						cboPeriod.SelectedItem = selectedPeriodValueListItem != null ? selectedPeriodValueListItem : cboPeriod.Items[cboPeriod.Items.Count - 1];
				}
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}
	}
}
