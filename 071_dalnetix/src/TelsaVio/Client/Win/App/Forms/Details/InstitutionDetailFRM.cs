/*
 * Shows one institution in a form made of a header view, a right-hand panel (target groups,
 * activity info, ratings, current discounts) and a tab control whose many tabs each host a list,
 * grid or hosted WPF view. The constructor runs the designer layout and then InitializeComponents,
 * which localizes tab captions, hides tabs by role and module setting, builds the toolbars and
 * creates the gross-to-net, issues and contracts modules. Assigning Institution stores the
 * business object and runs refreshData, which loads it and fills the header, the right panel and
 * the cheaper visible tabs. Heavier tabs load only when selected, through
 * tabData_SelectedTabChanged, and several of them keep a boolean in the control's Tag so that they
 * load once. Attachment control events write attachment records back and update the count in the
 * tab caption, and closing the form saves contact hours and can cancel the close.
 */
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelsaVio.Client.Win.App.Objects;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using System.Drawing;
using System.Windows.Forms;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;
using Dalnetix.Common.Service.Contract;
using welvolor.Common.Utils;
using Dalnetix.Security.Service.Contract;

namespace TelsaVio.Client.Win.App.Forms.Details
{
	public partial class InstitutionDetailFRM : AppBaseForm, welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector
	{
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panLeft;
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panRight;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;
		/// <summary>
		/// Tabs are looked up everywhere by the string keys assigned in InitializeComponent, such
		/// as "tabNotes" or "tabSalesData"; renaming a key there breaks every lookup by that name.
		/// </summary>
		private Infragistics.Win.UltraWinTabControl.UltraTabControl tabData;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private TelsaVio.Client.Win.App.Controls.PersonListCTRL personListMain;
		/// <summary>
		/// Created on first need by InitializeActivities and placed on ultraTabPageControl1, which
		/// the designer leaves empty.
		/// </summary>
		private TelsaVio.Client.Win.App.Controls.Activity.ActivityForObjectListCTRL activitiesList;
		private TelsaVio.Client.Win.App.Controls.Activity.ActivityForObjectInfoCTRL actInfoForPerson;
		private welvolor.dalnetix.Client.Win.App.Controls.TargetGroupListCTRL targetGroupListCTRL;
		private Infragistics.Win.Misc.UltraGroupBox grpDiscounts;
		private TelsaVio.Client.Win.App.Controls.Listers.InstitutionListerViewCTRL instViewMain;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
		private TelsaVio.Client.Win.App.Controls.ContactHoursEntryCTRL instContactHoursMain;
		private TelsaVio.Client.Win.App.Controls.Listers.NoteListerCTRL noteLister;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
		private welvolor.dalnetix.Client.Win.App.Controls.RatingsGridCTRL grdRatings;
		/// <summary>
		/// Bound in refreshData to the discounts valid today; hidden together with grpDiscounts
		/// when none are valid.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid grdDiscounts;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
		/// <summary>
		/// Created on first need by InitializeSalesData; until then it is null, and
		/// SalesDataSearchConfig and refreshSalesData depend on that.
		/// </summary>
		private TelsaVio.Client.Win.App.Forms.SalesData.InstitutionSalesDataFRM institutionSalesDataFRM1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
		private TelsaVio.Client.Win.App.Controls.InstitutionListCTRL institutionListCTRLProvider;
		private TelsaVio.Client.Win.App.Controls.InstitutionListCTRL institutionListCTRLChain;
		private welvolor.dalnetix.Client.Win.App.Controls.Finance.FinanceSearchCTRL financeSearchCTRL;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
		private TelsaVio.Client.Win.App.Controls.InstitutionUnitListCTRL institutionUnitListMain;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl10;
		private dalnetix.Client.Win.App.Controls.Listers.CatchmentPharmacyCTRL catchmentPharmacyCTRL1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl11;
		private welvolor.dalnetix.Client.Win.App.Controls.RichUltraGridCTRL whDataGrid;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl22;
		private TelsaVio.Client.Win.App.Controls.Activity.ActivityForObjectListCTRL personsActivitiesList;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl23;
		private welvolor.dalnetix.Client.Win.App.Controls.RichUltraGridCTRL grdTO;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl24;
		private System.Windows.Forms.Integration.ElementHost elementHost1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl26;
		private dalnetix.Client.Win.App.Controls.Listers.CooperativePharmacyCTRL cooperativeInstitutionCTRL1;
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL AppBaseUserControl_Fill_Panel;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl21;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl25;
		private System.Windows.Forms.Integration.ElementHost ehSdpMapping;
		private System.Windows.Forms.Integration.ElementHost ehHistory;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl27;
		private welvolor.dalnetix.Client.Win.Base.Controls.MapViewerCTRL mapViewer;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl28;
		private System.Windows.Forms.Integration.ElementHost relationHost;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl29;
		private TelsaVio.Client.Win.App.Controls.Listers.NoteListerCTRL goalLister;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl15;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl16;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl17;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl18;
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panContracts;
		private System.Windows.Forms.Panel panel1;
		private dalnetix.Client.Win.Base.Controls.Report.RSReportWinDropDownCTRL rsReportWinDropDownCTRL1;
		private dalnetix.Client.Win.Base.Controls.Report.DashBoardPanelCTRL dashBoardPanelCtrl;
		private Infragistics.Win.Misc.UltraPanel panel1_Fill_Panel;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmAttachment;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Top;
		private welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL attachmentCTRL1;
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL panProfiles;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmProfiles;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl12;
		/// <summary>
		/// Only created in InitializeComponents when the user has the ViewContracts role, so every
		/// use checks it for null first.
		/// </summary>
		private welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.ContractListWithToolbarCTRL contractListWithToolbarCTRL1;
		private Infragistics.Win.Misc.UltraSplitter ultraSplitter1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl30;
		private System.Windows.Forms.Integration.ElementHost relationHostMessages;

		/// <summary>
		/// Used by InitializeSalesData to decide whether the data owner owns one of the
		/// institution's chains; the attribute names the service object it is bound to.
		/// </summary>
		[WinClient.Core.SpringObject("SecurityService")]
		private ISecurityService _securityService;

	    /// <summary>
	    /// Supplies the chains the institution belongs to on a given date, for the sales data
	    /// check.
	    /// </summary>
	    [WinClient.Core.SpringObject("MaintainDistributorService")]
	    private Dalnetix.TOrder.Service.Contract.IMaintainDistributorService _distributorService;

		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl13;
		/// <summary>
		/// Created only when the user may view gross-to-net; it stays null otherwise, which is why
		/// Dispose uses ?. and refreshData repeats the role check before using it.
		/// </summary>
		private Dalnetix.Client.Win.GrossToNet.GrossToNetListModule _GrossToNetSearchForm;
		/// <summary>
		/// Created only when the user may view issues; null otherwise, with the same guards as the
		/// gross-to-net module.
		/// </summary>
		private Dalnetix.Client.Win.Issues.IssueListModule _IssueSearchForm;
		// Set once grpDiscounts is hidden and panRight has lost its 300 pixels.
		private bool _discountsHidden;

        /// <summary>
        /// Write-only; the value goes straight to the sales data control and is not kept, so a
        /// value set before InitializeSalesData has created that control has no effect.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataSearchDto SalesDataSearchConfig
        {
            set
            {
                if (institutionSalesDataFRM1 != null)
                {
                    institutionSalesDataFRM1.SearchVO = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InstitutionBO Institution
	    {
	        get => _instBO;
	        // Every assignment, including the reload in refreshInstitutionDetail, runs a full
	        // refreshData; since refreshData is async void, the setter returns before awaited
	        // steps such as the map load finish.
	        set
	        {
	            _instBO = value;
	            refreshData();
	        }
	    }

	    /// <summary>
	    /// Starts as an empty business object, not null, so code that runs during construction
	    /// (such as the toolbar links) reads this empty object rather than the one assigned later.
	    /// </summary>
	    private InstitutionBO _instBO = new InstitutionBO();

		public InstitutionDetailFRM()
		{
			// Designer layout must come first: InitializeComponents reads tabs and controls that
			// only exist after it.
			InitializeComponent();
			InitializeComponents();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // These modules are not placed in the components container, so they are disposed
                // here by hand; they are null when the role check skipped creating them.
                _GrossToNetSearchForm?.Dispose();
				_IssueSearchForm?.Dispose();
            }

            base.Dispose(disposing);
        }


		/// <summary>
		/// Fills the form from _instBO; any exception in a step is shown to the user and ends the
		/// remaining steps, since the whole body shares one try block.
		/// </summary>
		private async void refreshData()
		{
			try
			{
				if (_instBO == null)
					return;

				// Values must be loaded before anything below reads them.
				_instBO.ensureLoaded();
				Text = _instBO.Values.SortName;

				// Pushes the current business object into the header view; without the reload flag
				// it does not touch Institution, so it does not re-enter this method.
				refreshInstitutionDetail();
				actInfoForPerson.refreshData(AppSession.Instance.DataOwnerUser.Values, _instBO.Values);
				targetGroupListCTRL.refreshData(_instBO, AppSession.Instance.DataOwnerUser.Values);
				// Started without awaiting, so the person list fills in while the rest of this
				// method runs.
				refreshPersons();
				refreshRatings();
				// Only the edit rights are set here; the notes themselves load when the tab is
				// first selected.
				if (tabData.Tabs["tabNotes"].Visible)
					noteLister.CanEditNotes = AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.EditNotes);
				if (tabData.Tabs["tabGoals"].Visible)
					goalLister.CanEditNotes = AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.WinAddGoalNote);
				// Loads only once per Tag flag; saveData clears the flag after a saved change so
				// the next call reloads.
				if (tabData.Tabs["tabSchedule"].Visible)
					refreshContactHours();
				if (tabData.Tabs["tabCatchmentDoctor"].Visible)
					catchmentPharmacyCTRL1.RefreshData(Institution.Values);
				if (tabData.Tabs["tabCooperativeInstitution"].Visible)
					RefreshCooperativeInstitution();
				if (tabData.Tabs["tabWarehouse"].Visible)
					RefreshWarehouse();
				// Does nothing when the profiles tab is hidden; otherwise builds the profile view
				// once and reinitializes it on later calls.
				reloadProfiles();
				// Decides the activities tab by role and creates its list control; activities
				// themselves load on tab selection.
				InitializeActivities();
				InitializeSalesData();
				// A VDL value and the sales data view role are both needed; a null VDL hides the
				// tab whatever the role.
				tabData.Tabs["tabSalesDiscount"].Visible = Institution.Values.VDL.HasValue 
					&& AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.View);
				if (tabData.Tabs["tabSalesDiscount"].Visible)
				{
					// A fresh discount view is built on every refresh and replaces the previous
					// child of the host.
					dalnetix.Client.Smart.Views.SalesData.InstitutionDiscountListControl discontList = new dalnetix.Client.Smart.Views.SalesData.InstitutionDiscountListControl();
					discontList.InitializeControl(this.Institution.Values);
					this.elementHost1.Child = discontList;
					// Keeps discounts whose range covers today inclusively: with today the 10th, a
					// discount valid from the 1st to the 10th stays and one ending on the 9th is
					// dropped.
					this.grdDiscounts.DataSource = SalesDiscountBO.ListForInstitution(this.Institution.Values.Id).Where(p => p.ValidFrom <= DateTime.Now.Date && p.ValidTo >= DateTime.Now.Date).ToList();
					// With no current discount the group box is hidden and the right panel shrinks
					// by 300, which is the designer width of grpDiscounts, once only.
					if (this.grdDiscounts.DataSource == null || ((List<SalesDiscountDTO>)this.grdDiscounts.DataSource).Count() == 0)
					{
						this.grpDiscounts.Visible = false;
						// Example: panRight starts at its designer width of 670; the first refresh
						// with no discounts sets it to 370, a second such refresh leaves it at
						// 370, and a later refresh with discounts brings it back to 670.
						if (!this._discountsHidden)
							this.panRight.Width -= 300;
						this._discountsHidden = true;
					}
					else
					{
						if (this._discountsHidden)
						{
							this.grpDiscounts.Visible = true;
							this.panRight.Width += 300;
							this._discountsHidden = false;
						}
						// The column keys must match the properties of SalesDiscountDTO; the
						// layout is only set when the list has rows.
						grdDiscounts.DisplayLayout.Bands[0].Columns["Id"].Hidden = true;
						grdDiscounts.DisplayLayout.Bands[0].Columns["ValidFrom"].Hidden = true;
						grdDiscounts.DisplayLayout.Bands[0].Columns["ValidTo"].Hidden = true;
						grdDiscounts.DisplayLayout.Bands[0].Columns["Price"].Width = 50;
						grdDiscounts.DisplayLayout.Bands[0].Columns["ProductGroupName"].Width = 150;
						grdDiscounts.DisplayLayout.Bands[0].Columns["DynFieldName"].Width = 75;
						grdDiscounts.DisplayLayout.Bands[0].Columns["DynFieldValue"].Width = 75;
						grdDiscounts.DisplayLayout.Bands[0].Columns["Percentage"].Width = 50;
					}
				}
                else
                {
					// Without the sales discount tab the discount box is hidden too, under the
					// same once-only width rule as above.
					this.grpDiscounts.Visible = false;
					if (!this._discountsHidden)
						this.panRight.Width -= 300;
					this._discountsHidden = true;
				}
				// The SDP mapping tab depends only on the chain configuration role; when shown, a
				// new mapping view is built on each refresh.
				tabData.Tabs["tabSdpMapping"].Visible = AppSession.Instance.IsUserInRole(SectionType.SChainLogin,
                    ActionType.ConfigChain);
                if (tabData.Tabs["tabSdpMapping"].Visible)
                {
                    dalnetix.Client.Smart.Views.Details.DistributorMappingView view
                        = new dalnetix.Client.Smart.Views.Details.DistributorMappingView();
                    view.ViewModel.Institution = Institution.Values;
                    this.ehSdpMapping.Child = view;
                }
                // The history tab's visibility is fixed in InitializeComponents; here only its
                // view is rebuilt for the current institution.
                if (tabData.Tabs["tabHistory"].Visible)
                {
                    dalnetix.Client.Smart.Views.Details.HistoryView view
                        = new dalnetix.Client.Smart.Views.Details.HistoryView();
                    view.ViewModel.ValueObject = Institution.Values;
                    this.ehHistory.Child = view;
                }

                // A chain member gets a tab listing its providers, a chain provider gets a tab
                // listing its members; an institution can show both.
                this.tabData.Tabs["tabProvider"].Visible = _instBO.Values.IsChainMember;
				this.tabData.Tabs["tabChain"].Visible = _instBO.Values.IsChainProvider;
				if (this.tabData.Tabs["tabProvider"].Visible)
					institutionListCTRLProvider.Institutions = _instBO.Values.ChainProviders;
				if (this.tabData.Tabs["tabChain"].Visible)
					institutionListCTRLChain.Institutions = _instBO.Values.ChainMembers;
				// With the module setting on, the departments tab appears only when the unit list
				// is not empty; with it off, the tab keeps its designed visibility.
				if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowDepartmentTab)
				{
					refreshInstitutionUnits();
					this.tabData.Tabs["tabDepartments"].Visible = !this.institutionUnitListMain.IsEmpty;
				}
				if (this.tabData.Tabs["tabMap"].Visible)
				{
					// Awaited, so the steps below run only after the map has loaded; if loading
					// fails the catch shows the error and the steps below are skipped.
					await this.mapViewer.LoadMap(this.Institution.Values.DisplayName, this.Institution.Values.Address,
						AppSession.Instance.SystemInfo.Values.DataTeritory);
				}
				if (this.tabData.Tabs["tabRelations"].Visible)
				{
					var nView = new dalnetix.Client.Smart.Views.Details.NetworkMap();
					this.relationHost.Child = nView;
					// Not awaited; the relation map fills in after this method moves on.
					nView.ViewModel.LoadAsync(Institution.Values);
				}
				if (this.tabData.Tabs["tabMessages"].Visible)
				{
                    var messagesView = new dalnetix.Client.Smart.Views.Details.MessagesView();
                    messagesView.ViewModel.AnnouncementService = Dalnetix.Core.ServiceLocator.Locator.Get<Dalnetix.Social.Service.Contract.IAnnouncementService>("AnnouncementService");
                    messagesView.ViewModel.Institution = Institution.Values;
					messagesView.ViewModel.CurrentUserId = AppSession.Instance.DataOwnerUser.Values.Id;
			        messagesView.ViewModel.CanEdit = true;
			        messagesView.ViewModel.OwnerForm = this;
			        // Each change of the unread count rewrites the tab caption as the localized
			        // base text plus the count, for example "Messages (3)".
			        messagesView.ViewModel.PropertyChanged += (sender, args) =>
			        {
				        if (args.PropertyName == nameof(messagesView.ViewModel.NumberOfUnreadMessages))
				        {
							int cnt = 0;
					        // The count is read on the WPF application dispatcher thread, and the
					        // caption is then set on the thread that raised the event.
					        System.Windows.Application.Current.Dispatcher.Invoke(() =>
					        {
						        cnt = messagesView.ViewModel.NumberOfUnreadMessages;
					        });
					        tabData.Tabs["tabMessages"].Text = LocalizationHelper.Instance.getResString(this, "tabMessages",
								tabData.Tabs["tabMessages"].Text) + " (" + cnt + ")";
				        }
			        };
					// Loaded before it is placed in the host, and a new view with a new handler is
					// built on every refresh.
					messagesView.ViewModel.Refresh();
					this.relationHostMessages.Child = messagesView;
				}

				// Returns at once when the attachments tab is hidden.
				LoadAttachment();
				dashBoardPanelCtrl.ClientId = _instBO.Values.Id;
				// Replaces the report key set in the designer with the institution detail report
				// right.
				rsReportWinDropDownCTRL1.ReportRoleDefinitionKey =
					"ApplicationType.WinClient,SectionType.InstitutionDetail,ActionType.ViewReport";
				rsReportWinDropDownCTRL1.CultureInfo = LocalizationHelper.Instance.Culture;
				rsReportWinDropDownCTRL1.ShowInNewWindowVisible = false;
				rsReportWinDropDownCTRL1.RefreshData();
				// Needs RefreshData above to have run, so that HasAnyReport reflects the new key;
				// the tab shows only with the ViewReport role and at least one report.
				tabData.Tabs["tabCustomerDashboard"].Visible = AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail,
					ActionType.ViewReport) && rsReportWinDropDownCTRL1.HasAnyReport;

				// The same role check that created _GrossToNetSearchForm in InitializeComponents,
				// so it is not null here.
				if (AppSession.Instance.IsUserInRole(SectionType.GrossToNet, ActionType.View))
				{
					_GrossToNetSearchForm.FilterByInstitution = Institution.Values;
                }

                if (AppSession.Instance.IsUserInRole(SectionType.Issues, ActionType.View))
                {
                    _IssueSearchForm.FilterByInstitution = Institution.Values.Id;
                }

                // Null when the user lacks the ViewContracts role.
                if (contractListWithToolbarCTRL1 != null)
                {
                    contractListWithToolbarCTRL1.FilterSupplier = Institution.Values;
                    contractListWithToolbarCTRL1.RefreshData();
                }
            }
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Shows or hides the activities tab by role and, when shown, builds its list control once;
		/// data is loaded later by refreshActivities.
		/// </summary>
		void InitializeActivities()
		{
			bool showActivities =
				AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ViewActivity);
			this.tabData.Tabs["tabActivities"].Visible =  showActivities;

			if (!showActivities)
			{
				return;
			}

			if (activitiesList == null)
			{
				// Built in code rather than in the designer, so users without the role never get
				// the control at all.
				this.activitiesList = new TelsaVio.Client.Win.App.Controls.Activity.ActivityForObjectListCTRL();
				this.ultraTabPageControl1.Controls.Add(this.activitiesList);
				this.activitiesList.CanViewNotes = false;
				this.activitiesList.Dock = System.Windows.Forms.DockStyle.Fill;
				this.activitiesList.FilterClosedOnly = true;
				this.activitiesList.IGStyleSetName = this.IGStyleSetName;
				this.activitiesList.Institution = null;
				this.activitiesList.IsInstitutionActivityWithPerson = false;
				this.activitiesList.Location = new System.Drawing.Point(0, 0);
				this.activitiesList.Name = "activitiesList";
				this.activitiesList.Person = null;
				this.activitiesList.Size = new System.Drawing.Size(974, 325);
				this.activitiesList.TabIndex = 0;
				// The caption is localized only when the control is first created.
				this.tabData.Tabs["tabActivities"].Text = SharedStringsHelper
					.Text("tabActivities", this.tabData.Tabs["tabActivities"].Text);
			}
		}

		void InitializeSalesData()
		{
			// VDL must be greater than zero (a null VDL compares false), and && skips both service
			// calls when it is not; then the data owner must own a chain the institution belongs
			// to today.
			bool showSalesData = Institution?.Values.VDL > 0
			                     && _securityService.IsChainOwner("WinClient.GrossToNet.DFValueOwners",
				                     _distributorService.GetChainsForInstitution(Institution.Values.Id, DateTime.Today)
					                     .Select(x => x.Chain));
			this.tabData.Tabs["tabSalesData"].Visible = showSalesData;

			if (!showSalesData)
			{
				return;
			}

			// Built once; later refreshes keep the same control and only toggle the tab.
			if (institutionSalesDataFRM1 == null)
			{
				this.institutionSalesDataFRM1 =
					new TelsaVio.Client.Win.App.Forms.SalesData.InstitutionSalesDataFRM();
				this.ultraTabPageControl6.Controls.Add(this.institutionSalesDataFRM1);
				this.institutionSalesDataFRM1.BackColor = System.Drawing.Color.White;
				this.institutionSalesDataFRM1.Dock = System.Windows.Forms.DockStyle.Fill;
				this.institutionSalesDataFRM1.IGStyleSetName = this.IGStyleSetName;
				this.institutionSalesDataFRM1.Location = new System.Drawing.Point(0, 0);
				this.institutionSalesDataFRM1.Name = "institutionSalesDataFRM1";
				this.institutionSalesDataFRM1.Size = new System.Drawing.Size(974, 325);
				this.institutionSalesDataFRM1.TabIndex = 0;
				this.tabData.Tabs["tabSalesData"].Text = SharedStringsHelper
					.Text("tabSalesData", this.tabData.Tabs["tabSalesData"].Text);
			}
		}

		/// <summary>
		/// The data owner, current user and subject must be set before RefreshData, which works
		/// from them.
		/// </summary>
		void RefreshCooperativeInstitution()
		{
			cooperativeInstitutionCTRL1.DataOwner = AppSession.Instance.DataOwnerUser.Values;
			cooperativeInstitutionCTRL1.CurrentUser = AppSession.Instance.CurrentUser.Values;
			cooperativeInstitutionCTRL1.PersonOrInstitution = Institution.Values;
			cooperativeInstitutionCTRL1.RefreshData();
		}

		/// <summary>
		/// Errors are shown, not thrown, so refreshData goes on and the departments tab then
		/// follows whatever the list holds.
		/// </summary>
		void refreshInstitutionUnits()
		{
			try
			{
				institutionUnitListMain.refreshData(Institution);
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Loads sales data on tab selection, at most once per control: bool.Equals(object) is true
		/// only when Tag holds a boxed true, so a null or false Tag triggers a load.
		/// </summary>
		void refreshSalesData()
		{
			try
			{
				bool bRefreshSalesData = true;

				// The tab is only visible once InitializeSalesData has created the control, so
				// selection happens only when it exists.
				if (!bRefreshSalesData.Equals(this.institutionSalesDataFRM1?.Tag))
				{
					// The busy indicator is shown for the duration of the load.
					GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
					institutionSalesDataFRM1.refreshControl(Institution.Values);
					// Marks the data as loaded so later selections reuse it.
					this.institutionSalesDataFRM1.Tag = true;
					GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
				}
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Called from refreshData and, through Invoke, when dynamic profiles are recalculated.
		/// </summary>
		void refreshRatings()
		{
			this.grdRatings.RefreshRatings(_instBO.Values);
		}

		/// <summary>
		/// Starts loading the persons of the institution without awaiting the result.
		/// </summary>
		void refreshPersons()
		{
			try
			{
				this.personListMain.RefreshDataAsync(Institution);
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Sets both chain lists directly, without the visibility checks that refreshData applies.
		/// </summary>
		void refreshChain()
		{
			try
			{
				institutionListCTRLProvider.Institutions = _instBO.Values.ChainProviders;
				institutionListCTRLChain.Institutions = _instBO.Values.ChainMembers;
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Loads the institution's activities on tab selection, once per Tag flag in the same way
		/// as refreshSalesData.
		/// </summary>
		void refreshActivities()
		{
			try
			{
				bool bRefreshActivities = true;

				if (!bRefreshActivities.Equals(this.activitiesList?.Tag))
				{
					// The notes right is applied just before loading; the control was created with
					// notes hidden.
					this.activitiesList.CanViewNotes =
						AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ViewNotes);
					this.activitiesList.loadActivities(_instBO);
					this.activitiesList.Tag = true;
				}
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Loads the activities of the institution's persons once, and only while the tab is
		/// visible.
		/// </summary>
		void refreshPersonsActivities()
		{
			try
			{
				if (this.tabData.Tabs["tabPersonsActivities"].Visible)
				{
					if (null == this.personsActivitiesList.Tag || !(bool) this.personsActivitiesList.Tag)
					{
						this.personsActivitiesList.loadPersonsActivities(_instBO);
						this.personsActivitiesList.Tag = true;
					}
				}
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Appends the count to the localized caption, for example "Attachments (2)".
		/// </summary>
		void RefreshNumberOfAttachments(int count)
		{
			tabData.Tabs["tabAttachment"].Text = LocalizationHelper.Instance.getResString(this, "tabAttachment",
				tabData.Tabs["tabAttachment"].Text) + " (" + count + ")";
		}

		/// <summary>
		/// Reloads the control and counts only rows not marked for deletion.
		/// </summary>
		void RefreshAttachments()
		{
			attachmentCTRL1.RefreshData();
			RefreshNumberOfAttachments(attachmentCTRL1.AttachmentsWithoutForDelete.Count());
		}

		/// <summary>
		/// Builds the attachment rows the data owner may see and sets the tab count; rows with no
		/// uploader, or whose uploader passes the data owner's DeleteAttachment role check, are
		/// kept and the rest are left out.
		/// </summary>
		void LoadAttachment()
		{
			if (!tabData.Tabs["tabAttachment"].Visible)
			{
				return;
			}

			try
			{
				var fileList = InstitutionAttachmentBO.ListForInstitution(Institution.Values)
					.Select(a => a.ToAttachmentRow()).ToList();
				var attachList = new List<AttachmentRow>();
				// Editing is always allowed here; deleting follows the attachment delete role.
				attachmentCTRL1.CanEdit = true;
				attachmentCTRL1.CanDelete = AppSession.Instance.IsUserInRole(SectionType.Attachment,
					ActionType.DeleteAttachment);
				foreach (var item in fileList)
				{
					if (item.UserId == Guid.Empty
					    || AppSession.Instance.IsDataOwnerInRole(SectionType.InstitutionDetail,
						    ActionType.DeleteAttachment, new UserVO(item.UserId)))
					{
						// With the delete role the row gets null; without it a row is deletable
						// only when it is not tied to a questionnaire result, so a plain file gets
						// true and a call report file gets false.
						item.CanDelete = attachmentCTRL1.CanDelete ? (bool?)null : item.StdQnrResultId == Guid.Empty;
						if (item.StdQnrResultId != Guid.Empty)
						{
							// For files from a call report questionnaire, the owning activity and
							// its owner are loaded to build the note text.
							var bo = new StdQnrResultBO();
							bo.find(item.StdQnrResultId);
							var act = new ActivityBO(bo.Values.Owner);
							act.ensureLoaded();

							// An activity with no owner falls back to an empty user id.
							var user = new UserBO(new UserVO(act.Values.Owner?.Id ?? Guid.Empty));
							user.ensureLoaded();
							item.Note = string.Format(
								SharedStringsHelper.Text("UP_CallReportAttachment",
									"This file was attached to a call report for date {0} by {1}."),
								act.Values.DateFrom.ToShortDateString(), user.Values.UserName);
						}

						attachList.Add(item);
					}
				}

				// Assigning the list replaces whatever rows the control held before.
				attachmentCTRL1.Attachments = attachList;
				RefreshNumberOfAttachments(attachmentCTRL1.AttachmentsWithoutForDelete.Count());
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Only the add button is handled; browsing starts the control's own file selection.
		/// </summary>
		private void tbmAttachment_ToolClick(object sender, ToolClickEventArgs e)
		{
			if (e.Tool.Key == "tbData_AddAttachment")
			{
				attachmentCTRL1.BrowseForAttachments();
			}
		}

		/// <summary>
		/// Keeps institution attachment records in step with binary data stored on the server.
		/// </summary>
		void AttachmentCTRL1_AfterBinaryDataUpdatedAtServer(object sender,
			welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventArgs e)
		{
			if (e.AttachmentRow.IsNew)
			{
				// A new row creates a record that links the uploaded binary data to this
				// institution, with the data owner as uploader.
				var bo = new InstitutionAttachmentBO(new InstitutionAttachmentVO
				{
					BinaryDataId = e.AttachmentRow.BinaryDataId,
					Institution = Institution.Values,
					Name = e.AttachmentRow.FileName,
					UserId = AppSession.Instance.DataOwnerUser.Values.Id
				});
				bo.Save(AppSession.Instance.DataOwnerUser.Values);
			}
			else if (e.AttachmentRow.DataChanged)
			{
				// For an existing row only the file name is updated, and only when the record is
				// found.
				var bo = new InstitutionAttachmentBO();
				if (bo.find(e.AttachmentRow.AttachmentId))
				{
					bo.Values.Name = e.AttachmentRow.FileName;
					bo.Save(AppSession.Instance.DataOwnerUser.Values);
				}
			}
		}

		/// <summary>
		/// Deletes the institution attachment record and, for files from a questionnaire, also
		/// removes the file from the questionnaire result.
		/// </summary>
		void AttachmentCTRL1_AfterBinaryDataDeletedAtServer(object sender,
			 welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventArgs e)
		{
			var instAttVO = new InstitutionAttachmentVO() {Id= e.AttachmentRow.AttachmentId};

			var bo = new InstitutionAttachmentBO(instAttVO);
			bo.Delete(AppSession.Instance.DataOwnerUser.Values);

			// Without a linked result only the institution record is deleted.
			if (e.AttachmentRow.StdQnrResultId != Guid.Empty)
			{
				var questBO = new StdQnrResultBO();
				if (questBO.find(e.AttachmentRow.StdQnrResultId))
				{
					var catBO = new StdQuestionaireBO(questBO.Values.StdQuestionaire);
					catBO.Result = questBO;
					if (catBO.ensureLoaded())
					{
						// Matches on the binary data id, since the result lists attachments by
						// that id.
						catBO.Result.Values.Attachments.RemoveAll(i => i.Id == e.AttachmentRow.BinaryDataId);
						var actBO = new ActivityBO(questBO.Values.Owner);
						if (actBO.ensureLoaded())
						{
							// The result is saved back only after both the result and its activity
							// have loaded; the out flag is not read.
							catBO.saveToResult(true, questBO.Values.Owner, AppSession.Instance.DataOwnerUser.Values,
								out bool saved03, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Persists pending changes, then reloads rows and the caption count.
		/// </summary>
		void AttachmentCTRL1_DeleteRequired(object sender,
			 welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventArgs e)
		{
			attachmentCTRL1.SaveAttachments();
			RefreshAttachments();
		}

		/// <summary>
		/// Same save and reload as for a delete request.
		/// </summary>
		void AttachmentCTRL1_BinaryDataChanged(object sender,
			 welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventArgs e)
		{
			attachmentCTRL1.SaveAttachments();
			RefreshAttachments();
		}

		/// <summary>
		/// Same save and reload, so the caption count follows every add or remove.
		/// </summary>
		void AttachmentCTRL1_AttachmentsCountChanged(object sender, EventArgs e)
		{
			attachmentCTRL1.SaveAttachments();
			RefreshAttachments();
		}

		/// <summary>
		/// Opens the profile fields dialog for the institution; the toolbar handler reloads the
		/// profile tab afterwards.
		/// </summary>
		void showDynFields()
		{
			try
			{
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, _instBO);
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// The planner receives a list holding just this institution.
		/// </summary>
		void planContact()
		{
			try
			{
				var specList = new System.Collections.ArrayList();
				specList.Add(Institution);
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM, specList);
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Creates an activity on the first open day of the current schedule; if that fails the
		/// method ends without asking about the planner.
		/// </summary>
		void newContactReport()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// The current schedule is cast to ScheduleGUIO, so another schedule type raises an
				// exception that the catch reports.
				if (!((ScheduleGUIO)AppSession.Instance.CurrentSchedule).createNewActivityForFirstOpenDay(Institution, true))
				{
					this.Cursor = Cursors.Default;
					return;
				}

				this.Cursor = Cursors.Default;
				if (AppMessageBox.Show(base.LocalizeKey("msgShowPlanner", "Do you want to view the Planner now?"),
					"Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
				}

				// Refreshes the activities list after the new activity has been created.
				refreshActivities();
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Opens the TM detail form for the institution's values while showing a wait cursor.
		/// </summary>
		void ShowTMDetail()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, Institution.Values);
				this.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Shared by the notes and goals tabs; each lister keeps its own Tag flag, so each loads
		/// once.
		/// </summary>
		void RefreshNotes(TelsaVio.Client.Win.App.Controls.Listers.NoteListerCTRL lister)
		{
			try
			{
				if (null == lister.Tag || !(bool) lister.Tag)
				{
					lister.LoadNotesAsync(_instBO.Values);
					lister.Tag = true;
				}
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Loads contact hours once; saveData clears the Tag after a saved change so the next call
		/// reloads.
		/// </summary>
		void refreshContactHours()
		{
			try
			{
				if (null == instContactHoursMain.Tag || !(bool) instContactHoursMain.Tag)
				{
					instContactHoursMain.refreshData(_instBO.Values);
					instContactHoursMain.Tag = true;
				}
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Designer-built layout; the tab keys set here are the names used in the rest of the
		/// class, and tab pages sit at -10000 until shown.
		/// </summary>
		void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar5 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbAttachment");
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab10 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab11 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab12 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab13 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab14 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab15 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab16 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab17 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab18 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab19 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab20 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab21 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab22 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab23 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab24 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab25 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab27 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinToolbars.UltraToolbar Main_Menu_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstitutionDetailFRM));
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.personListMain = new TelsaVio.Client.Win.App.Controls.PersonListCTRL();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.attachmentCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL();
            this._panel1_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmAttachment = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._panel1_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panel1_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panel1_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.institutionUnitListMain = new TelsaVio.Client.Win.App.Controls.InstitutionUnitListCTRL();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl22 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.personsActivitiesList = new TelsaVio.Client.Win.App.Controls.Activity.ActivityForObjectListCTRL();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.instContactHoursMain = new TelsaVio.Client.Win.App.Controls.ContactHoursEntryCTRL();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.noteLister = new TelsaVio.Client.Win.App.Controls.Listers.NoteListerCTRL();
            this.ultraTabPageControl29 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.goalLister = new TelsaVio.Client.Win.App.Controls.Listers.NoteListerCTRL();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.financeSearchCTRL = new welvolor.dalnetix.Client.Win.App.Controls.Finance.FinanceSearchCTRL();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.institutionListCTRLProvider = new TelsaVio.Client.Win.App.Controls.InstitutionListCTRL();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.institutionListCTRLChain = new TelsaVio.Client.Win.App.Controls.InstitutionListCTRL();
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.catchmentPharmacyCTRL1 = new dalnetix.Client.Win.App.Controls.Listers.CatchmentPharmacyCTRL();
            this.ultraTabPageControl26 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.cooperativeInstitutionCTRL1 = new dalnetix.Client.Win.App.Controls.Listers.CooperativePharmacyCTRL();
            this.AppBaseUserControl_Fill_Panel = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.whDataGrid = new welvolor.dalnetix.Client.Win.App.Controls.RichUltraGridCTRL();
            this.ultraTabPageControl23 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grdTO = new welvolor.dalnetix.Client.Win.App.Controls.RichUltraGridCTRL();
            this.ultraTabPageControl24 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.ultraTabPageControl21 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ehSdpMapping = new System.Windows.Forms.Integration.ElementHost();
            this.ultraTabPageControl25 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ehHistory = new System.Windows.Forms.Integration.ElementHost();
            this.ultraTabPageControl27 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mapViewer = new welvolor.dalnetix.Client.Win.Base.Controls.MapViewerCTRL();
            this.ultraTabPageControl28 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.relationHost = new System.Windows.Forms.Integration.ElementHost();
            this.ultraTabPageControl16 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl15 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl17 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.dashBoardPanelCtrl = new dalnetix.Client.Win.Base.Controls.Report.DashBoardPanelCTRL();
            this.rsReportWinDropDownCTRL1 = new dalnetix.Client.Win.Base.Controls.Report.RSReportWinDropDownCTRL();
            this.ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl18 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panLeft = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.instViewMain = new TelsaVio.Client.Win.App.Controls.Listers.InstitutionListerViewCTRL();
            this.panRight = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.targetGroupListCTRL = new welvolor.dalnetix.Client.Win.App.Controls.TargetGroupListCTRL();
            this.actInfoForPerson = new TelsaVio.Client.Win.App.Controls.Activity.ActivityForObjectInfoCTRL();
            this.grdRatings = new welvolor.dalnetix.Client.Win.App.Controls.RatingsGridCTRL();
            this.grpDiscounts = new Infragistics.Win.Misc.UltraGroupBox();
            this.grdDiscounts = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tabData = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraTabPageControl13 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab26 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.panContracts = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.ultraSplitter1 = new Infragistics.Win.Misc.UltraSplitter();
            this.ultraTabPageControl30 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.relationHostMessages = new System.Windows.Forms.Integration.ElementHost();
            this.ultraTabPageControl2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel1_Fill_Panel.ClientArea.SuspendLayout();
            this.panel1_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmAttachment)).BeginInit();
            this.ultraTabPageControl9.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl22.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.ultraTabPageControl29.SuspendLayout();
            this.ultraTabPageControl5.SuspendLayout();
            this.ultraTabPageControl6.SuspendLayout();
            this.ultraTabPageControl7.SuspendLayout();
            this.ultraTabPageControl8.SuspendLayout();
            this.ultraTabPageControl10.SuspendLayout();
            this.ultraTabPageControl26.SuspendLayout();
            this.cooperativeInstitutionCTRL1.SuspendLayout();
            this.ultraTabPageControl11.SuspendLayout();
            this.ultraTabPageControl23.SuspendLayout();
            this.ultraTabPageControl24.SuspendLayout();
            this.ultraTabPageControl21.SuspendLayout();
            this.ultraTabPageControl25.SuspendLayout();
            this.ultraTabPageControl27.SuspendLayout();
            this.ultraTabPageControl28.SuspendLayout();
            this.ultraTabPageControl17.SuspendLayout();
            this.ultraTabPageControl18.SuspendLayout();
            this.ultraTabPageControl30.SuspendLayout();
            this.panLeft.SuspendLayout();
            this.panRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpDiscounts)).BeginInit();
            this.grpDiscounts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdDiscounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabData)).BeginInit();
            this.tabData.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.personListMain);
            this.ultraTabPageControl2.Controls.Add(this.panel1);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(974, 325);
            // 
            // personListMain
            // 
            this.personListMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personListMain.IGStyleSetName = "";
            this.personListMain.Location = new System.Drawing.Point(0, 0);
            this.personListMain.Name = "personListMain";
            this.personListMain.Size = new System.Drawing.Size(974, 325);
            this.personListMain.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel1_Fill_Panel);
            this.panel1.Controls.Add(this._panel1_Toolbars_Dock_Area_Left);
            this.panel1.Controls.Add(this._panel1_Toolbars_Dock_Area_Right);
            this.panel1.Controls.Add(this._panel1_Toolbars_Dock_Area_Bottom);
            this.panel1.Controls.Add(this._panel1_Toolbars_Dock_Area_Top);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(974, 325);
            this.panel1.TabIndex = 0;
            // 
            // panel1_Fill_Panel
            // 
            // 
            // panel1_Fill_Panel.ClientArea
            // 
            this.panel1_Fill_Panel.ClientArea.Controls.Add(this.attachmentCTRL1);
            this.panel1_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel1_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1_Fill_Panel.Location = new System.Drawing.Point(0, 23);
            this.panel1_Fill_Panel.Name = "panel1_Fill_Panel";
            this.panel1_Fill_Panel.Size = new System.Drawing.Size(974, 302);
            this.panel1_Fill_Panel.TabIndex = 0;
            // 
            // attachmentCTRL1
            // 
            this.attachmentCTRL1.CanDelete = false;
            this.attachmentCTRL1.CanEdit = false;
            this.attachmentCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.attachmentCTRL1.Location = new System.Drawing.Point(0, 23);
            this.attachmentCTRL1.Name = "attachmentCTRL1";
            this.attachmentCTRL1.Size = new System.Drawing.Size(922, 397);
            this.attachmentCTRL1.TabIndex = 0;
            this.attachmentCTRL1.AttachmentsCountChanged += new System.EventHandler(this.AttachmentCTRL1_AttachmentsCountChanged);
            this.attachmentCTRL1.BinaryDataChanged += new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventHandler(this.AttachmentCTRL1_BinaryDataChanged);
            this.attachmentCTRL1.DeleteRequired += new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventHandler(this.AttachmentCTRL1_DeleteRequired);
            this.attachmentCTRL1.AfterBinaryDataDeletedAtServer += new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventHandler(this.AttachmentCTRL1_AfterBinaryDataDeletedAtServer);
            this.attachmentCTRL1.AfterBinaryDataUpdatedAtServer += new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventHandler(this.AttachmentCTRL1_AfterBinaryDataUpdatedAtServer);
            // 
            // _panel1_Toolbars_Dock_Area_Left
            // 
            this._panel1_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._panel1_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._panel1_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._panel1_Toolbars_Dock_Area_Left.Name = "_panel1_Toolbars_Dock_Area_Left";
            this._panel1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 302);
            this._panel1_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmAttachment;
            // 
            // tbmAttachment
            // 
            this.tbmAttachment.DesignerFlags = 1;
            this.tbmAttachment.DockWithinContainer = this.panel1;
            ultraToolbar5.DockedColumn = 0;
            ultraToolbar5.DockedRow = 0;
            ultraToolbar5.Text = "tbAttachment";
            this.tbmAttachment.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar5});
            this.tbmAttachment.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmAttachment_ToolClick);
            // 
            // _panel1_Toolbars_Dock_Area_Right
            // 
            this._panel1_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._panel1_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panel1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(974, 23);
            this._panel1_Toolbars_Dock_Area_Right.Name = "_panel1_Toolbars_Dock_Area_Right";
            this._panel1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 302);
            this._panel1_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmAttachment;
            // 
            // _panel1_Toolbars_Dock_Area_Bottom
            // 
            this._panel1_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._panel1_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panel1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 325);
            this._panel1_Toolbars_Dock_Area_Bottom.Name = "_panel1_Toolbars_Dock_Area_Bottom";
            this._panel1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(974, 0);
            this._panel1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmAttachment;
            // 
            // _panel1_Toolbars_Dock_Area_Top
            // 
            this._panel1_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._panel1_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panel1_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panel1_Toolbars_Dock_Area_Top.Name = "_panel1_Toolbars_Dock_Area_Top";
            this._panel1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(974, 23);
            this._panel1_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmAttachment;
            // 
            // ultraTabPageControl9
            // 
            this.ultraTabPageControl9.Controls.Add(this.institutionUnitListMain);
            this.ultraTabPageControl9.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            this.ultraTabPageControl9.Size = new System.Drawing.Size(974, 325);
            // 
            // institutionUnitListMain
            // 
            this.institutionUnitListMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.institutionUnitListMain.IGStyleSetName = "";
            this.institutionUnitListMain.Location = new System.Drawing.Point(0, 0);
            this.institutionUnitListMain.Name = "institutionUnitListMain";
            this.institutionUnitListMain.Size = new System.Drawing.Size(974, 325);
            this.institutionUnitListMain.TabIndex = 0;
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(974, 325);
            // 
            // ultraTabPageControl22
            // 
            this.ultraTabPageControl22.Controls.Add(this.personsActivitiesList);
            this.ultraTabPageControl22.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl22.Name = "ultraTabPageControl22";
            this.ultraTabPageControl22.Size = new System.Drawing.Size(974, 325);
            // 
            // personsActivitiesList
            // 
            this.personsActivitiesList.CanViewNotes = false;
            this.personsActivitiesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personsActivitiesList.FilterClosedOnly = true;
            this.personsActivitiesList.IGStyleSetName = "";
            this.personsActivitiesList.Institution = null;
            this.personsActivitiesList.IsInstitutionActivityWithPerson = true;
            this.personsActivitiesList.Location = new System.Drawing.Point(0, 0);
            this.personsActivitiesList.Name = "personsActivitiesList";
            this.personsActivitiesList.Person = null;
            this.personsActivitiesList.Size = new System.Drawing.Size(974, 325);
            this.personsActivitiesList.TabIndex = 0;
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.instContactHoursMain);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(974, 325);
            // 
            // instContactHoursMain
            // 
            this.instContactHoursMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instContactHoursMain.IGStyleSetName = "";
            this.instContactHoursMain.Location = new System.Drawing.Point(0, 0);
            this.instContactHoursMain.Name = "instContactHoursMain";
            this.instContactHoursMain.Owner = null;
            this.instContactHoursMain.Size = new System.Drawing.Size(974, 325);
            this.instContactHoursMain.TabIndex = 1;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.noteLister);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(974, 325);
            // 
            // noteLister
            // 
            this.noteLister.AutoScroll = true;
            this.noteLister.CanEditNotes = false;
            this.noteLister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.noteLister.FilteredNoteTypes = null;
            this.noteLister.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noteLister.IGStyleSetName = "";
            this.noteLister.Location = new System.Drawing.Point(0, 0);
            this.noteLister.Name = "noteLister";
            this.noteLister.Size = new System.Drawing.Size(974, 325);
            this.noteLister.TabIndex = 1;
            // 
            // ultraTabPageControl29
            // 
            this.ultraTabPageControl29.Controls.Add(this.goalLister);
            this.ultraTabPageControl29.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl29.Name = "ultraTabPageControl29";
            this.ultraTabPageControl29.Size = new System.Drawing.Size(974, 325);
            // 
            // goalLister
            // 
            this.goalLister.AutoScroll = true;
            this.goalLister.CanEditNotes = false;
            this.goalLister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.goalLister.FilteredNoteTypes = null;
            this.goalLister.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.goalLister.IGStyleSetName = "";
            this.goalLister.Location = new System.Drawing.Point(0, 0);
            this.goalLister.Name = "goalLister";
            this.goalLister.Size = new System.Drawing.Size(974, 325);
            this.goalLister.TabIndex = 2;
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.financeSearchCTRL);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(974, 325);
            // 
            // financeSearchCTRL
            // 
            this.financeSearchCTRL.ControlType = welvolor.dalnetix.Client.Win.App.Controls.Finance.FinanceSearchCTRL.FinanceSearchCTRLType.PersonInstitution;
            this.financeSearchCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.financeSearchCTRL.IGStyleSetName = "";
            this.financeSearchCTRL.IncludeContractChecked = true;
            this.financeSearchCTRL.IncludeContractVisible = true;
            this.financeSearchCTRL.IncludeExpDiaryChecked = true;
            this.financeSearchCTRL.IncludeExpDiaryVisible = true;
            this.financeSearchCTRL.Location = new System.Drawing.Point(0, 0);
            this.financeSearchCTRL.Name = "financeSearchCTRL";
            this.financeSearchCTRL.Size = new System.Drawing.Size(974, 325);
            this.financeSearchCTRL.TabIndex = 46;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(974, 325);
            this.ultraTabPageControl6.Tag = "0";
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.institutionListCTRLProvider);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(974, 325);
            // 
            // institutionListCTRLProvider
            // 
            this.institutionListCTRLProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.institutionListCTRLProvider.IGStyleSetName = "";
            this.institutionListCTRLProvider.Institutions = null;
            this.institutionListCTRLProvider.Location = new System.Drawing.Point(0, 0);
            this.institutionListCTRLProvider.Name = "institutionListCTRLProvider";
            this.institutionListCTRLProvider.Size = new System.Drawing.Size(974, 325);
            this.institutionListCTRLProvider.TabIndex = 0;
            this.institutionListCTRLProvider.Selected += new System.EventHandler<TelsaVio.Client.Win.App.Controls.InstitutionListCTRL.SelectedEventArgs>(this.InstitutionsSelected);
            // 
            // ultraTabPageControl8
            // 
            this.ultraTabPageControl8.Controls.Add(this.institutionListCTRLChain);
            this.ultraTabPageControl8.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            this.ultraTabPageControl8.Size = new System.Drawing.Size(974, 325);
            // 
            // institutionListCTRLChain
            // 
            this.institutionListCTRLChain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.institutionListCTRLChain.IGStyleSetName = "";
            this.institutionListCTRLChain.Institutions = null;
            this.institutionListCTRLChain.Location = new System.Drawing.Point(0, 0);
            this.institutionListCTRLChain.Name = "institutionListCTRLChain";
            this.institutionListCTRLChain.Size = new System.Drawing.Size(974, 325);
            this.institutionListCTRLChain.TabIndex = 0;
            this.institutionListCTRLChain.Selected += new System.EventHandler<TelsaVio.Client.Win.App.Controls.InstitutionListCTRL.SelectedEventArgs>(this.InstitutionsSelected);
            // 
            // ultraTabPageControl10
            // 
            this.ultraTabPageControl10.Controls.Add(this.catchmentPharmacyCTRL1);
            this.ultraTabPageControl10.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl10.Name = "ultraTabPageControl10";
            this.ultraTabPageControl10.Size = new System.Drawing.Size(974, 325);
            // 
            // catchmentPharmacyCTRL1
            // 
            this.catchmentPharmacyCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.catchmentPharmacyCTRL1.IGStyleSetName = "";
            this.catchmentPharmacyCTRL1.Location = new System.Drawing.Point(0, 0);
            this.catchmentPharmacyCTRL1.Name = "catchmentPharmacyCTRL1";
            this.catchmentPharmacyCTRL1.Size = new System.Drawing.Size(974, 325);
            this.catchmentPharmacyCTRL1.TabIndex = 0;
            // 
            // ultraTabPageControl26
            // 
            this.ultraTabPageControl26.Controls.Add(this.cooperativeInstitutionCTRL1);
            this.ultraTabPageControl26.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl26.Name = "ultraTabPageControl26";
            this.ultraTabPageControl26.Size = new System.Drawing.Size(974, 325);
            // 
            // cooperativeInstitutionCTRL1
            // 
            this.cooperativeInstitutionCTRL1.Controls.Add(this.AppBaseUserControl_Fill_Panel);
            this.cooperativeInstitutionCTRL1.CurrentUser = null;
            this.cooperativeInstitutionCTRL1.DataOwner = null;
            this.cooperativeInstitutionCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cooperativeInstitutionCTRL1.IGStyleSetName = "";
            this.cooperativeInstitutionCTRL1.Location = new System.Drawing.Point(0, 0);
            this.cooperativeInstitutionCTRL1.Name = "cooperativeInstitutionCTRL1";
            this.cooperativeInstitutionCTRL1.PersonOrInstitution = null;
            this.cooperativeInstitutionCTRL1.Size = new System.Drawing.Size(974, 325);
            this.cooperativeInstitutionCTRL1.TabIndex = 0;
            // 
            // AppBaseUserControl_Fill_Panel
            // 
            this.AppBaseUserControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.AppBaseUserControl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppBaseUserControl_Fill_Panel.Location = new System.Drawing.Point(0, 23);
            this.AppBaseUserControl_Fill_Panel.Name = "AppBaseUserControl_Fill_Panel";
            this.AppBaseUserControl_Fill_Panel.Size = new System.Drawing.Size(974, 302);
            this.AppBaseUserControl_Fill_Panel.TabIndex = 0;
            // 
            // ultraTabPageControl11
            // 
            this.ultraTabPageControl11.Controls.Add(this.whDataGrid);
            this.ultraTabPageControl11.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            this.ultraTabPageControl11.Size = new System.Drawing.Size(974, 325);
            // 
            // whDataGrid
            // 
            this.whDataGrid.DataSource = null;
            this.whDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.whDataGrid.IGStyleSetName = "";
            this.whDataGrid.Location = new System.Drawing.Point(0, 0);
            this.whDataGrid.Name = "whDataGrid";
            this.whDataGrid.RefreshDemandsNewDataSet = false;
            this.whDataGrid.RefreshMethod = null;
            this.whDataGrid.Size = new System.Drawing.Size(974, 325);
            this.whDataGrid.TabIndex = 0;
            // 
            // ultraTabPageControl23
            // 
            this.ultraTabPageControl23.Controls.Add(this.grdTO);
            this.ultraTabPageControl23.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl23.Name = "ultraTabPageControl23";
            this.ultraTabPageControl23.Size = new System.Drawing.Size(974, 325);
            // 
            // grdTO
            // 
            this.grdTO.DataSource = null;
            this.grdTO.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdTO.IGStyleSetName = "";
            this.grdTO.Location = new System.Drawing.Point(0, 0);
            this.grdTO.Name = "grdTO";
            this.grdTO.RefreshDemandsNewDataSet = false;
            this.grdTO.RefreshMethod = null;
            this.grdTO.Size = new System.Drawing.Size(974, 325);
            this.grdTO.TabIndex = 0;
            // 
            // ultraTabPageControl24
            // 
            this.ultraTabPageControl24.Controls.Add(this.elementHost1);
            this.ultraTabPageControl24.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl24.Name = "ultraTabPageControl24";
            this.ultraTabPageControl24.Size = new System.Drawing.Size(974, 325);
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(974, 325);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // ultraTabPageControl21
            // 
            this.ultraTabPageControl21.Controls.Add(this.ehSdpMapping);
            this.ultraTabPageControl21.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl21.Name = "ultraTabPageControl21";
            this.ultraTabPageControl21.Size = new System.Drawing.Size(974, 325);
            // 
            // ehSdpMapping
            // 
            this.ehSdpMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ehSdpMapping.Location = new System.Drawing.Point(0, 0);
            this.ehSdpMapping.Name = "ehSdpMapping";
            this.ehSdpMapping.Size = new System.Drawing.Size(974, 325);
            this.ehSdpMapping.TabIndex = 0;
            this.ehSdpMapping.Text = "elementHost2";
            this.ehSdpMapping.Child = null;
            // 
            // ultraTabPageControl25
            // 
            this.ultraTabPageControl25.Controls.Add(this.ehHistory);
            this.ultraTabPageControl25.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl25.Name = "ultraTabPageControl25";
            this.ultraTabPageControl25.Size = new System.Drawing.Size(974, 325);
            // 
            // ehHistory
            // 
            this.ehHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ehHistory.Location = new System.Drawing.Point(0, 0);
            this.ehHistory.Name = "ehHistory";
            this.ehHistory.Size = new System.Drawing.Size(974, 325);
            this.ehHistory.TabIndex = 0;
            this.ehHistory.Text = "elementHost2";
            this.ehHistory.Child = null;
            // 
            // ultraTabPageControl27
            // 
            this.ultraTabPageControl27.Controls.Add(this.mapViewer);
            this.ultraTabPageControl27.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl27.Name = "ultraTabPageControl27";
            this.ultraTabPageControl27.Size = new System.Drawing.Size(974, 325);
            // 
            // mapViewer
            // 
            this.mapViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapViewer.IGStyleSetName = "";
            this.mapViewer.Location = new System.Drawing.Point(0, 0);
            this.mapViewer.Name = "mapViewer";
            this.mapViewer.Size = new System.Drawing.Size(974, 325);
            this.mapViewer.TabIndex = 0;
            // 
            // ultraTabPageControl28
            // 
            this.ultraTabPageControl28.Controls.Add(this.relationHost);
            this.ultraTabPageControl28.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl28.Name = "ultraTabPageControl28";
            this.ultraTabPageControl28.Size = new System.Drawing.Size(974, 325);
            // 
            // relationHost
            // 
            this.relationHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.relationHost.Location = new System.Drawing.Point(0, 0);
            this.relationHost.Name = "relationHost";
            this.relationHost.Size = new System.Drawing.Size(974, 325);
            this.relationHost.TabIndex = 0;
            this.relationHost.Text = "elementHost2";
            this.relationHost.Child = null;
            // 
            // ultraTabPageControl16
            // 
            this.ultraTabPageControl16.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl16.Name = "ultraTabPageControl16";
            this.ultraTabPageControl16.Size = new System.Drawing.Size(974, 325);
            // 
            // ultraTabPageControl15
            // 
            this.ultraTabPageControl15.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl15.Name = "ultraTabPageControl15";
            this.ultraTabPageControl15.Size = new System.Drawing.Size(974, 325);
            // 
            // ultraTabPageControl17
            // 
            this.ultraTabPageControl17.Controls.Add(this.dashBoardPanelCtrl);
            this.ultraTabPageControl17.Controls.Add(this.rsReportWinDropDownCTRL1);
            this.ultraTabPageControl17.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl17.Name = "ultraTabPageControl17";
            this.ultraTabPageControl17.Size = new System.Drawing.Size(974, 325);
            // 
            // ultraTabPageControl18
            // 
            this.ultraTabPageControl18.Controls.Add(this.panContracts);
            this.ultraTabPageControl18.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl18.Name = "ultraTabPageControl18";
            this.ultraTabPageControl18.Size = new System.Drawing.Size(996, 475);
            // 
            // panContracts
            // 
            this.panContracts.AutoScroll = true;
            this.panContracts.BackColor = System.Drawing.Color.Transparent;
            this.panContracts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panContracts.Location = new System.Drawing.Point(0, 0);
            this.panContracts.Name = "panContracts";
            this.panContracts.Size = new System.Drawing.Size(996, 475);
            this.panContracts.TabIndex = 25;
            // 
            // dashBoardPanelCtrl
            // 
            this.dashBoardPanelCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dashBoardPanelCtrl.IGStyleSetName = "";
            this.dashBoardPanelCtrl.Location = new System.Drawing.Point(0, 104);
            this.dashBoardPanelCtrl.Name = "dashBoardPanelCtrl";
            this.dashBoardPanelCtrl.Size = new System.Drawing.Size(974, 221);
            this.dashBoardPanelCtrl.TabIndex = 1;
            // 
            // rsReportWinDropDownCTRL1
            // 
            this.rsReportWinDropDownCTRL1.AutoRenderReport = false;
            this.rsReportWinDropDownCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rsReportWinDropDownCTRL1.CultureInfo = null;
            this.rsReportWinDropDownCTRL1.Dock = System.Windows.Forms.DockStyle.Top;
            this.rsReportWinDropDownCTRL1.IGStyleSetName = "";
            this.rsReportWinDropDownCTRL1.Location = new System.Drawing.Point(0, 0);
            this.rsReportWinDropDownCTRL1.Name = "rsReportWinDropDownCTRL1";
            this.rsReportWinDropDownCTRL1.ReportRoleDefinitionKey = "ApplicationType.WinClient,SectionType.Reports,ActionType.View,ApplicationInstanceT" +
    "ype.Other";
            this.rsReportWinDropDownCTRL1.SelectedReport = null;
            this.rsReportWinDropDownCTRL1.Size = new System.Drawing.Size(974, 104);
            this.rsReportWinDropDownCTRL1.TabIndex = 0;
            // 
            // ultraTabPageControl12
            // 
            this.ultraTabPageControl12.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl12.Name = "ultraTabPageControl12";
            this.ultraTabPageControl12.Size = new System.Drawing.Size(974, 325);
            // 
            // ultraTabPageControl30
            // 
            this.ultraTabPageControl30.Controls.Add(this.relationHostMessages);
            this.ultraTabPageControl30.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl30.Name = "ultraTabPageControl30";
            this.ultraTabPageControl30.Size = new System.Drawing.Size(974, 325);
            // 
            // relationHostMessages
            // 
            this.relationHostMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.relationHostMessages.Location = new System.Drawing.Point(0, 0);
            this.relationHostMessages.Name = "relationHostMessages";
            this.relationHostMessages.Size = new System.Drawing.Size(974, 325);
            this.relationHostMessages.TabIndex = 0;
            this.relationHostMessages.Text = "relationHostMessages";
            this.relationHostMessages.Child = null;
            // 
            // panLeft
            // 
            this.panLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panLeft.Controls.Add(this.instViewMain);
            this.panLeft.Controls.Add(this.panRight);
            this.panLeft.Dock = System.Windows.Forms.DockStyle.Top;
            this.panLeft.Location = new System.Drawing.Point(0, 23);
            this.panLeft.Name = "panLeft";
            this.panLeft.Size = new System.Drawing.Size(978, 224);
            this.panLeft.TabIndex = 0;
            // 
            // instViewMain
            // 
            this.instViewMain.BackColor = System.Drawing.Color.Transparent;
            this.instViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instViewMain.IGStyleSetName = "";
            this.instViewMain.Institution = null;
            this.instViewMain.Location = new System.Drawing.Point(0, 0);
            this.instViewMain.Name = "instViewMain";
            this.instViewMain.Size = new System.Drawing.Size(308, 224);
            this.instViewMain.TabIndex = 5;
            // 
            // panRight
            // 
            this.panRight.BackColor = System.Drawing.Color.Transparent;
            this.panRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panRight.Controls.Add(this.targetGroupListCTRL);
            this.panRight.Controls.Add(this.actInfoForPerson);
            this.panRight.Controls.Add(this.grdRatings);
            this.panRight.Controls.Add(this.grpDiscounts);
            this.panRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panRight.Location = new System.Drawing.Point(308, 0);
            this.panRight.Name = "panRight";
            this.panRight.Size = new System.Drawing.Size(670, 224);
            this.panRight.TabIndex = 1;
            // 
            // targetGroupListCTRL
            // 
            this.targetGroupListCTRL.BackColor = System.Drawing.Color.Transparent;
            this.targetGroupListCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.targetGroupListCTRL.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.targetGroupListCTRL.IGStyleSetName = "";
            this.targetGroupListCTRL.Location = new System.Drawing.Point(500, 0);
            this.targetGroupListCTRL.Name = "targetGroupListCTRL";
            this.targetGroupListCTRL.Size = new System.Drawing.Size(170, 136);
            this.targetGroupListCTRL.TabIndex = 0;
            // 
            // actInfoForPerson
            // 
            this.actInfoForPerson.BackColor = System.Drawing.Color.Transparent;
            this.actInfoForPerson.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.actInfoForPerson.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.actInfoForPerson.IGStyleSetName = "";
            this.actInfoForPerson.Location = new System.Drawing.Point(500, 136);
            this.actInfoForPerson.Name = "actInfoForPerson";
            this.actInfoForPerson.RefObjActivityInfo = null;
            this.actInfoForPerson.Size = new System.Drawing.Size(170, 88);
            this.actInfoForPerson.TabIndex = 0;
            // 
            // grdRatings
            // 
            this.grdRatings.Dock = System.Windows.Forms.DockStyle.Left;
            this.grdRatings.Location = new System.Drawing.Point(300, 0);
            this.grdRatings.Name = "grpRatings";
            this.grdRatings.Size = new System.Drawing.Size(200, 224);
            this.grdRatings.TabIndex = 1;
            this.grdRatings.Text = "Ratings";
            // 
            // grpDiscounts
            // 
            this.grpDiscounts.Controls.Add(this.grdDiscounts);
            this.grpDiscounts.Dock = System.Windows.Forms.DockStyle.Left;
            this.grpDiscounts.Location = new System.Drawing.Point(0, 0);
            this.grpDiscounts.Name = "grpDiscounts";
            this.grpDiscounts.Size = new System.Drawing.Size(300, 224);
            this.grpDiscounts.TabIndex = 1;
            this.grpDiscounts.Text = "Discounts";
            // 
            // grdDiscounts
            // 
            this.grdDiscounts.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdDiscounts.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.grdDiscounts.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdDiscounts.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grdDiscounts.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.grdDiscounts.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdDiscounts.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdDiscounts.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.grdDiscounts.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdDiscounts.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdDiscounts.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            this.grdDiscounts.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdDiscounts.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdDiscounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdDiscounts.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdDiscounts.Location = new System.Drawing.Point(3, 17);
            this.grdDiscounts.Name = "grdDiscounts";
            this.grdDiscounts.Size = new System.Drawing.Size(294, 204);
            this.grdDiscounts.TabIndex = 1;
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.ultraTabPageControl26);
            this.tabData.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabData.Controls.Add(this.ultraTabPageControl1);
            this.tabData.Controls.Add(this.ultraTabPageControl2);
            this.tabData.Controls.Add(this.ultraTabPageControl3);
            this.tabData.Controls.Add(this.ultraTabPageControl4);
            this.tabData.Controls.Add(this.ultraTabPageControl5);
            this.tabData.Controls.Add(this.ultraTabPageControl6);
            this.tabData.Controls.Add(this.ultraTabPageControl7);
            this.tabData.Controls.Add(this.ultraTabPageControl8);
            this.tabData.Controls.Add(this.ultraTabPageControl9);
            this.tabData.Controls.Add(this.ultraTabPageControl10);
            this.tabData.Controls.Add(this.ultraTabPageControl11);
            this.tabData.Controls.Add(this.ultraTabPageControl22);
            this.tabData.Controls.Add(this.ultraTabPageControl23);
            this.tabData.Controls.Add(this.ultraTabPageControl24);
            this.tabData.Controls.Add(this.ultraTabPageControl21);
            this.tabData.Controls.Add(this.ultraTabPageControl25);
            this.tabData.Controls.Add(this.ultraTabPageControl27);
            this.tabData.Controls.Add(this.ultraTabPageControl28);
            this.tabData.Controls.Add(this.ultraTabPageControl29);
            this.tabData.Controls.Add(this.ultraTabPageControl15);
            this.tabData.Controls.Add(this.ultraTabPageControl16);
            this.tabData.Controls.Add(this.ultraTabPageControl17);
            this.tabData.Controls.Add(this.ultraTabPageControl12);
            this.tabData.Controls.Add(this.ultraTabPageControl13);
            this.tabData.Controls.Add(this.ultraTabPageControl18);
            this.tabData.Controls.Add(this.ultraTabPageControl30);
            this.tabData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabData.Location = new System.Drawing.Point(0, 247);
            this.tabData.Name = "tabData";
            this.tabData.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.panel1});
            this.tabData.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabData.Size = new System.Drawing.Size(978, 351);
            this.tabData.TabIndex = 4;
            ultraTab1.Key = "tabPersons";
            ultraTab1.TabPage = this.ultraTabPageControl2;
            ultraTab1.Text = "Persons";
            ultraTab2.Key = "tabDepartments";
            ultraTab2.TabPage = this.ultraTabPageControl9;
            ultraTab2.Text = "Departments";
            ultraTab3.Key = "tabActivities";
            ultraTab3.TabPage = this.ultraTabPageControl1;
            ultraTab3.Text = "Activities";
            ultraTab4.Key = "tabPersonsActivities";
            ultraTab4.TabPage = this.ultraTabPageControl22;
            ultraTab4.Text = "Persons Activities";
            ultraTab5.Key = "tabSchedule";
            ultraTab5.TabPage = this.ultraTabPageControl3;
            ultraTab5.Text = "Schedule";
            ultraTab6.Key = "tabNotes";
            ultraTab6.TabPage = this.ultraTabPageControl4;
            ultraTab6.Text = "Notes";
            ultraTab7.Key = "tabGoals";
            ultraTab7.TabPage = this.ultraTabPageControl29;
            ultraTab7.Text = "Goals";
            ultraTab8.Key = "tabFinance";
            ultraTab8.TabPage = this.ultraTabPageControl5;
            ultraTab8.Text = "Finance";
            ultraTab9.Key = "tabSalesData";
            ultraTab9.TabPage = this.ultraTabPageControl6;
            ultraTab9.Text = "Sales data";
            ultraTab10.Key = "tabProvider";
            ultraTab10.TabPage = this.ultraTabPageControl7;
            ultraTab10.Text = "Provider";
            ultraTab11.Key = "tabChain";
            ultraTab11.TabPage = this.ultraTabPageControl8;
            ultraTab11.Text = "Chain";
            ultraTab12.Key = "tabCatchmentDoctor";
            ultraTab12.TabPage = this.ultraTabPageControl10;
            ultraTab12.Text = "Catchment Doctor";
            ultraTab13.Key = "tabCooperativeInstitution";
            ultraTab13.TabPage = this.ultraTabPageControl26;
            ultraTab13.Text = "CooperativeInstitution";
            ultraTab14.Key = "tabWarehouse";
            ultraTab14.TabPage = this.ultraTabPageControl11;
            ultraTab14.Text = "Warehouse";
            ultraTab15.Key = "tabTO";
            ultraTab15.TabPage = this.ultraTabPageControl23;
            ultraTab15.Text = "Transfer Orders";
            ultraTab16.Key = "tabSalesDiscount";
            ultraTab16.TabPage = this.ultraTabPageControl24;
            ultraTab16.Text = "Sales Discount";
            ultraTab17.Key = "tabSdpMapping";
            ultraTab17.TabPage = this.ultraTabPageControl21;
            ultraTab17.Text = "SDP mapping";
            ultraTab18.Key = "tabHistory";
            ultraTab18.TabPage = this.ultraTabPageControl25;
            ultraTab18.Text = "History";
            ultraTab19.Key = "tabMap";
            ultraTab19.TabPage = this.ultraTabPageControl27;
            ultraTab19.Text = "Map";
            ultraTab20.Key = "tabRelations";
            ultraTab20.TabPage = this.ultraTabPageControl28;
            ultraTab20.Text = "Relations";
            ultraTab21.Key = "tabAttachment";
            ultraTab21.TabPage = this.ultraTabPageControl16;
            ultraTab21.Text = "Attachments";
            ultraTab22.Key = "tabProfiles";
            ultraTab22.TabPage = this.ultraTabPageControl15;
            ultraTab22.Text = "Profiles";
            ultraTab23.Key = "tabCustomerDashboard";
            ultraTab23.TabPage = this.ultraTabPageControl17;
            ultraTab23.Text = "Customer\'s Dashboard";
            ultraTab24.Key = "tabG2N";
            ultraTab24.TabPage = this.ultraTabPageControl12;
            ultraTab24.Text = "Gross To Net";
            ultraTab25.Key = "tabIssues";
            ultraTab25.TabPage = this.ultraTabPageControl13;
            ultraTab25.Text = "Issues";
            ultraTab26.Key = "tabContracts";
            ultraTab26.TabPage = this.ultraTabPageControl18;
            ultraTab26.Text = "Contracts";
            ultraTab27.Key = "tabMessages";
            ultraTab27.TabPage = this.ultraTabPageControl30;
            ultraTab27.Text = "Messages";
            this.tabData.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8,
            ultraTab9,
            ultraTab10,
            ultraTab11,
            ultraTab12,
            ultraTab13,
            ultraTab14,
            ultraTab15,
            ultraTab16,
            ultraTab17,
            ultraTab18,
            ultraTab19,
            ultraTab20,
            ultraTab21,
            ultraTab22,
            ultraTab23,
            ultraTab24,
            ultraTab25,
            ultraTab26,
            ultraTab27});
            this.tabData.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabData_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.panel1);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(974, 325);
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.DockWithinContainerBaseType = typeof(TelsaVio.Client.Win.Base.Services.AppBaseForm);
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.SettingsKey = "InstitutionDetailFRM.tbmMain";
            this.tbmMain.ShowFullMenusDelay = 500;
            Main_Menu_Toolbar.DockedColumn = 0;
            Main_Menu_Toolbar.DockedRow = 0;
            Main_Menu_Toolbar.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            Main_Menu_Toolbar});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(978, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 598);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(978, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 575);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(978, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 575);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // ultraTabPageControl13
            // 
            this.ultraTabPageControl13.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl13.Name = "ultraTabPageControl13";
            this.ultraTabPageControl13.Size = new System.Drawing.Size(974, 325);
            // 
            // ultraSplitter1
            // 
            this.ultraSplitter1.BackColor = System.Drawing.Color.Transparent;
            this.ultraSplitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraSplitter1.Location = new System.Drawing.Point(0, 276);
            this.ultraSplitter1.Name = "ultraSplitter1";
            this.ultraSplitter1.RestoreExtent = 205;
            this.ultraSplitter1.ButtonExtent = 150;
            this.ultraSplitter1.Size = new System.Drawing.Size(1152, 13);
            this.ultraSplitter1.TabIndex = 9;
            // 
            // InstitutionDetailFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(978, 598);
            this.Controls.Add(this.tabData);
            this.Controls.Add(this.ultraSplitter1);
            this.Controls.Add(this.panLeft);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InstitutionDetailFRM";
            this.Text = "InstitutionDetailFRM";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InstitutionDetailFRM_FormClosing);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1_Fill_Panel.ClientArea.ResumeLayout(false);
            this.panel1_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmAttachment)).EndInit();
            this.ultraTabPageControl9.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl22.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl29.ResumeLayout(false);
            this.ultraTabPageControl5.ResumeLayout(false);
            this.ultraTabPageControl6.ResumeLayout(false);
            this.ultraTabPageControl7.ResumeLayout(false);
            this.ultraTabPageControl8.ResumeLayout(false);
            this.ultraTabPageControl10.ResumeLayout(false);
            this.ultraTabPageControl26.ResumeLayout(false);
            this.cooperativeInstitutionCTRL1.ResumeLayout(false);
            this.ultraTabPageControl11.ResumeLayout(false);
            this.ultraTabPageControl23.ResumeLayout(false);
            this.ultraTabPageControl24.ResumeLayout(false);
            this.ultraTabPageControl21.ResumeLayout(false);
            this.ultraTabPageControl25.ResumeLayout(false);
            this.ultraTabPageControl27.ResumeLayout(false);
            this.ultraTabPageControl28.ResumeLayout(false);
            this.ultraTabPageControl18.ResumeLayout(false);
            this.ultraTabPageControl17.ResumeLayout(false);
            this.ultraTabPageControl30.ResumeLayout(false);
            this.panLeft.ResumeLayout(false);
            this.panRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpDiscounts)).EndInit();
            this.grpDiscounts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdDiscounts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabData)).EndInit();
            this.tabData.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Builds the main and attachment toolbars from roles and module settings; must run after
		/// the tabs exist and uses Institution as it stands at that moment.
		/// </summary>
		void InitializeToolbarsManagers()
		{
			// tools
			this.tbmMain.ImageListSmall = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.CommonImageListSmall;
			UltraToolbar tMain = this.tbmMain.Toolbars["tbMain"];
			// Passed to the buttons that the module setting may hide; the role-gated buttons do
			// not receive it.
			List<string> hiddenButtons = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>()
				.InstitutionDetailHiddenToolbarButtons;
			addMenuItem(this.tbmMain, tMain, "tbMain_UpdateRequest", "Request Update",
				dalnetix.Client.Win.SharedResources.ImageListFRM.Instance
					.ilstGetIndexFromName("Institution_updateRequest.png"),
				hiddenButtons);
			if (AppSession.Instance.IsUserInRole(SectionType.Institution, ActionType.EditInstitutionInfo))
				addMenuItem(this.tbmMain, tMain, "tbData_ContactInfoEdit", "Edit Contact Info",
					dalnetix.Client.Win.SharedResources.ImageListFRM.Instance
						.ilstGetIndexFromName("Institution_updateRequest.png"));
			if (AppSession.Instance.IsUserInRole(SectionType.Institution, ActionType.PersonOnlineEdit))
				addMenuItem(this.tbmMain, tMain, "tbData_PersonOnlineEdit", "Edit Person Online",
					dalnetix.Client.Win.SharedResources.ImageListFRM.Instance
						.ilstGetIndexFromName("User_add.png"));
			addMenuItem(this.tbmMain, tMain, "tbMain_DynField_Institution", "Institution Profile",
				dalnetix.Client.Win.SharedResources.ImageListFRM.Instance
					.ilstGetIndexFromName("Institution_profil.png"),
				hiddenButtons);
			// The contact report and plan buttons are added only when the user lacks the
			// PlanContacts role.
			if (!AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.PlanContacts))
			{
				addMenuItem(this.tbmMain, tMain, "tbMain_NewContact", "Contact Report",
					dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName(
						"ContactReport.png"), hiddenButtons);
				addMenuItem(this.tbmMain, tMain, "tbMain_Plan", "Plan Contact",
					dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName(
						"Visit_new.png"), hiddenButtons);
			}

			if (AppSession.Instance.IsUserInRole(SectionType.TargetGroup, ActionType.TMDetailPharmacyBtn))
			{
				CommonGuiServices.addMenuItem(this.tbmMain, tMain, "tbData_TMDetail", "TM Detail",
					dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("TM_detail.png"));
			}

			if (AppSession.Instance.HasRightsForContracts())
			{
				// The contract toolbar is added as a separate toolbar and is told when the form is
				// first shown.
				var contractToolbar = new welvolor.dalnetix.Client.Win.App.Controls.ContractToolbar(this.tbmMain, this,
					welvolor.dalnetix.Client.Win.App.Controls.ContractToolbar.ContractToolbarType.All, this.Modal,
					AppSession.Instance.GetModuleSettingDto<Dalnetix.Contract.Service.Contract.Dto.ContractModuleSettingDto>()
						.HiddenContractToolbarButtons, true);

				this.Shown += contractToolbar.ParentForm_Shown;
				this.tbmMain.Toolbars.Add(contractToolbar);
			}
            if (AppSession.Instance.IsUserInRole(SectionType.Makler, ActionType.View))
            {
                addMenuItem(this.tbmMain, tMain, "tbData_ConsultingModule",
                    "Consulting Module", dalnetix.Client.Win.SharedResources.ImageListFRM.Instance
                        .ilstGetIndexFromName("Makler.png"));
                // The consulting button is forced to show image and text.
                tbmMain.Tools["tbData_ConsultingModule"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText; 
            }
			if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.Print) ||
			    AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.PrintPDF))
			{
				// The template combo is added before SetPrintTemplates runs, because that method
				// only fills the combo if it already exists.
				var tbLink = new ComboBoxTool("tbMain_cmbPrintTemplate");
				tbLink.SharedProps.Width = 150;
				tbmMain.Tools.Add(tbLink);
				tMain.Tools.AddTool("tbMain_cmbPrintTemplate");
				// Finds templates for the data owner's Print and PrintPDF roles in the institution
				// detail section of the Windows client.
				var undefinedTempl = welvolor.dalnetix.Core.Objects.PrintTemplateBO.FindTemplatesForRoles(
					AppSession.Instance.DataOwnerUser.Roles
						.Where(p => (p.Definition.ActionType == ActionType.Print ||
						             p.Definition.ActionType == ActionType.PrintPDF)
						            && p.Definition.SectionType == SectionType.InstitutionDetail
						            && p.Definition.ApplicationType == ApplicationType.WinClient).ToList());
				this.SetPrintTemplates(undefinedTempl);
				if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.Print))
				{
					// The print and PDF buttons are added but disabled when no template was found.
					addMenuItem(this.tbmMain, tMain, "tbMain_Print", "Print",
						dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName(
							"Print.png")).SharedProps.Enabled =
						undefinedTempl.Count > 0;
					tbmMain.Tools["tbMain_Print"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
				}

				if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.PrintPDF))
				{
					addMenuItem(this.tbmMain, tMain, "tbMain_ExportPDF", "Export PDF",
						dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName(
							"print_PDF.png"))
							.SharedProps.Enabled = undefinedTempl.Count > 0;
					tbmMain.Tools["tbMain_ExportPDF"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
				}
			}

			//tbAttachment
			this.tbmAttachment.ImageListSmall =
				dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.CommonImageListSmall;
			CommonGuiServices.addMenuItem(this.tbmAttachment, this.tbmAttachment.Toolbars["tbAttachment"], "tbData_AddAttachment",
				"Add Attachments", dalnetix.Client.Win.SharedResources.ImageListFRM.Instance
					.ilstGetIndexFromName("AddRound.png"));
			// The add-attachments button is enabled only for users with the institution detail
			// DeleteAttachment role.
			if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.DeleteAttachment))
			{
				if (this.tbmAttachment.Tools.Exists("tbData_AddAttachment"))
				{
					this.tbmAttachment.Tools["tbData_AddAttachment"].SharedProps.Enabled = true;
				}
			}
			else if (this.tbmAttachment.Tools.Exists("tbData_AddAttachment"))
			{
				this.tbmAttachment.Tools["tbData_AddAttachment"].SharedProps.Enabled = false;
			}

			// Each configured link becomes a button keyed tbMain_Link0, tbMain_Link1 and so on;
			// the default branch of tbmMain_ToolClick opens the URL stored in its Tag.
			List<welvolor.dalnetix.Core.Values.HPlinkVO> links =
				HPlinkBO.findForUserAndKey(AppSession.Instance.DataOwnerUser.Values, "INSTITUTION_LINK");
			int i = 0;
			if (links?.Count > 0)
			{
				var iss = Dalnetix.Core.ServiceLocator.Locator
							.Get<IInstitutionSearchService>("InstitutionSearchService");

				foreach (welvolor.dalnetix.Core.Values.HPlinkVO hpLink in links)
				{
					var link = addMenuItem(this.tbmMain, tMain, "tbMain_Link" + i++, hpLink.Name, hpLink.Icon);
					// Placeholders are filled once, from the institution values held at
					// construction time.
					string url = iss.TranslateInstitutionPlaceholders(dalnetix.Client.Presentation.Details.DtoHelper
						.CreateDto(Institution.Values), hpLink.Url);
					link.Tag = url;
				}
			}
		}

		/// <summary>
		/// Applies roles, module settings and localization after the designer layout; skipped in
		/// design mode.
		/// </summary>
		private void InitializeComponents()
		{
			if (this.IsDesignMode)
				return;

			this.Text = SharedStringsHelper.Text("InstitutionDetail_frmCaption", this.Text);
			base.localizeFormControls(this);

			tabData.Tabs["tabPersons"].Text = SharedStringsHelper.Text("tabPersons", tabData.Tabs["tabPersons"].Text);
			tabData.Tabs["tabDepartments"].Text = SharedStringsHelper.Text("tabDepartments", tabData.Tabs["tabDepartments"].Text);

			tabData.Tabs["tabSchedule"].Text = SharedStringsHelper.Text("tabSchedule", tabData.Tabs["tabSchedule"].Text);
			// The schedule tab follows the system setting for contact hours.
			tabData.Tabs["tabSchedule"].Visible = AppSession.Instance.SystemInfo.Values.Show_ContactHours;

			tabData.Tabs["tabNotes"].Text = SharedStringsHelper.Text("tabNotes", tabData.Tabs["tabNotes"].Text);

			tabData.Tabs["tabPersonsActivities"].Text = SharedStringsHelper.Text("tabPersonsActivities", tabData.Tabs["tabPersonsActivities"].Text);

			tabData.Tabs["tabSalesDiscount"].Text = SharedStringsHelper.Text("tabSalesDiscount", tabData.Tabs["tabSalesDiscount"].Text);

			tabData.Tabs["tabSdpMapping"].Text = SharedStringsHelper.Text("tabSdpMapping", tabData.Tabs["tabSdpMapping"].Text);
            
			tabData.Tabs["tabHistory"].Text = SharedStringsHelper.Text("tabHistory", tabData.Tabs["tabHistory"].Text);

			// Without the ListFinance role the finance tab is hidden; with it the caption is
			// localized.
			if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ListFinance))
				tabData.Tabs["tabFinance"].Text = SharedStringsHelper.Text("tabFinance", tabData.Tabs["tabFinance"].Text);
			else tabData.Tabs["tabFinance"].Visible = false;

			tabData.Tabs["tabPersonsActivities"].Visible = AppSession.Instance
				.GetModuleSetting<DetailsCardsModuleSetting>().ShowPersonsActivities;

			// The lambda reads Institution when called, so RefreshWarehouse always lists the
			// current institution, newest transfer first.
			whDataGrid.RefreshMethod =
				() => dalnetix.Core.Objects.Warehouse.WarehouseTransactionBO
					.SummaryForRefBe(Institution.Values).OrderByDescending(s => s.TransferDate).ToList();

			if (!(AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.View)))
			{
				tabData.Tabs["tabWarehouse"].Visible = false;
			}
			else
			{
				// Uses the warehouse menu caption for the tab text.
				tabData.Tabs["tabWarehouse"].Text = SharedStringsHelper.Text("mnuWarehouse_Main", "Warehouse");
			}

			tabData.Tabs["tabProvider"].Text = LocalizationHelper.Instance.getResString(this, "tabProvider", tabData.Tabs["tabProvider"].Text);
			tabData.Tabs["tabChain"].Text = LocalizationHelper.Instance.getResString(this, "tabChain", tabData.Tabs["tabChain"].Text);

			// Runs while Institution still holds the initial empty object, which affects the link
			// URLs it builds.
			this.InitializeToolbarsManagers();
			this.tabData.Tabs["tabNotes"].Visible =
				AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ViewNotes);
			tabData.Tabs["tabCatchmentDoctor"].Visible = AppSession.Instance
				.GetModuleSetting<DetailsCardsModuleSetting>().ShowCatchmentPharmacies;

			tabData.Tabs["tabCooperativeInstitution"].Visible = AppSession.Instance
				.GetModuleSetting<DetailsCardsModuleSetting>().ShowCooperativeInstitution;

			//Load stylesheet
			WinFormStyleHelper.Instance.LoadResources(this);

			this.Icon = dalnetix.Client.Win.SharedResources.ImageListFRM.GetIcon(dalnetix.Client.Win.SharedResources
				.ImageListFRM.Icons.Institution);

			tabData.Tabs["tabCatchmentDoctor"].Text =
				SharedStringsHelper.Text("tabCatchmentDoctor", tabData.Tabs["tabCatchmentDoctor"].Text);

			tabData.Tabs["tabCooperativeInstitution"].Text =
				SharedStringsHelper.Text("tabCooperativeInstitution", tabData.Tabs["tabCooperativeInstitution"].Text);

			// Transfer order handlers are wired only with the view right, and the profile
			// recalculation subscription only when both that right and the dynamic profile setting
			// hold.
			bool hasRights = AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.View);
			if (hasRights)
			{
				if (AppSession.Instance.GetModuleSetting<ProfilesModuleSetting>().UseDynamicCalculatedProfiles)
				{
					welvolor.dalnetix.Client.Win.Base.Services.GlobalEvents.Instance.OnDynamicProfilesRecalculatedMessageHandler +=
						GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler;
				}

				grdTO.NewDataSetDemandedMessageHandler += grdTO_NewDataSetDemandedMessageHandler;
				grdTO.ExportToClientMessageHandler += GrdTO_ExportToClientMessageHandler;
				// refreshTO switches this flag off for its own RefreshData call and back on
				// afterwards.
				grdTO.RefreshDemandsNewDataSet = true;
			}
			tabData.Tabs["tabTO"].Visible = hasRights;

			tabData.Tabs["tabTO"].Text = SharedStringsHelper.Text("mnuTransferOrders", "Transfer Orders");

			// institution map
			if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ViewMap))
			{
				tabData.Tabs["tabMap"].Text = SharedStringsHelper.Text("tabMap", "Map");
			}
			else
			{
				this.tabData.Tabs["tabMap"].Visible = false;
			}

			// relations
			if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ViewRelations))
			{
				tabData.Tabs["tabRelations"].Text = SharedStringsHelper.Text("tabRelations", "Relations");
			}
			else
			{
				this.tabData.Tabs["tabRelations"].Visible = false;
			}

			//goals tab
			if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ListNotesGoal))
			{
				tabData.Tabs["tabGoals"].Text = SharedStringsHelper.Text("tabGoals", "Goals");
				// The goals tab shows only notes of the GOAL_NOTE type and the notes tab shows all
				// other types; if that type is not found both filters stay null.
				TelsaVio.Core.Values.NoteTypeVO goalType = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.NoteTypeVO>.Instance.List.FirstOrDefault(t => t.TypeKey == "GOAL_NOTE");
				if (goalType != null)
				{
					goalLister.FilteredNoteTypes = new List<TelsaVio.Core.Values.NoteTypeVO>() { goalType };
					noteLister.FilteredNoteTypes = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.NoteTypeVO>.Instance.List.Where(t => t != goalType).ToList();
				}
			}
			else
			{
				tabData.Tabs["tabGoals"].Visible = false;
			}

			//history
			tabData.Tabs["tabHistory"].Visible = AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ViewHistory);

			//attachment
			tabData.Tabs["tabAttachment"].Visible = AppSession.Instance
				.GetModuleSetting<DetailsCardsModuleSetting>().ShowAttachmentsInInstitutionDetail;
			this.tbmAttachment.Toolbars["tbAttachment"].Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;
			this.tabData.Tabs["tabAttachment"].Text = LocalizationHelper.Instance.getResString(this, "tabAttachment",
				this.tabData.Tabs["tabAttachment"].Text);

			// Gross To Net
			if (AppSession.Instance.IsUserInRole(SectionType.GrossToNet, ActionType.View))
			{
				tabData.Tabs["tabG2N"].Text = SharedStringsHelper.Text("tabG2N", "Gross To Net");
				_GrossToNetSearchForm = new Dalnetix.Client.Win.GrossToNet.GrossToNetListModule();
				// The institution comes from FilterByInstitution set in refreshData, so the
				// module's own institution field is hidden.
				_GrossToNetSearchForm.HideInstitutionSearchField();
				this.ultraTabPageControl12.Controls.Add(new System.Windows.Forms.Integration.ElementHost
					{ Dock = DockStyle.Fill, Child = _GrossToNetSearchForm.View });
				_GrossToNetSearchForm.Start();
			}
			else
			{
				this.tabData.Tabs["tabG2N"].Visible = false;
			}

			// Issues
			if (AppSession.Instance.IsUserInRole(SectionType.Issues, ActionType.View))
			{
				tabData.Tabs["tabIssues"].Text = SharedStringsHelper.Text("tabIssues", "Issues");
				_IssueSearchForm = new Dalnetix.Client.Win.Issues.IssueListModule();
				// Initialize runs before the field is hidden and before Start.
				_IssueSearchForm.Initialize();
				_IssueSearchForm.HideInstitutionSearchField();
				this.ultraTabPageControl13.Controls.Add(new System.Windows.Forms.Integration.ElementHost
					{ Dock = DockStyle.Fill, Child = _IssueSearchForm.View });
				_IssueSearchForm.Start();
			}
			else
			{
				this.tabData.Tabs["tabIssues"].Visible = false;
			}

			// profiles

			this.tabData.Tabs["tabProfiles"].Visible = AppSession.Instance
				.GetModuleSetting<DetailsCardsModuleSetting>().ShowProfilesOnInstitutuionDetailCard;

			// When shown, the profiles tab is moved to the first position.
			if (this.tabData.Tabs["tabProfiles"].Visible)
			{
				this.tabData.Tabs["tabProfiles"].VisibleIndex = 0;
				this.tabData.Tabs["tabProfiles"].Visible = true;

				tabData.Tabs["tabProfiles"].Text = SharedStringsHelper.Text("tabProfiles", "Profiles");
			}

			// dashboard
			tabData.Tabs["tabCustomerDashboard"].Text = LocalizationHelper.Instance.getResString(this,
				"tabCustomerDashboard", this.tabData.Tabs["tabCustomerDashboard"].Text);
			// A selected report renders at once and raises ShowReportEvent; the dashboard panel
			// starts disabled and hidden.
			rsReportWinDropDownCTRL1.AutoRenderReport = true;
			rsReportWinDropDownCTRL1.ShowReportEvent += rsReportWinDropDownControl1_OnShowReportEvent;
			this.enableReportWinControl(false);

			//Contracts
			if (AppSession.Instance.IsUserInRole(SectionType.InstitutionDetail, ActionType.ViewContracts))
			{
				tabData.Tabs["tabContracts"].Text =
					LocalizationHelper.Instance.getResString(this, "tabContracts", tabData.Tabs["tabContracts"].Text);

				// The control is created here and hosted in panContracts; refreshData and tab
				// selection fill it.
				contractListWithToolbarCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.ContractListWithToolbarCTRL(false, true, "InstitutionDetailFRM");
				this.panContracts.Controls.Add(contractListWithToolbarCTRL1);

				contractListWithToolbarCTRL1.Dock = DockStyle.Fill;
				contractListWithToolbarCTRL1.IGStyleSetName = this.IGStyleSetName;
			}
			else
			{
				this.tabData.Tabs["tabContracts"].Visible = false;
			}

			// The messages tab follows the module setting; its view is built in refreshData.
			tabData.Tabs["tabMessages"].Visible = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>()
				.ShowMessagesTab;
			tabData.Tabs["tabMessages"].Text = LocalizationHelper.Instance.getResString(this, "tabMessages", 
				tabData.Tabs["tabMessages"].Text);
		}

		/// <summary>
		/// The sender is the transfer order instance itself; any other sender is ignored.
		/// </summary>
		void GrdTO_ExportToClientMessageHandler(object sender, EventArgs e)
		{
			if (sender is welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO)
			{
				Dalnetix.WinClient.Controls.TransferOrder.TOExporterToTemplate.SendExportToInstitution(
					new List<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO>()
						{ sender as welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO },
					AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.TransferOrder.TransferOrdersModuleSetting>());
			}
		}

		/// <summary>
		/// Builds the profile view on the first call and hooks its closing logic into FormClosing;
		/// later calls reinitialize the existing view model with the current institution.
		/// </summary>
		void reloadProfiles()
		{
			if (!this.tabData.Tabs["tabProfiles"].Visible)
				return;
			if (this.ultraTabPageControl15.Controls.Count == 0)
			{
				var ctrl = dalnetix.Client.Smart.Views.Details.DynamicFieldView
					.CreateWinformsWrapper(Institution);
				this.FormClosing += ((dalnetix.Client.Smart.Shared.IClosing)ctrl.Child).OnClosing;
				this.ultraTabPageControl15.Controls.Add(ctrl);
			}
			else
			{
				// Expects the page's only child to be an ElementHost holding a DynamicFieldView.
				var ctrl = (this.ultraTabPageControl15.Controls[0] as System.Windows.Forms.Integration.ElementHost)?.Child
					as dalnetix.Client.Smart.Views.Details.DynamicFieldView;
				(ctrl?.DataContext as dalnetix.Client.Presentation.Details.DynamicFieldViewModel)
					.InitializeData(Institution);
			}

		}

		/// <summary>
		/// Dispatches toolbar buttons by key; keys not listed fall through to the link check.
		/// </summary>
		private async void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
		{
			switch (e.Tool.Key)
			{
				case "tbMain_UpdateRequest":
					showUpdateRequest();
					break;
				case "tbMain_DynField_Institution":
					showDynFields();
					// The profile tab is reloaded after the dialog call returns, to reflect edits
					// made there.
					reloadProfiles();
					break;
				case "tbMain_Plan":
					planContact();
					break;
				case "tbMain_NewContact":
					newContactReport();
					break;
				case "tbData_TMDetail":
					ShowTMDetail();
					break;
				case "tbData_ContactInfoEdit":
					GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ContactInfoEdit,
						this.Institution.Values);
					// The institution is reloaded from its id so the header shows the edited
					// contact data; setting Institution also reruns refreshData.
					refreshInstitutionDetail(true);
					break;
				case "tbData_PersonOnlineEdit":
					GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonOnlineEdit);
					break;
				case "tbMain_Print":
					Print(false);
					break;
				case "tbMain_ExportPDF":
					Print(true);
					break;
                case "tbData_ConsultingModule":
                    StartConsultingModule();
                    break;
                default:
					// Only link buttons carry a URL in their Tag; other keys are ignored.
					if (e.Tool.Key.StartsWith("tbMain_Link"))
					{
						TelsaVio.Client.Win.Base.Services.ShellHelper.OpenFile(tbmMain.Tools[e.Tool.Key].Tag as string);
					}

					break;
			}
		}

		/// <summary>
		/// With the flag set, replaces the business object by a fresh one loaded by id, which runs
		/// refreshData through the setter, and then points the header view at it.
		/// </summary>
		void refreshInstitutionDetail(bool bReloadInstitution = false)
		{
			if (bReloadInstitution)
			{
				this.Institution = new InstitutionBO(Institution.Values.Id);
				Institution.ensureLoaded();
			}

			instViewMain.Institution = Institution;
		}

        void StartConsultingModule()
        {
			// The institution is loaded before being handed to the consulting form.
			InstitutionBO inst = Institution;
			inst.ensureLoaded();
			GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ConsultingModule
				, base.LocalizeKey("mnuConsulting_RiskAndPensions", "Makléř"), inst, 
                dalnetix.Client.Win.SharedResources.ImageListFRM.GetIcon(dalnetix.Client.Win.SharedResources.ImageListFRM.Icons.Makler));
		}

		/// <summary>
		/// Loads tab contents when the user selects them rather than in refreshData.
		/// </summary>
		private void tabData_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
		{
			switch (e.Tab.Key)
			{
				case "tabActivities":
					refreshActivities();
					break;
				case "tabPersonsActivities":
					refreshPersonsActivities();
					break;
				case "tabSchedule":
					refreshContactHours();
					break;
				case "tabNotes":
					RefreshNotes(noteLister);
					break;
				case "tabGoals":
					RefreshNotes(goalLister);
					break;
				case "tabFinance":
					// The contract filter is cleared and hidden before each reload of the finance
					// search.
					if (tabData.Tabs["tabFinance"].Visible)
					{
						financeSearchCTRL.IncludeContractChecked = false;
						financeSearchCTRL.IncludeContractVisible = false;
						financeSearchCTRL.InitializeFinance(this.Institution.Values);
					}

					break;
				case "tabSalesData":
					refreshSalesData();
					break;
				case "tabTO":
					refreshTO();
					break;
				case "tabIssues":
					// The issues tab is hidden when the module was not created, so selection
					// implies it exists.
					_IssueSearchForm.RunSearch();
					break;
				case "tabContracts":
					if (this.contractListWithToolbarCTRL1 != null)
					{
						contractListWithToolbarCTRL1.FilterSupplier = this.Institution.Values;
						contractListWithToolbarCTRL1.RefreshData();
					}

					break;
			}
		}

		/// <summary>
		/// Both chain lists raise this when the user opens institutions from them.
		/// </summary>
		void InstitutionsSelected(object sender, TelsaVio.Client.Win.App.Controls.InstitutionListCTRL.SelectedEventArgs e)
		{
			ShowInstitutionDetail(e.Institutions);
		}

		/// <summary>
		/// Opens one detail form per selected institution, loading its chain first when not yet
		/// loaded so the new form's chain tabs have data; a null list does nothing.
		/// </summary>
		static void ShowInstitutionDetail(IEnumerable<InstitutionVO> selectedInstitutions)
		{
			if (selectedInstitutions == null)
				return;

			foreach (InstitutionVO item in selectedInstitutions)
			{
				var bo = new InstitutionBO(item);
				bo.ensureLoaded();
				if (!bo.Values.ChainLoaded)
					bo.loadChain(); // lazy loading

				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, bo);
			}
		}

		/// <summary>
		/// Saves contact hours, with the control deciding whether to ask the user; a Yes result
		/// clears the Tag so the next showing reloads.
		/// </summary>
		DialogResult saveData()
		{
			DialogResult res = instContactHoursMain.SaveData(true);

			if (res == DialogResult.Yes)
				instContactHoursMain.Tag = false; //reload after change

			return res;
		}

		private void InstitutionDetailFRM_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The form is hidden while saving; a Cancel or Abort result cancels the close and
			// shows it again.
			this.Hide();
			var result = saveData();
			if (result == DialogResult.Cancel || result == DialogResult.Abort)
			{
				e.Cancel = true;
				this.Show();
			}

			// Unsubscribes from the global profile event when the dynamic profile setting is on.
			if (AppSession.Instance.GetModuleSetting<ProfilesModuleSetting>().UseDynamicCalculatedProfiles)
			{
				welvolor.dalnetix.Client.Win.Base.Services.GlobalEvents.Instance.OnDynamicProfilesRecalculatedMessageHandler
						-= GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler;
			}
		}

		void setGrdRatingTag(bool value)
		{
			this.grdRatings.Tag = value;
		}

		/// <summary>
		/// The event can arrive on another thread, so both steps run through Invoke on the form's
		/// thread: the ratings Tag is cleared first, then the ratings are refreshed.
		/// </summary>
		void GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler(object sender, welvolor.dalnetix.Core.Objects.DynamicProfilesRecalculatedEventArgs e)
		{
			this.Invoke(new Action<bool>(setGrdRatingTag), new object[] { false });
			this.Invoke(new Action(refreshRatings));
		}

		void RefreshWarehouse()
		{
			// Runs the RefreshMethod lambda set in InitializeComponents.
			this.whDataGrid.RefreshData();
		}

		/// <summary>
		/// Opens the update request type selector for this institution.
		/// </summary>
		private void showUpdateRequest()
		{
			// Does nothing without an institution; otherwise opens the request type selector with
			// a one-item list.
			if (Institution == null)
				return;
			GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, new List<InstitutionBO> { Institution });
		}

		/// <summary>
		/// Searches transfer orders for this institution over the whole date range, limited to the
		/// data owners visible under the TransferView right, the states and templates the session
		/// allows, the grid's selected configuration and the tag filter setting.
		/// </summary>
		void refreshTO()
		{
			grdTO.ShowConfigToolBar(welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO.ConfigKey.TransferOrder);

			var owners = welvolor.dalnetix.Core.Objects.DataOwnersBO.ListDataOwnerUsersForRole(AppSession.Instance.DataOwnerUser.FindRole(welvolor.dalnetix.Core.Values.ApplicationType.WinClient, SectionType.TransferOrders, ActionType.TransferView, default(ApplicationInstanceType)),
				AppSession.Instance.DataOwnerUser.Values);
			List<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceStateTypeVO> states = AppSession.Instance.TransferOrderStatesByRight;
			List<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO> templates = AppSession.Instance.TransferOrderTemplates;

			grdTO.DataSource = welvolor.dalnetix.Core.Objects.TransferOrders.TOtemplateInstanceBO.Search(owners,
				new ArrayList(states), DateTime.MinValue, DateTime.MaxValue, Institution.Values, false, Guid.Empty,
				null, null, templates, grdTO.SelectedConfig, null, null, false,
				null, null, null, false, null, AppSession.Instance.DataOwnerUser.Values.Id, null, AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.ApplicationModuleSetting>().FilterByTags);

			// The flag is off while the new data source is shown and back on afterwards.
			grdTO.RefreshDemandsNewDataSet = false;
			grdTO.RefreshData();
			grdTO.RefreshDemandsNewDataSet = true;
		}

		private void grdTO_NewDataSetDemandedMessageHandler(object sender, EventArgs e)
		{
			refreshTO();
		}

        /// <summary>
        /// Refills the template combo, keeping the previous choice when the new list has a matching
        /// value and otherwise selecting the first: with B selected, [A, B] keeps B and [A, C]
        /// selects A. A null list gives an empty combo.
        /// </summary>
        public void SetPrintTemplates(IEnumerable<welvolor.dalnetix.Core.Values.PrintTemplateVO> templates)
		{
			var list = new Infragistics.Win.ValueList();

			foreach (var t in templates ?? Enumerable.Empty<welvolor.dalnetix.Core.Values.PrintTemplateVO>())
			{
				list.ValueListItems.Add(t, t.Name);
			}

			if (tbmMain.Tools.Exists("tbMain_cmbPrintTemplate"))
			{
				var selvalue = (tbmMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).SelectedItem as Infragistics.Win.ValueListItem;

				(tbmMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).ValueList = list;
				if (list.ValueListItems != null && list.ValueListItems.Count > 0)
				{
					if (selvalue != null)
					{
						(tbmMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).SelectedItem =
							list.FindByDataValue(selvalue.DataValue);
					}
					if ((tbmMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).SelectedItem == null)
					{
						(tbmMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Prints or exports the institution with the selected template; does nothing without a
		/// template or an institution.
		/// </summary>
		private void Print(bool printToPdf)
		{
			welvolor.dalnetix.Core.Values.PrintTemplateVO printTemplate = null;

			if ((this.tbmMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).SelectedItem != null)
			{
				printTemplate =
					((this.tbmMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).SelectedItem as Infragistics.Win.ValueListItem)
						.DataValue as welvolor.dalnetix.Core.Values.PrintTemplateVO;
			}

			if (printTemplate == null || Institution == null)
				return;

			// The institution builds the placeholder values the template needs before the document
			// is produced.
			var replDict = Institution.BuildDictionaryForReplacements(printTemplate);
			welvolor.dalnetix.Client.Win.Base.Services.WordUtil.Print(true, printToPdf, replDict, printTemplate, null, null, null,
				null, false, null);
		}

		private async void rsReportWinDropDownControl1_OnShowReportEvent(object sender, EventArgs e)
		{
			TelsaVio.Core.Values.Report.RSReportVO reportToLoad = rsReportWinDropDownCTRL1.SelectedReport;
			// refreshData hides the new-window option, so reports normally render in the dashboard
			// panel.
			if (rsReportWinDropDownCTRL1.ShowInNewWindow == false)
			{
				await dashBoardPanelCtrl.SetReport(reportToLoad);
			}
			else
			{
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.RSReportFRM, reportToLoad,
					LocalizationHelper.Instance.Culture);
			}
		}

		/// <summary>
		/// Enables and shows, or disables and hides, the dashboard panel in one call.
		/// </summary>
		private void enableReportWinControl(bool enable)
		{
			this.dashBoardPanelCtrl.Enabled = enable;
			this.dashBoardPanelCtrl.Visible = enable;
		}

		/// <summary>
		/// The value handed out when this form serves as an object selector: the institution's
		/// values, or null.
		/// </summary>
		public object ObjectSelectorValue => Institution == null ? null : Institution.Values;

	    /// <summary>
	    /// Same query as the warehouse grid's RefreshMethod: the warehouse summary for this
	    /// institution, newest transfer first.
	    /// </summary>
	    IList ListWarehouseSummary()
	    {
	        return dalnetix.Core.Objects.Warehouse.WarehouseTransactionBO
		        .SummaryForRefBe(Institution.Values).OrderByDescending(s => s.TransferDate).ToList();
	    }
    }
}
