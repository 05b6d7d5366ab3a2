/*
 * A detail card for one person, built on the WinForms form base with Infragistics tabs and
 * toolbars. Setting Person runs refreshData, which saves pending contact-hour edits, then points
 * the header lister, the side panels and the visible tab controls at the new person.
 * InitializeComponents runs once after the designer code and shows or hides tabs by user role and
 * module setting; most refresh helpers then check a tab's Visible flag before loading. Boolean Tag
 * flags on the note listers and the contact hours control record what is loaded for the current
 * person, so tabData_SelectedTabChanged reloads only stale pages. Attachment control events become
 * person attachment records, and for questionnaire-linked files also update the stored
 * questionnaire result. Closing saves contact hours first and can be cancelled by the user's
 * answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.App.Controls.Listers;
using TelsaVio.Client.Win.App.Controls.Activity;
using TelsaVio.Client.Win.App.Forms.Controls;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Finance;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.Trials;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Smart.Views.Details;
using dalnetix.Core.Objects.Warehouse;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

namespace TelsaVio.Client.Win.App.Forms.Details
{
    /// <summary>
    /// Summary description for PersonDetailFRM.
    /// </summary>
    public class PersonDetailFRM : AppBaseForm, IObjectSelector
    {
        #region Properties
        /// <summary>
        /// Hidden from designer serialization so the designer never writes a PersonBO into
        /// InitializeComponent. The setter stores the object and then runs refreshData, so every
        /// assignment saves the previous person's contact hours and reloads all panels, even when
        /// the same object is assigned again.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PersonBO Person
        {
            get => _personBO;
            set
            {
                _personBO = value;
                // refreshData is async void and runs synchronously only until its first incomplete
                // await, the map load. When the map tab is visible, the setter can return before
                // the later steps have finished.
                refreshData();
            }
        }
        /// <summary>
        /// Starts as an empty business object rather than null, so Person and ObjectSelectorValue
        /// return something before the first assignment.
        /// </summary>
        private PersonBO _personBO = new PersonBO();
        #endregion
        private ImprovedPanelCTRL panRight;
        /// <summary>
        /// The designer container that owns the toolbars managers and the ImprovedPanel instances;
        /// Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private PersonListerViewCTRL personListerMain;
        private ActivityForObjectInfoCTRL actInfoForPerson;
        private RatingsGridCTRL grdRatings;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabPageControl1;
        /// <summary>
        /// Not created by the designer. InitializeActivities creates it only when the user may view
        /// activities, so it stays null otherwise, and refreshActivities checks for that.
        /// </summary>
        private ActivityForObjectListCTRL personActivities;
        private UltraTabPageControl ultraTabPageControl2;
        private ContactHoursEntryCTRL personContactHoursMain;
        private UltraTabPageControl ultraTabPageControl4;
        private NoteListerCTRL noteLister;
        private UltraTabPageControl ultraTabPageControl3;
        /// <summary>
        /// Tabs are looked up by string key throughout the form, so renaming a key in the designer
        /// breaks every lookup that uses it.
        /// </summary>
        private UltraTabControl tabData;
        private FinanceSearchCTRL financeSearchCTRL;
        private TargetGroupListCTRL targetGroupListCTRL;
        private ImprovedTableLayoutPanelCTRL panProfiles;
        private UltraTabPageControl ultraTabPageControl5;
        private PersonListCTRL personListColleagues;
        private ImprovedPanelCTRL panTop;
        private UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Bottom;
        private UltraTabPageControl ultraTabPageControl6;
        private dalnetix.Client.Win.App.Controls.Listers.CatchmentPharmacyCTRL catchmentPharmacyForPersonCTRL1;
        private dalnetix.Client.Win.App.Controls.Listers.CooperativeDoctorCTRL cooperativeDoctorCTRL1;
        private UltraTabPageControl ultraTabPageControl7;
        private UltraTabPageControl ultraTabPageControl8;
        /// <summary>
        /// Its RefreshMethod is assigned in InitializeComponents; RefreshWarehouse only asks it to
        /// run that delegate.
        /// </summary>
        private RichUltraGridCTRL whDataGrid;
        private UltraTabPageControl ultraTabPageControl9;
        private UltraTabPageControl ultraTabPageControl10;
        /// <summary>
        /// Hosts the WPF networkMap1 view, whose view model refreshData loads when the Relations
        /// tab is visible.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost relationHost;
        private dalnetix.Client.Smart.Views.Details.NetworkMap networkMap1;
        private UltraTabPageControl ultraTabPageControl11;
        private NoteListerCTRL goalLister;
        private UltraTabPageControl ultraTabPageControl12;
        private UltraTabPageControl ultraTabPageControl13;
        private RichUltraGridCTRL grdTrialProjects;
        private RichUltraGridCTRL grdTrialQuestionaires;
        private ImprovedPanelCTRL panTrialQuest;
        private Infragistics.Win.Misc.UltraButton btnTrialQuestSearch;
        private SearchDateCTRL searchDateTrialQuest;
        private UltraTabPageControl ultraTabPageControl14;
        private UltraTabPageControl ultraTabPageControl15;
        private dalnetix.Client.Win.App.Controls.Listers.RecommendedDoctorCTRL recommendedDoctorCTRL1;
        private UltraTabPageControl ultraTabPageControl16;
        private UltraTabPageControl ultraTabPageControl17;
        private UltraTabPageControl ultraTabPageControl18;
        private ImprovedPanelCTRL panContracts;
        private System.Windows.Forms.Panel panel1;
        private dalnetix.Client.Win.Base.Controls.Report.RSReportWinDropDownCTRL rsReportWinDropDownCTRL1;
        private dalnetix.Client.Win.Base.Controls.Report.DashBoardPanelCTRL dashBoardPanelCtrl;
        private Infragistics.Win.Misc.UltraPanel panel1_Fill_Panel;
        private UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Left;
        /// <summary>
        /// Manages the single attachment toolbar docked inside panel1 on the Attachments tab; its
        /// only tool is added in InitializeToolbarsManagers.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmAttachment;
        private UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Top;
        private AttachmentCTRL attachmentCTRL1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmProfiles;
        private MapViewerCTRL mapViewer;
        /// <summary>
        /// Created at runtime only when the user has the ViewContracts role, so every use first
        /// checks it for null.
        /// </summary>
        private welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.ContractListWithToolbarCTRL contractListWithToolbarCTRL1;
        private UltraTabPageControl ultraTabPageControl30;
        /// <summary>
        /// Child is null until refreshData builds a new messages view, which it does on each
        /// refresh while the Messages tab is visible.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost relationHostMessages;

        /// <summary>
        /// Loads no data by itself; the card stays empty until a caller assigns Person.
        /// </summary>
        public PersonDetailFRM()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must run after InitializeComponent because it looks tabs up by key, adds runtime
            // controls to designer-created pages, and hooks events on designer-created controls.
            InitializeComponents();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the component container is released here; the controls on the form are released
            // by the base class's Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Functions

        /// <summary>
        /// Shows dynamic screens and fields
        /// </summary>
        public void showDynFields()
        {
            try
            {
                // Passes the business object itself, so the dynamic fields form works on the same
                // instance this card shows.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, new object[] { _personBO });
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        /// <summary>
        /// Show Institution details
        /// </summary>
        public void showInstitionDetails()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Loads the workplace with only the second flag set before the institution is read
                // from it; the unit view below sets only the fourth flag instead.
                _personBO.Workplace.ensureLoaded(false, true, false, false);
                // The detail form gets a new InstitutionBO wrapped around the workplace's
                // institution value, not the workplace itself.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new object[] { new InstitutionBO(_personBO.Workplace.Values.Institution) });
                Cursor = Cursors.Default;
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        /// <summary>
        /// Show branch detail
        /// </summary>
        public void showInstitionUnitDetails()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Loads the workplace with only the fourth flag set before its institution unit is
                // wrapped for the department detail form.
                _personBO.Workplace.ensureLoaded(false, false, false, true);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionUnitDetailFRM, new object[] { new InstitutionUnitBO(_personBO.Workplace.Values.InstitutionUnit) });
                Cursor = Cursors.Default;
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        /// <summary>
        /// Unlike the other show methods, this one passes the person's value object rather than the
        /// business object.
        /// </summary>
        public void ShowTMDetail()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, new object[] { Person.Values });
                Cursor = Cursors.Default;
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }
        #endregion Functions

        #region Data Events

        /// <summary>
        /// this function executes the main data refresh
        /// </summary>
        private async void refreshData()
        {
            try
            {
                // Saving comes first, while the contact hours control still holds the previous
                // person's data. The result is ignored here, so Abort or Cancel does not stop the
                // refresh. The Tag is then left set, and refreshContactHours below skips reloading
                // that control.
                saveData();

                // With a null person the method stops after saving, and every panel keeps showing
                // the previous person's data.
                if (_personBO == null)
                    return;

                // When the workplace has not been stored yet, findWithWorkplace is called before
                // the person is loaded.
                if(_personBO.Workplace.Values.IsNew)
                    _personBO.findWithWorkplace(true, false);
                _personBO.ensureLoaded(true, true, false);
                // The window caption is the sort name of the person, replacing the localized
                // caption set in InitializeComponents.
                Text = _personBO.Values.SortName;
                personListerMain.Person = _personBO;
                // Both side panels are filtered by the data owner user, not the logged-in user.
                actInfoForPerson.refreshData(AppSession.Instance.DataOwnerUser.Values, _personBO.Values);
                targetGroupListCTRL.refreshData(_personBO, AppSession.Instance.DataOwnerUser.Values);
                refreshActivities();
                refreshRatings();
                // The edit right is only set on listers whose tab is visible; hidden listers keep
                // their previous setting.
                if (tabData.Tabs["tabNotes"].Visible)
                    noteLister.CanEditNotes = AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.EditNotes);
                if (tabData.Tabs["tabGoals"].Visible)
                    goalLister.CanEditNotes = AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.EditGoals);
                // Notes and goals load again for the person now shown: a tab on screen at once,
                // the other when it is selected.
                noteLister.Tag = goalLister.Tag = false;
                // SelectedTab can be null, so the null-conditional keeps this check from throwing
                // before any tab is selected.
                if (tabData.SelectedTab?.Key == "tabNotes")
                    RefreshNotes(noteLister);
                if (tabData.SelectedTab?.Key == "tabGoals")
                    RefreshNotes(goalLister);
                
                // Reloads only if saveData above cleared the control's Tag, which it does unless
                // the user aborted or cancelled saving.
                refreshContactHours();
                refreshColleagues();
                // Catchment pharmacies and cooperative doctors are refreshed even when their tabs
                // are hidden, unlike the warehouse, map, relations and recommended-person data.
                catchmentPharmacyForPersonCTRL1.RefreshData(Person.Values);
                refreshCooperativeDoctor();
                RefreshWarehouse();

                //Visibility of tabbing separate					
                tbmMain.Tools["tbMain_InstitutionUnit"].SharedProps.Visible = tabData.Tabs["tabColleagues"].Visible =
                    Person.Workplace.HasInstitutionUnit;
                // Everything below this await runs only after the map has loaded. An exception
                // from LoadMap is caught by this method's catch block, which then skips all
                // remaining steps.
                if (tabData.Tabs["tabMap"].Visible)
                {
                    await mapViewer.LoadMap(Person.Values.PrintName, Person.Workplace.Values.Address,
                        AppSession.Instance.SystemInfo.Values.DataTeritory);
                }

                if (tabData.Tabs["tabRelations"].Visible)
                {
                    // The load is started but not awaited, so the rest of the refresh does not
                    // wait for the network map.
                    networkMap1.ViewModel.LoadAsync(Person.Values);
                }

                reloadProfiles();
                refreshRecommendedDoctor();
                LoadAttachment();

                dashBoardPanelCtrl.ClientId = _personBO.Values.Id;
                // The interpolated string has no placeholders, so this is a fixed key. It replaces
                // the broader report key set in the designer.
                rsReportWinDropDownCTRL1.ReportRoleDefinitionKey =
                    $"ApplicationType.WinClient,SectionType.PersonDetail,ActionType.ViewReport";
                rsReportWinDropDownCTRL1.CultureInfo = LocalizationHelper.Instance.Culture;
                rsReportWinDropDownCTRL1.ShowInNewWindowVisible = false;
                // Must run before the visibility check below, which reads HasAnyReport from this
                // refresh.
                rsReportWinDropDownCTRL1.RefreshData();
                // The dashboard tab shows only when the user has the report role and at least one
                // report was found for the key above.
                tabData.Tabs["tabCustomerDashboard"].Visible = AppSession.Instance.IsUserInRole(SectionType.PersonDetail,ActionType.ViewReport)
                                                               && rsReportWinDropDownCTRL1.HasAnyReport;

                // Null when the user lacks the ViewContracts role, because InitializeComponents
                // then never creates the control.
                if (contractListWithToolbarCTRL1 != null)
                {
                    contractListWithToolbarCTRL1.FilterSupplier = Person.Values;
                    contractListWithToolbarCTRL1.RefreshData();
                }

                if (tabData.Tabs["tabMessages"].Visible)
                {
                    // A fresh view and view model are built on every refresh, so the previous view
                    // and its event subscription are dropped when Child is replaced.
                    var view = new MessagesView();
                    view.ViewModel.AnnouncementService = Locator.Get<IAnnouncementService>("AnnouncementService");
                    view.ViewModel.Person = Person.Values;
                    view.ViewModel.CurrentUserId = AppSession.Instance.DataOwnerUser.Values.Id;
                    view.ViewModel.CanEdit = true;
                    view.ViewModel.OwnerForm = this;
                    // The unread count is read through the WPF dispatcher before the tab caption
                    // is rebuilt. With a resource text of Messages and three unread items, the tab
                    // reads Messages (3).
                    view.ViewModel.PropertyChanged += (sender, args) =>
                    {
                        if (args.PropertyName == nameof(view.ViewModel.NumberOfUnreadMessages))
                        {
                            var cnt = 0;
                            // Dispatcher.Invoke runs the read synchronously on the WPF
                            // application's thread, which requires a WPF Application object to
                            // exist in the process.
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                cnt = view.ViewModel.NumberOfUnreadMessages;
                            });
                            tabData.Tabs["tabMessages"].Text =
                                LocalizationHelper.Instance.getResString(this, "tabMessages", tabData.Tabs["tabMessages"].Text) +
                                                               " (" + cnt + ")";
                        }
                    };

                    // The view model is refreshed before the view is placed in the host, so the
                    // first layout already has the person's messages.
                    view.ViewModel.Refresh();
                    relationHostMessages.Child = view;
                }
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        private void RefreshWarehouse()
        {
            
            // Skips the query entirely when the user may not view the warehouse, because
            // InitializeComponents hides the tab then.
            if (!tabData.Tabs["tabWarehouse"].Visible)
                return;
            whDataGrid.RefreshData();
        }

        private void refreshCooperativeDoctor()
        {
            // All three inputs are assigned before RefreshData so the control works on the current
            // data owner, user and person.
            cooperativeDoctorCTRL1.DataOwner = AppSession.Instance.DataOwnerUser.Values;
            cooperativeDoctorCTRL1.CurrentUser = AppSession.Instance.CurrentUser.Values;
            cooperativeDoctorCTRL1.PersonOrInstitution = Person.Values;
            cooperativeDoctorCTRL1.RefreshData();
        }

        private void refreshRecommendedDoctor()
        {
            // Unlike the cooperative doctor list, this list is only loaded when its tab is
            // visible.
            if (tabData.Tabs["tabRecommendedPerson"].Visible)
            {
                recommendedDoctorCTRL1.DataOwner = AppSession.Instance.DataOwnerUser.Values;
                recommendedDoctorCTRL1.CurrentUser = AppSession.Instance.CurrentUser.Values;
                recommendedDoctorCTRL1.PersonOrInstitution = Person.Values;
                recommendedDoctorCTRL1.RefreshData();
            }
        }

        /// <summary>
        /// process the save of the data in the form
        /// </summary>
        private DialogResult saveData()
        {
            // The argument asks the control to confirm with the user; None means nothing was
            // pending, OK means saved, and Abort or Cancel are treated by the closing handler as a
            // reason to keep the form open.
            DialogResult result = personContactHoursMain.SaveData(true);
            if (result != DialogResult.Abort && result != DialogResult.Cancel)
            {
                // Clearing the flag forces the schedule to reload on the next refresh, so saved
                // hours are read back from storage and a changed workplace shows its own hours.
                personContactHoursMain.Tag = false;
            }

            // Returned unchanged; the closing handler uses it to decide whether to cancel, while
            // refreshData ignores it.
            return result;
        }

        private void refreshColleagues()
        {
            try
            {
                // Colleagues are only listed for a workplace that has an institution unit, the
                // same condition refreshData uses to show the Colleagues tab.
                if (!Person.Workplace.HasInstitutionUnit)
                    return;
                // The call is not awaited, so colleague loading can still be running when
                // refreshData moves on. The current person's id is passed along with the unit.
                personListColleagues.RefreshDataColleaguesAsync(
                    new InstitutionUnitBO(Person.Workplace.Values.InstitutionUnit), _personBO.Values.Id);
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        private void refreshRatings()
        {
            // Ratings are requested for the person's value object, with null as the second
            // argument.
            grdRatings.RefreshRatings(_personBO.Values, null);
        }

        private void refreshActivities()
        {
            // The control exists only when the user may view activities.
            if(personActivities==null)
            {
                return;
            }
            try
            {
                personActivities.CanViewNotes =
                    AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.ViewNotes);
                personActivities.loadActivities(_personBO);
                // Marks the activity list as loaded for this person.
                personActivities.Tag = true;
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        /// <summary>
        /// The base caption comes from the resource key, with the current text as fallback. A
        /// resource text of Attachments and a count of 2 gives Attachments (2).
        /// </summary>
        private void RefreshNumberOfAttachments(int count)
        {
            tabData.Tabs["tabAttachment"].Text =
                LocalizationHelper.Instance.getResString(this, "tabAttachment", tabData.Tabs["tabAttachment"].Text) + " (" + count + ")";
        }

        private void RefreshAttachments()
        {
            attachmentCTRL1.RefreshData();
            // The tab counts only attachments not marked for deletion, so a pending delete lowers
            // the number at once.
            RefreshNumberOfAttachments(attachmentCTRL1.AttachmentsWithoutForDelete.Count());
        }

        private void LoadAttachment()
        {
            // Nothing is queried when attachments are switched off for person details.
            if (!tabData.Tabs["tabAttachment"].Visible)
                return;

            try
            {
                // All person attachments are loaded first; the loop below decides which of them
                // the grid receives.
                var list = PersonAttachmentBO.ListForPerson(Person.Values).Select(a => a.ToAttachmentRow()).ToList();
                List<AttachmentRow>
                    filteredList = new List<AttachmentRow>(); // the filtered list is shown in the grid
                // Adding is always allowed here; deleting depends on the attachment delete role.
                attachmentCTRL1.CanEdit = true;
                attachmentCTRL1.CanDelete = AppSession.Instance.IsUserInRole(SectionType.Attachment,
                    ActionType.DeleteAttachment);

                foreach (var a in list)
                {
                    // With the delete role, each row gets null. Without it, a row gets true only
                    // when it is not linked to a questionnaire result. A plain file then gets true
                    // and a call report file gets false.
                    a.CanDelete = attachmentCTRL1.CanDelete ? (bool?) null : a.StdQnrResultId == Guid.Empty;
                    // Rows without an uploader are always shown; others only if the data owner may
                    // view attachments for the uploading user.
                    if (a.UserId == Guid.Empty || AppSession.Instance.IsDataOwnerInRole(SectionType.PersonDetail,
                        ActionType.ViewAttachments, new UserVO(a.UserId)))
                    {
                        // A questionnaire-linked file is annotated with the call report's date and
                        // author. That takes a result lookup, an activity load and a user load for
                        // each such row.
                        if (a.StdQnrResultId != Guid.Empty)
                        {
                            var res = new StdQnrResultBO();
                            res.find(a.StdQnrResultId);
                            ActivityBO act = new ActivityBO(res.Values.Owner);
                            act.ensureLoaded();
                            // If the activity has no owner, a user with an empty id is loaded, and
                            // its user name goes into the note.
                            UserBO user = new UserBO(new UserVO(act.Values.Owner != null ? act.Values.Owner.Id : Guid.Empty));
                            user.ensureLoaded();
                            a.Note = string.Format(
                                SharedStringsHelper.Text("UP_CallReportAttachment",
                                    "This file was attached to a call report for date {0} by {1}."),
                                act.Values.DateFrom.ToShortDateString(), user.Values.UserName);
                        }
                            
                        filteredList.Add(a);
                    }
                }
                // Replaces the control's list with the filtered rows before the tab count is
                // recomputed from the control.
                attachmentCTRL1.Attachments = filteredList;
                RefreshNumberOfAttachments(attachmentCTRL1.AttachmentsWithoutForDelete.Count());
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        void tbmAttachment_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The attachment toolbar has only this tool; any other key is ignored.
            if (e.Tool.Key == "tbData_AddAttachment")
            {
                attachmentCTRL1.BrowseForAttachments();
            }
        }

        private void AttachmentCTRL1_AfterBinaryDataUpdatedAtServer(object sender,
            AttachmentCTRL.AttachmentEventArgs e)
        {
            AttachmentRow attachmentVO = e.AttachmentRow;
            // A new row creates a person attachment that links the uploaded binary data to this
            // person, stamped with and saved by the data owner.
            if (attachmentVO.IsNew)
            {
                new PersonAttachmentBO(new PersonAttachmentVO
                {
                    BinaryDataId = attachmentVO.BinaryDataId,
                    Person = _personBO.Values,
                    Name = attachmentVO.FileName,
                    UserId = AppSession.Instance.DataOwnerUser.Values.Id
                }).Save(AppSession.Instance.DataOwnerUser.Values);
            }
            else if (attachmentVO.DataChanged)
            {
                var att = new PersonAttachmentBO();
                // Only the file name is copied back for a changed row, and nothing is saved if the
                // attachment record is no longer found.
                if (att.find(attachmentVO.AttachmentId))
                {
                    att.Values.Name = attachmentVO.FileName;
                    att.Save(AppSession.Instance.DataOwnerUser.Values);
                }
            }
        }

        private void AttachmentCTRL1_AfterBinaryDataDeletedAtServer(object sender,
            AttachmentCTRL.AttachmentEventArgs e)
        {
            // Deletes the person attachment by id alone, without loading it first.
            var vo = new PersonAttachmentVO
            {
                Id = e.AttachmentRow.AttachmentId
            };

            var bo = new PersonAttachmentBO(vo);
            bo.Delete(AppSession.Instance.DataOwnerUser.Values);

            // For a file that came from a call report, the binary reference must also leave the
            // questionnaire result. The result is only saved when the result is found, the
            // questionnaire loads and the owning activity loads.
            if (e.AttachmentRow.StdQnrResultId != Guid.Empty)
            {
                var result = new StdQnrResultBO();
                if (result.find(e.AttachmentRow.StdQnrResultId))
                {
                    var stdQ = new StdQuestionaireBO(result.Values.StdQuestionaire);
                    stdQ.Result = result;
                    if (stdQ.ensureLoaded())
                    {
                        // Result attachments are matched by their Id against the row's binary data
                        // id, not the attachment id.
                        stdQ.Result.Values.Attachments.RemoveAll(i => i.Id == e.AttachmentRow.BinaryDataId);
                        var owner = new ActivityBO(result.Values.Owner);
                        if (owner.ensureLoaded())
                        {
                            stdQ.saveToResult(true, result.Values.Owner, AppSession.Instance.DataOwnerUser.Values, out _, true);
                        }
                    }
                }
            }
        }

        private void AttachmentCTRL1_DeleteRequired(object sender, AttachmentCTRL.AttachmentEventArgs e)
        {
            // Saving first makes the server state current, so the reload and recount that follow
            // read it back. The two handlers below do the same.
            attachmentCTRL1.SaveAttachments();
            RefreshAttachments();
        }

        private void AttachmentCTRL1_BinaryDataChanged(object sender, AttachmentCTRL.AttachmentEventArgs e)
        {
            attachmentCTRL1.SaveAttachments();
            RefreshAttachments();
        }

        private void AttachmentCTRL1_AttachmentsCountChanged(object sender, EventArgs e)
        {
            attachmentCTRL1.SaveAttachments();
            RefreshAttachments();
        }
        #endregion DataEvents

        #region GUI Events

        /// <summary>
        /// Opens the update request type selector for this person.
        /// </summary>
        private void showUpdateRequest()
        {
            // The getter returns the field, so this is only null after a caller has assigned null.
            if (Person == null)
                return;
            // This form type receives a list of persons, so a single-element list is passed
            // instead of an object array.
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, new List<PersonBO> { Person });
        }

        private void planContact()
        {
            try
            {
                // The planning form takes a list of filter objects; here it holds only this
                // person's business object.
                ArrayList alFilters = new ArrayList();
                alFilters.Add(Person);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlanEventMultiFRM, new object[] { alFilters });
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }
        /// <summary>
        /// start contact diary for new contact
        /// </summary>
        private void newContactReport()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Creates an activity for the person on the first open day of the current
                // schedule. On failure, the cursor is reset and no question is asked.
                if (!((ScheduleGUIO)AppSession.Instance.CurrentSchedule).createNewActivityForFirstOpenDay(Person, true))
                {
                    Cursor = Cursors.Default;
                    return;
                }
                Cursor = Cursors.Default;
                if (AppMessageBox.Show(this.LocalizeKey("msgShowPlanner", "Do you want to view the Planner now?"), "Question",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ActivityReportFRM);
                }
                // Runs whether or not the planner was opened, so the new activity shows in the
                // Activities tab.
                refreshActivities();
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        private void RefreshNotes(NoteListerCTRL lister)
        {
            try
            {
                // Notes load once per person; the Tag flag stops reloads on later tab switches, and
                // refreshData clears it.
                if (lister.Tag == null || !(bool) lister.Tag)
                {
                    // The load is not awaited, so Tag is set as soon as loading starts, not when
                    // it finishes.
                    lister.LoadNotesAsync(_personBO.Values);
                    lister.Tag = true;
                }
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        private void refreshContactHours()
        {
            try
            {
                // Contact hours load only while the Tag flag is unset; saveData clears it unless
                // edits are still pending.
                if (personContactHoursMain.Tag == null || !(bool) personContactHoursMain.Tag)
                {
                    // The busy indicator surrounds a synchronous load, which keeps the form
                    // unresponsive until HideBusy.
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                    // Contact hours belong to the workplace, so the control is loaded from the
                    // workplace values, not from the person.
                    personContactHoursMain.refreshData(_personBO.Workplace.Values);
                    personContactHoursMain.Tag = true;
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                }
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }
        #endregion GUI Events

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            UltraTab ultraTab1 = new UltraTab();
            UltraTab ultraTab2 = new UltraTab();
            UltraTab ultraTab3 = new UltraTab();
            UltraTab ultraTab4 = new UltraTab();
            UltraTab ultraTab5 = new UltraTab();
            UltraTab ultraTab6 = new UltraTab();
            UltraTab ultraTab7 = new UltraTab();
            UltraTab ultraTab8 = new UltraTab();
            UltraTab ultraTab9 = new UltraTab();
            UltraTab ultraTab10 = new UltraTab();
            UltraTab ultraTab11 = new UltraTab();
            UltraTab ultraTab12 = new UltraTab();
            UltraTab ultraTab13 = new UltraTab();
            UltraTab ultraTab14 = new UltraTab();
            UltraTab ultraTab15 = new UltraTab();
            UltraTab ultraTab16 = new UltraTab();
            UltraTab ultraTab17 = new UltraTab();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbAttachment");
            UltraTab ultraTab18 = new UltraTab();
            UltraTab ultraTab19 = new UltraTab();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonDetailFRM));
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar3 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.personContactHoursMain = new ContactHoursEntryCTRL();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.noteLister = new NoteListerCTRL();
            this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.goalLister = new NoteListerCTRL();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.financeSearchCTRL = new FinanceSearchCTRL();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.personListColleagues = new TelsaVio.Client.Win.App.Controls.PersonListCTRL();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.catchmentPharmacyForPersonCTRL1 = new dalnetix.Client.Win.App.Controls.Listers.CatchmentPharmacyCTRL();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.whDataGrid = new RichUltraGridCTRL();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.cooperativeDoctorCTRL1 = new dalnetix.Client.Win.App.Controls.Listers.CooperativeDoctorCTRL();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.mapViewer = new welvolor.dalnetix.Client.Win.Base.Controls.MapViewerCTRL();
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.relationHost = new System.Windows.Forms.Integration.ElementHost();
            this.networkMap1 = new dalnetix.Client.Smart.Views.Details.NetworkMap();
            this.ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grdTrialProjects = new RichUltraGridCTRL();
            this.ultraTabPageControl13 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grdTrialQuestionaires = new RichUltraGridCTRL();
            this.panTrialQuest = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.btnTrialQuestSearch = new Infragistics.Win.Misc.UltraButton();
            this.searchDateTrialQuest = new TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL();
            this.ultraTabPageControl14 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.recommendedDoctorCTRL1 = new dalnetix.Client.Win.App.Controls.Listers.RecommendedDoctorCTRL();
            this.ultraTabPageControl15 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl16 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl17 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl18 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panContracts = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.ultraTabPageControl30 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.relationHostMessages = new System.Windows.Forms.Integration.ElementHost();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.attachmentCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL();
            this._panel1_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            this.tbmAttachment = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._panel1_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            this._panel1_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            this._panel1_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            this.tabData = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.personListerMain = new TelsaVio.Client.Win.App.Controls.Listers.PersonListerViewCTRL();
            this.panRight = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.targetGroupListCTRL = new welvolor.dalnetix.Client.Win.App.Controls.TargetGroupListCTRL();
            this.actInfoForPerson = new TelsaVio.Client.Win.App.Controls.Activity.ActivityForObjectInfoCTRL();
            this.grdRatings = new welvolor.dalnetix.Client.Win.App.Controls.RatingsGridCTRL();
            this.panTop = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._AppBaseForm_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            this._AppBaseForm_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            this._AppBaseForm_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            this._AppBaseForm_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            this.dashBoardPanelCtrl = new dalnetix.Client.Win.Base.Controls.Report.DashBoardPanelCTRL();
            this.rsReportWinDropDownCTRL1 = new dalnetix.Client.Win.Base.Controls.Report.RSReportWinDropDownCTRL();
            this.panel1_Fill_Panel.ClientArea.SuspendLayout();
            this.panel1_Fill_Panel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmAttachment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabData)).BeginInit();
            this.tabData.SuspendLayout();
            this.panRight.SuspendLayout();
            this.panTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.ultraTabPageControl5.SuspendLayout();
            this.ultraTabPageControl6.SuspendLayout();
            this.ultraTabPageControl7.SuspendLayout();
            this.ultraTabPageControl8.SuspendLayout();
            this.ultraTabPageControl9.SuspendLayout();
            this.ultraTabPageControl10.SuspendLayout();
            this.ultraTabPageControl11.SuspendLayout();
            this.ultraTabPageControl12.SuspendLayout();
            this.ultraTabPageControl13.SuspendLayout();
            this.panTrialQuest.SuspendLayout();
            this.ultraTabPageControl14.SuspendLayout();
            this.ultraTabPageControl16.SuspendLayout();
            this.ultraTabPageControl17.SuspendLayout();
            this.ultraTabPageControl18.SuspendLayout();
            this.ultraTabPageControl30.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(1003, 376);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.personContactHoursMain);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(1003, 376);
            // 
            // personContactHoursMain
            // 
            this.personContactHoursMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(254)))));
            this.personContactHoursMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personContactHoursMain.IGStyleSetName = "";
            this.personContactHoursMain.Location = new System.Drawing.Point(0, 0);
            this.personContactHoursMain.Name = "personContactHoursMain";
            this.personContactHoursMain.Owner = null;
            this.personContactHoursMain.Size = new System.Drawing.Size(1003, 376);
            this.personContactHoursMain.TabIndex = 0;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.noteLister);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(1003, 376);
            // 
            // noteLister
            // 
            this.noteLister.AutoScroll = true;
            this.noteLister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.noteLister.FilteredNoteTypes = null;
            this.noteLister.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noteLister.IGStyleSetName = "";
            this.noteLister.Location = new System.Drawing.Point(0, 0);
            this.noteLister.Name = "noteLister";
            this.noteLister.Size = new System.Drawing.Size(1003, 376);
            this.noteLister.TabIndex = 0;
            // 
            // ultraTabPageControl11
            // 
            this.ultraTabPageControl11.Controls.Add(this.goalLister);
            this.ultraTabPageControl11.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            this.ultraTabPageControl11.Size = new System.Drawing.Size(1003, 376);
            // 
            // goalLister
            // 
            this.goalLister.AutoScroll = true;
            this.goalLister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.goalLister.FilteredNoteTypes = null;
            this.goalLister.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.goalLister.IGStyleSetName = "";
            this.goalLister.Location = new System.Drawing.Point(0, 0);
            this.goalLister.Name = "goalLister";
            this.goalLister.Size = new System.Drawing.Size(1003, 376);
            this.goalLister.TabIndex = 1;
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.financeSearchCTRL);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(1003, 376);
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
            this.financeSearchCTRL.Size = new System.Drawing.Size(1003, 376);
            this.financeSearchCTRL.TabIndex = 30;
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.personListColleagues);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(1003, 376);
            // 
            // personListColleagues
            // 
            this.personListColleagues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personListColleagues.IGStyleSetName = "";
            this.personListColleagues.Location = new System.Drawing.Point(0, 0);
            this.personListColleagues.Name = "personListColleagues";
            this.personListColleagues.Size = new System.Drawing.Size(1003, 376);
            this.personListColleagues.TabIndex = 1;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.catchmentPharmacyForPersonCTRL1);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(1003, 376);
            // 
            // catchmentPharmacyForPersonCTRL1
            // 
            this.catchmentPharmacyForPersonCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.catchmentPharmacyForPersonCTRL1.IGStyleSetName = "";
            this.catchmentPharmacyForPersonCTRL1.Location = new System.Drawing.Point(0, 0);
            this.catchmentPharmacyForPersonCTRL1.Name = "catchmentPharmacyForPersonCTRL1";
            this.catchmentPharmacyForPersonCTRL1.Size = new System.Drawing.Size(1003, 376);
            this.catchmentPharmacyForPersonCTRL1.TabIndex = 0;
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.whDataGrid);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(1003, 376);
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
            this.whDataGrid.Size = new System.Drawing.Size(1003, 376);
            this.whDataGrid.TabIndex = 2;
            // 
            // ultraTabPageControl8
            // 
            this.ultraTabPageControl8.Controls.Add(this.cooperativeDoctorCTRL1);
            this.ultraTabPageControl8.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            this.ultraTabPageControl8.Size = new System.Drawing.Size(1003, 376);
            // 
            // cooperativeDoctorCTRL1
            // 
            this.cooperativeDoctorCTRL1.CurrentUser = null;
            this.cooperativeDoctorCTRL1.DataOwner = null;
            this.cooperativeDoctorCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cooperativeDoctorCTRL1.IGStyleSetName = "";
            this.cooperativeDoctorCTRL1.Location = new System.Drawing.Point(0, 0);
            this.cooperativeDoctorCTRL1.Name = "cooperativeDoctorCTRL1";
            this.cooperativeDoctorCTRL1.PersonOrInstitution = null;
            this.cooperativeDoctorCTRL1.Size = new System.Drawing.Size(1003, 376);
            this.cooperativeDoctorCTRL1.TabIndex = 0;
            // 
            // ultraTabPageControl9
            // 
            this.ultraTabPageControl9.Controls.Add(this.mapViewer);
            this.ultraTabPageControl9.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            this.ultraTabPageControl9.Size = new System.Drawing.Size(1003, 376);
            // 
            // mapViewer
            // 
            this.mapViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapViewer.IGStyleSetName = "";
            this.mapViewer.Location = new System.Drawing.Point(0, 0);
            this.mapViewer.Name = "mapViewer";
            this.mapViewer.Size = new System.Drawing.Size(1003, 376);
            this.mapViewer.TabIndex = 0;
            // 
            // ultraTabPageControl10
            // 
            this.ultraTabPageControl10.Controls.Add(this.relationHost);
            this.ultraTabPageControl10.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl10.Name = "ultraTabPageControl10";
            this.ultraTabPageControl10.Size = new System.Drawing.Size(1003, 376);
            // 
            // relationHost
            // 
            this.relationHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.relationHost.Location = new System.Drawing.Point(0, 0);
            this.relationHost.Name = "relationHost";
            this.relationHost.Size = new System.Drawing.Size(1003, 376);
            this.relationHost.TabIndex = 0;
            this.relationHost.Text = "elementHost1";
            this.relationHost.Child = this.networkMap1;
            // 
            // ultraTabPageControl12
            // 
            this.ultraTabPageControl12.Controls.Add(this.grdTrialProjects);
            this.ultraTabPageControl12.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl12.Name = "ultraTabPageControl12";
            this.ultraTabPageControl12.Size = new System.Drawing.Size(1003, 376);
            // 
            // grdTrialProjects
            // 
            this.grdTrialProjects.DataSource = null;
            this.grdTrialProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdTrialProjects.IGStyleSetName = "";
            this.grdTrialProjects.Location = new System.Drawing.Point(0, 0);
            this.grdTrialProjects.Name = "grdTrialProjects";
            this.grdTrialProjects.RefreshDemandsNewDataSet = false;
            this.grdTrialProjects.RefreshMethod = null;
            this.grdTrialProjects.Size = new System.Drawing.Size(1003, 376);
            this.grdTrialProjects.TabIndex = 0;
            // 
            // ultraTabPageControl13
            // 
            this.ultraTabPageControl13.Controls.Add(this.grdTrialQuestionaires);
            this.ultraTabPageControl13.Controls.Add(this.panTrialQuest);
            this.ultraTabPageControl13.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl13.Name = "ultraTabPageControl13";
            this.ultraTabPageControl13.Size = new System.Drawing.Size(1003, 376);
            // 
            // grdTrialQuestionaires
            // 
            this.grdTrialQuestionaires.DataSource = null;
            this.grdTrialQuestionaires.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdTrialQuestionaires.IGStyleSetName = "";
            this.grdTrialQuestionaires.Location = new System.Drawing.Point(0, 79);
            this.grdTrialQuestionaires.Name = "grdTrialQuestionaires";
            this.grdTrialQuestionaires.RefreshDemandsNewDataSet = false;
            this.grdTrialQuestionaires.RefreshMethod = null;
            this.grdTrialQuestionaires.Size = new System.Drawing.Size(1003, 297);
            this.grdTrialQuestionaires.TabIndex = 0;
            // 
            // panTrialQuest
            // 
            this.panTrialQuest.Controls.Add(this.btnTrialQuestSearch);
            this.panTrialQuest.Controls.Add(this.searchDateTrialQuest);
            this.panTrialQuest.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTrialQuest.Location = new System.Drawing.Point(0, 0);
            this.panTrialQuest.Name = "panTrialQuest";
            this.panTrialQuest.Size = new System.Drawing.Size(1003, 79);
            this.panTrialQuest.TabIndex = 1;
            // 
            // btnTrialQuestSearch
            // 
            this.btnTrialQuestSearch.Location = new System.Drawing.Point(273, 45);
            this.btnTrialQuestSearch.Name = "btnTrialQuestSearch";
            this.btnTrialQuestSearch.Size = new System.Drawing.Size(125, 30);
            this.btnTrialQuestSearch.TabIndex = 1;
            this.btnTrialQuestSearch.Text = "Search";
            this.btnTrialQuestSearch.Click += new System.EventHandler(this.btnTrialQuestSearch_Click);
            // 
            // searchDateTrialQuest
            // 
            this.searchDateTrialQuest.IGStyleSetName = "";
            this.searchDateTrialQuest.Location = new System.Drawing.Point(3, 4);
            this.searchDateTrialQuest.Name = "searchDateTrialQuest";
            this.searchDateTrialQuest.ShowChecked = false;
            this.searchDateTrialQuest.ShowVisible = false;
            this.searchDateTrialQuest.Size = new System.Drawing.Size(264, 71);
            this.searchDateTrialQuest.TabIndex = 0;
            this.searchDateTrialQuest.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Date;
            // 
            // ultraTabPageControl14
            // 
            this.ultraTabPageControl14.Controls.Add(this.recommendedDoctorCTRL1);
            this.ultraTabPageControl14.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl14.Name = "ultraTabPageControl14";
            this.ultraTabPageControl14.Size = new System.Drawing.Size(1003, 376);
            // 
            // recommendedDoctorCTRL1
            // 
            this.recommendedDoctorCTRL1.CurrentUser = null;
            this.recommendedDoctorCTRL1.DataOwner = null;
            this.recommendedDoctorCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recommendedDoctorCTRL1.IGStyleSetName = "";
            this.recommendedDoctorCTRL1.Location = new System.Drawing.Point(0, 0);
            this.recommendedDoctorCTRL1.Name = "recommendedDoctorCTRL1";
            this.recommendedDoctorCTRL1.PersonOrInstitution = null;
            this.recommendedDoctorCTRL1.Size = new System.Drawing.Size(1003, 376);
            this.recommendedDoctorCTRL1.TabIndex = 0;
            this.recommendedDoctorCTRL1.ThisPersonHasRecommender = false;
            // 
            // ultraTabPageControl15
            // 
            this.ultraTabPageControl15.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl15.Name = "ultraTabPageControl15";
            this.ultraTabPageControl15.Size = new System.Drawing.Size(1003, 376);
            // 
            // ultraTabPageControl16
            // 
            this.ultraTabPageControl16.Controls.Add(this.panel1);
            this.ultraTabPageControl16.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl16.Name = "ultraTabPageControl16";
            this.ultraTabPageControl16.Size = new System.Drawing.Size(1003, 376);
            // 
            // ultraTabPageControl17
            // 
            this.ultraTabPageControl17.Controls.Add(this.dashBoardPanelCtrl);
            this.ultraTabPageControl17.Controls.Add(this.rsReportWinDropDownCTRL1);
            this.ultraTabPageControl17.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl17.Name = "ultraTabPageControl17";
            this.ultraTabPageControl17.Size = new System.Drawing.Size(1003, 376);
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
            // dashBoardPanelCtrl
            // 
            this.dashBoardPanelCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dashBoardPanelCtrl.IGStyleSetName = "";
            this.dashBoardPanelCtrl.Location = new System.Drawing.Point(0, 104);
            this.dashBoardPanelCtrl.Name = "dashBoardPanelCtrl";
            this.dashBoardPanelCtrl.Size = new System.Drawing.Size(1020, 269);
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
            this.rsReportWinDropDownCTRL1.ReportRoleDefinitionKey = "ApplicationType.WinClient,SectionType.Reports,ActionType.View,ApplicationInstanceType.Other";
            this.rsReportWinDropDownCTRL1.SelectedReport = null;
            this.rsReportWinDropDownCTRL1.Size = new System.Drawing.Size(1020, 104);
            this.rsReportWinDropDownCTRL1.TabIndex = 0;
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
            this.panel1.Size = new System.Drawing.Size(1003, 376);
            this.panel1.TabIndex = 0;
            // 
            // panel1_Fill_Panel.ClientArea
            // 
            this.panel1_Fill_Panel.ClientArea.Controls.Add(this.attachmentCTRL1);
            this.panel1_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel1_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1_Fill_Panel.Location = new System.Drawing.Point(0, 23);
            this.panel1_Fill_Panel.Name = "panel1_Fill_Panel";
            this.panel1_Fill_Panel.Size = new System.Drawing.Size(1003, 353);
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
            this._panel1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 353);
            this._panel1_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmAttachment;
            // 
            // tbmAttachment
            // 
            this.tbmAttachment.DesignerFlags = 1;
            this.tbmAttachment.DockWithinContainer = this.panel1;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "tbAttachment";
            this.tbmAttachment.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmAttachment.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmAttachment_ToolClick);
            // 
            // _panel1_Toolbars_Dock_Area_Right
            // 
            this._panel1_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._panel1_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panel1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1003, 23);
            this._panel1_Toolbars_Dock_Area_Right.Name = "_panel1_Toolbars_Dock_Area_Right";
            this._panel1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 353);
            this._panel1_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmAttachment;
            // 
            // _panel1_Toolbars_Dock_Area_Bottom
            // 
            this._panel1_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._panel1_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panel1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 376);
            this._panel1_Toolbars_Dock_Area_Bottom.Name = "_panel1_Toolbars_Dock_Area_Bottom";
            this._panel1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1003, 0);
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
            this._panel1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1003, 23);
            this._panel1_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmAttachment;
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabData.Controls.Add(this.ultraTabPageControl1);
            this.tabData.Controls.Add(this.ultraTabPageControl2);
            this.tabData.Controls.Add(this.ultraTabPageControl4);
            this.tabData.Controls.Add(this.ultraTabPageControl3);
            this.tabData.Controls.Add(this.ultraTabPageControl5);
            this.tabData.Controls.Add(this.ultraTabPageControl6);
            this.tabData.Controls.Add(this.ultraTabPageControl7);
            this.tabData.Controls.Add(this.ultraTabPageControl8);
            this.tabData.Controls.Add(this.ultraTabPageControl9);
            this.tabData.Controls.Add(this.ultraTabPageControl10);
            this.tabData.Controls.Add(this.ultraTabPageControl11);
            this.tabData.Controls.Add(this.ultraTabPageControl12);
            this.tabData.Controls.Add(this.ultraTabPageControl13);
            this.tabData.Controls.Add(this.ultraTabPageControl14);
            this.tabData.Controls.Add(this.ultraTabPageControl15);
            this.tabData.Controls.Add(this.ultraTabPageControl16);
            this.tabData.Controls.Add(this.ultraTabPageControl17);
            this.tabData.Controls.Add(this.ultraTabPageControl18);
            this.tabData.Controls.Add(this.ultraTabPageControl30);
            this.tabData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabData.Location = new System.Drawing.Point(0, 241);
            this.tabData.Name = "tabData";
            this.tabData.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabData.Size = new System.Drawing.Size(1007, 402);
            this.tabData.TabIndex = 0;
            ultraTab1.Key = "tabActivities";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Activities";
            ultraTab2.Key = "tabSchedule";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Schedule";
            ultraTab3.Key = "tabNotes";
            ultraTab3.TabPage = this.ultraTabPageControl4;
            ultraTab3.Text = "Notes";
            ultraTab4.Key = "tabGoals";
            ultraTab4.TabPage = this.ultraTabPageControl11;
            ultraTab4.Text = "Goals";
            ultraTab5.Key = "tabFinance";
            ultraTab5.TabPage = this.ultraTabPageControl3;
            ultraTab5.Text = "Finance";
            ultraTab16.Key = "tabContracts";
            ultraTab16.TabPage = this.ultraTabPageControl18;
            ultraTab16.Text = "Contracts";
            ultraTab6.Key = "tabColleagues";
            ultraTab6.TabPage = this.ultraTabPageControl5;
            ultraTab6.Text = "Colleagues";
            ultraTab7.Key = "tabCatchmentPharmacy";
            ultraTab7.TabPage = this.ultraTabPageControl6;
            ultraTab7.Text = "Catchment Pharmacy";
            ultraTab8.Key = "tabWarehouse";
            ultraTab8.TabPage = this.ultraTabPageControl7;
            ultraTab8.Text = "Warehouse";
            ultraTab9.Key = "tabCooperativeDoctor";
            ultraTab9.TabPage = this.ultraTabPageControl8;
            ultraTab9.Text = "Cooperative doctor";
            ultraTab10.Key = "tabMap";
            ultraTab10.TabPage = this.ultraTabPageControl9;
            ultraTab10.Text = "Map";
            ultraTab11.Key = "tabRelations";
            ultraTab11.TabPage = this.ultraTabPageControl10;
            ultraTab11.Text = "Relations";
            ultraTab12.Key = "tabTrialProjects";
            ultraTab12.TabPage = this.ultraTabPageControl12;
            ultraTab12.Text = "Trial projects";
            ultraTab13.Key = "tabTrialQuestionaires";
            ultraTab13.TabPage = this.ultraTabPageControl13;
            ultraTab13.Text = "Trial questionaires";
            ultraTab14.Key = "tabRecommendedPerson";
            ultraTab14.TabPage = this.ultraTabPageControl14;
            ultraTab14.Text = "Recommended Persons";
            ultraTab15.Key = "tabProfiles";
            ultraTab15.TabPage = this.ultraTabPageControl15;
            ultraTab15.Text = "Profiles";
            ultraTab17.Key = "tabAttachment";
            ultraTab17.TabPage = this.ultraTabPageControl16;
            ultraTab17.Text = "Attachments";
            ultraTab18.Key = "tabCustomerDashboard";
            ultraTab18.TabPage = this.ultraTabPageControl17;
            ultraTab18.Text = "Customer\'s Dashboard";
            ultraTab19.Key = "tabMessages";
            ultraTab19.TabPage = this.ultraTabPageControl30;
            ultraTab19.Text = "Messages";
            this.tabData.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab16,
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
            ultraTab17,
            ultraTab18,
            ultraTab19});
            this.tabData.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabData_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(1003, 376);
            // 
            // personListerMain
            // 
            this.personListerMain.BackColor = System.Drawing.Color.Transparent;
            this.personListerMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.personListerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personListerMain.IGStyleSetName = "";
            this.personListerMain.Location = new System.Drawing.Point(0, 0);
            this.personListerMain.Name = "personListerMain";
            this.personListerMain.Person = null;
            this.personListerMain.Size = new System.Drawing.Size(632, 224);
            this.personListerMain.TabIndex = 1;
            // 
            // panRight
            // 
            this.panRight.BackColor = System.Drawing.Color.Transparent;
            this.panRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panRight.Controls.Add(this.targetGroupListCTRL);
            this.panRight.Controls.Add(this.actInfoForPerson);
            this.panRight.Controls.Add(this.grdRatings);
            this.panRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panRight.Location = new System.Drawing.Point(632, 0);
            this.panRight.Name = "panRight";
            this.panRight.Size = new System.Drawing.Size(375, 224);
            this.panRight.TabIndex = 2;
            
            // 
            // targetGroupListCTRL
            // 
            this.targetGroupListCTRL.BackColor = System.Drawing.Color.Transparent;
            this.targetGroupListCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.targetGroupListCTRL.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.targetGroupListCTRL.IGStyleSetName = "";
            this.targetGroupListCTRL.Location = new System.Drawing.Point(200, 0);
            this.targetGroupListCTRL.Name = "targetGroupListCTRL";
            this.targetGroupListCTRL.Size = new System.Drawing.Size(175, 136);
            this.targetGroupListCTRL.TabIndex = 0;
            // 
            // actInfoForPerson
            // 
            this.actInfoForPerson.BackColor = System.Drawing.Color.Transparent;
            this.actInfoForPerson.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.actInfoForPerson.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.actInfoForPerson.IGStyleSetName = "";
            this.actInfoForPerson.Location = new System.Drawing.Point(200, 136);
            this.actInfoForPerson.Name = "actInfoForPerson";
            this.actInfoForPerson.RefObjActivityInfo = null;
            this.actInfoForPerson.Size = new System.Drawing.Size(175, 88);
            this.actInfoForPerson.TabIndex = 0;
            // 
            // grdRatings
            // 
            this.grdRatings.Dock = System.Windows.Forms.DockStyle.Left;
            this.grdRatings.Location = new System.Drawing.Point(0, 0);
            this.grdRatings.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.grdRatings.Name = "grdRatings";
            this.grdRatings.Size = new System.Drawing.Size(200, 224);
            this.grdRatings.TabIndex = 1;
            this.grdRatings.Text = "Ratings";
            // 
            // panTop
            // 
            this.panTop.BackColor = System.Drawing.SystemColors.Control;
            this.panTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panTop.Controls.Add(this.personListerMain);
            this.panTop.Controls.Add(this.panRight);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(0, 17);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(1007, 224);
            this.panTop.TabIndex = 2;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.DockWithinContainerBaseType = typeof(AppBaseForm);
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFullMenusDelay = 500;
            this.tbmMain.ShowQuickCustomizeButton = false;
            ultraToolbar3.DockedColumn = 0;
            ultraToolbar3.DockedRow = 0;
            ultraToolbar3.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ultraToolbar3.Text = "tbMain";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar3});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Left
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
            this._AppBaseForm_Toolbars_Dock_Area_Left.Name = "_AppBaseForm_Toolbars_Dock_Area_Left";
            this._AppBaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 626);
            this._AppBaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Right
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1007, 17);
            this._AppBaseForm_Toolbars_Dock_Area_Right.Name = "_AppBaseForm_Toolbars_Dock_Area_Right";
            this._AppBaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 626);
            this._AppBaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Top
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AppBaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Top.Name = "_AppBaseForm_Toolbars_Dock_Area_Top";
            this._AppBaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1007, 17);
            this._AppBaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 643);
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Name = "_AppBaseForm_Toolbars_Dock_Area_Bottom";
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1007, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // PersonDetailFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(1007, 643);
            this.Controls.Add(this.tabData);
            this.Controls.Add(this.panTop);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Top);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PersonDetailFRM";
            this.Text = "";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PersonDetailFRM_Closing);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl5.ResumeLayout(false);
            this.ultraTabPageControl6.ResumeLayout(false);
            this.ultraTabPageControl7.ResumeLayout(false);
            this.ultraTabPageControl8.ResumeLayout(false);
            this.ultraTabPageControl9.ResumeLayout(false);
            this.ultraTabPageControl10.ResumeLayout(false);
            this.ultraTabPageControl11.ResumeLayout(false);
            this.ultraTabPageControl12.ResumeLayout(false);
            this.ultraTabPageControl13.ResumeLayout(false);
            this.panTrialQuest.ResumeLayout(false);
            this.ultraTabPageControl14.ResumeLayout(false);
            this.ultraTabPageControl16.ResumeLayout(false);
            this.ultraTabPageControl17.ResumeLayout(false);
            this.ultraTabPageControl18.ResumeLayout(false);
            this.ultraTabPageControl30.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1_Fill_Panel.ClientArea.ResumeLayout(false);
            this.panel1_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmAttachment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabData)).EndInit();
            this.tabData.ResumeLayout(false);
            this.panRight.ResumeLayout(false);
            this.panTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private void InitializeToolbarsManagers()
        {
            // Uses the shared small image list so the icon indexes looked up by file name below
            // resolve against it.
            tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            UltraToolbar toolbar = tbmMain.Toolbars["tbMain"];

            // Buttons given this list can be hidden by the details card module setting; role-gated
            // buttons are not passed the list.
            List<String> hiddenButtonkeys = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().PersonDetailHiddenToolbarButtons;
            this.addMenuItem(tbmMain, toolbar, "tbMain_UpdateRequest", "Request Update", ImageListFRM.Instance.ilstGetIndexFromName("User_updateRequest.png"), hiddenButtonkeys);

            if (AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.CrEdContactInfo))
            {
                this.addMenuItem(tbmMain, toolbar, "tbData_ContactInfoEdit", "Edit Contact Info", ImageListFRM.Instance.ilstGetIndexFromName("Edit_contact.png"));
            }
            if (AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.PersonOnlineEdit))
            {
                this.addMenuItem(tbmMain, toolbar, "tbData_PersonOnlineEdit", "Edit Person Online", ImageListFRM.Instance.ilstGetIndexFromName("User_add.png"));
            }
            // This button also has the caption Edit Person Online but its own key, and
            // tbmMain_ToolClick opens a different form for it.
            if (AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.CrEdOnlineJoinedPerson))
            {
                this.addMenuItem(tbmMain, toolbar, "tbData_SyteviaPersonOnlineEdit", "Edit Person Online", ImageListFRM.Instance.ilstGetIndexFromName("User_add.png"));
            }

            this.addMenuItem(tbmMain, toolbar, "tbMain_DynField_Person", "Person Profile", ImageListFRM.Instance.ilstGetIndexFromName("User_profil.png"), hiddenButtonkeys);

            // Contact report and planning buttons are added only when the user does not have the
            // role for activities without a visit schedule.
            if (!AppSession.Instance.IsUserInRole(SectionType.Activity, ActionType.withoutVisitSchedule))
            {
                this.addMenuItem(tbmMain, toolbar, "tbMain_NewContact", "Contact Report", ImageListFRM.Instance.ilstGetIndexFromName("ContactReport.png"), hiddenButtonkeys);
                this.addMenuItem(tbmMain, toolbar, "tbMain_Plan", "Plan Contact", ImageListFRM.Instance.ilstGetIndexFromName("Visit_new.png"), hiddenButtonkeys);
            }

            this.addMenuItem(tbmMain, toolbar, "tbMain_Institution", "Institution", ImageListFRM.Instance.ilstGetIndexFromName("Institution.png"), hiddenButtonkeys);
            // Always added; refreshData then hides it together with the Colleagues tab when the
            // workplace has no institution unit.
            this.addMenuItem(tbmMain, toolbar, "tbMain_InstitutionUnit", "Department", ImageListFRM.Instance.ilstGetIndexFromName("InstitutionUnit.png"), hiddenButtonkeys);
            if (AppSession.Instance.IsUserInRole(SectionType.Makler, ActionType.StartModule))
            {
                this.addMenuItem(tbmMain, toolbar, "tbData_ConsultingModule", "Consulting Module", ImageListFRM.Instance.ilstGetIndexFromName("Makler.png"));
                tbmMain.Tools["tbData_ConsultingModule"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            }

            if (AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.CreateTMDetailFromUM))
            {
                CommonGuiServices.addMenuItem(this.tbmMain, toolbar, "tbData_TMDetail", "TM Detail", ImageListFRM.Instance.ilstGetIndexFromName("TM_detail.png"));
            }

            if (AppSession.Instance.HasRightsForContracts())
            {
                // The contract toolbar receives the form's modal state and hidden-button setting,
                // and needs the form's Shown event, so it is wired before the toolbar is added.
                var contractToolbar = new ContractToolbar(tbmMain, this, ContractToolbar.ContractToolbarType.All, Modal, AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().HiddenContractToolbarButtons, true);
                Shown += contractToolbar.ParentForm_Shown;
                tbmMain.Toolbars.Add(contractToolbar);
            }

            tbmAttachment.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            // The add tool is always created and then enabled or disabled by role, so users
            // without the right still see it greyed out.
            CommonGuiServices.addMenuItem(tbmAttachment, tbmAttachment.Toolbars["tbAttachment"], "tbData_AddAttachment", "Add Attachments", ImageListFRM.Instance.ilstGetIndexFromName("AddRound.png"));
            if (AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.AddAttachment))
            {
                if (tbmAttachment.Tools.Exists("tbData_AddAttachment"))
                {
                    tbmAttachment.Tools["tbData_AddAttachment"].SharedProps.Enabled = true;
                }
            }
            else
            {
                if (tbmAttachment.Tools.Exists("tbData_AddAttachment"))
                {
                    tbmAttachment.Tools["tbData_AddAttachment"].SharedProps.Enabled = false;
                }
            }
        }

        private void InitializeComponents()
        {
            // Stops here in the designer, where the session, localization and module settings used
            // below are not available.
            if (IsDesignMode) return;

            this.Text = LocalizationHelper.Instance.getResString(this, "PersonDetail_frmCaption", this.Text);
            this.localizeFormControls(this);
            tabData.Tabs["tabSchedule"].Text = LocalizationHelper.Instance.getResString(this, "tabSchedule", tabData.Tabs["tabSchedule"].Text);
            // The Schedule tab follows a system setting rather than a user role.
            tabData.Tabs["tabSchedule"].Visible = AppSession.Instance.SystemInfo.Values.Show_ContactHours;
            tabData.Tabs["tabNotes"].Text = LocalizationHelper.Instance.getResString(this, "tabNotes", tabData.Tabs["tabNotes"].Text);
            tabData.Tabs["tabColleagues"].Text = LocalizationHelper.Instance.getResString(this, "tabColleagues", tabData.Tabs["tabColleagues"].Text);
            if (AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.ViewContactFinance))
                tabData.Tabs["tabFinance"].Text = LocalizationHelper.Instance.getResString(this, "tabFinance", tabData.Tabs["tabFinance"].Text);
            else
                tabData.Tabs["tabFinance"].Visible = false;
            // The delegate reads Person when the grid refreshes, not now, so it always queries the
            // person shown at that moment. Rows are sorted newest transfer date first.
            whDataGrid.RefreshMethod = new Func<System.Collections.IList>(delegate()
            {
                var vo = Person.Values;
                var wd = WarehouseTransactionBO.SummaryForRefBe(vo);
                var data = wd.OrderByDescending(s => s.TransferDate);
                return data.ToList();
            });
            if (!AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.View))
                tabData.Tabs["tabWarehouse"].Visible = false;
            else
                tabData.Tabs["tabWarehouse"].Text = SharedStringsHelper.Text("mnuWarehouse_Main", "Warehouse");

            InitializeToolbarsManagers();
            InitializeActivities();
            // Lets the header lister switch the shown workplace; the handler replaces the
            // workplace and reruns refreshData.
            personListerMain.OnWorkplaceChangeRequestedMessageHandler += personListerMain_OnWorkplaceChangeRequested;
            tabData.Tabs["tabNotes"].Visible = AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.ViewNotes);
            tabData.Tabs["tabCatchmentPharmacy"].Visible = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowCatchmentPharmacies;
            tabData.Tabs["tabCooperativeDoctor"].Visible = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowCooperativeDoctor;
            WinFormStyleHelper.Instance.LoadResources(this);
            Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.User);
            tabData.Tabs["tabCatchmentPharmacy"].Text = LocalizationHelper.Instance.getResString(this, "tabCatchmentPharmacy", tabData.Tabs["tabCatchmentPharmacy"].Text);
            tabData.Tabs["tabCooperativeDoctor"].Text = LocalizationHelper.Instance.getResString(this, "tabCooperativeDoctor", tabData.Tabs["tabCooperativeDoctor"].Text);

            // Subscribed only under this setting; the closing handler unsubscribes under the same
            // setting, so both sides must keep the same condition.
            if(AppSession.Instance.GetModuleSetting<ProfilesModuleSetting>().UseDynamicCalculatedProfiles)
            {
                GlobalEvents.Instance.OnDynamicProfilesRecalculatedMessageHandler += GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler;
            }

            if (AppSession.Instance.IsUserInRole(SectionType.Address, ActionType.ShowMapCrResponsMap))
            {
                tabData.Tabs["tabMap"].Text = SharedStringsHelper.Text("tabMap", "Map");
            }
            else
            {
                tabData.Tabs["tabMap"].Visible = false;
            }

            #region NetworkMap

            if (AppSession.Instance.IsUserInRole(SectionType.Address, ActionType.CrEdMapRelations))
            {
                tabData.Tabs["tabRelations"].Text = SharedStringsHelper.Text("tabRelations", "Relations");
            }
            else
            {
                tabData.Tabs["tabRelations"].Visible = false;
            }
            #endregion NetworkMap

            #region goals
            if (AppSession.Instance.IsUserInRole(SectionType.Address, ActionType.ViewGoals))
            {
                tabData.Tabs["tabGoals"].Text = SharedStringsHelper.Text("tabGoals", "Goals");
                // Goals are notes of the GOAL_NOTE type. When that type exists, the goal lister
                // shows only it and the notes lister shows every other type. When it does not,
                // both keep the designer's null filter.
                var goalType = DramerexTypeSL<NoteTypeVO>.Instance.List.FirstOrDefault(t => t.TypeKey == "GOAL_NOTE");
                if (goalType != null)
                {
                    goalLister.FilteredNoteTypes = new List<NoteTypeVO> {goalType};
                    noteLister.FilteredNoteTypes = DramerexTypeSL<NoteTypeVO>.Instance.List.Where(t => t != goalType).ToList();
                }
            }
            else
            {
                tabData.Tabs["tabGoals"].Visible = false;
            }
            #endregion goals

            #region trial
            // Trial tabs get their grid layout handlers only when shown, so hidden trial grids
            // never rename columns.
            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowTrialsOnPersonCard)
            {
                tabData.Tabs["tabTrialQuestionaires"].Visible = true;
                tabData.Tabs["tabTrialProjects"].Visible = true;
                tabData.Tabs["tabTrialQuestionaires"].Text = SharedStringsHelper.Text("tabTrialQuestionaires", "Trial Questionaires");
                tabData.Tabs["tabTrialProjects"].Text = SharedStringsHelper.Text("tabTrialProjects", "Trial Projects");
                grdTrialProjects.InitializeLayoutMessageHandler += grdTrialProjects_InitializeLayoutMessageHandler;
                grdTrialQuestionaires.InitializeLayoutMessageHandler += grdTrialQuestionaires_InitializeLayoutMessageHandler;
            }
            else
            {
                tabData.Tabs["tabTrialQuestionaires"].Visible = false;
                tabData.Tabs["tabTrialProjects"].Visible = false;
            }
            #endregion trial

            // recommended person
            tabData.Tabs["tabRecommendedPerson"].Visible =
                AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowRecommendedPerson;
            tabData.Tabs["tabRecommendedPerson"].Text =
                LocalizationHelper.Instance.getResString(this, "tabRecommendedPerson", tabData.Tabs["tabRecommendedPerson"].Text);

            // profiles
            tabData.Tabs["tabProfiles"].Visible =
                AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowProfilesOnPersonDetailCard;
            // A visible Profiles tab is moved to the first position among the tabs.
            if(tabData.Tabs["tabProfiles"].Visible)
            {
                tabData.Tabs["tabProfiles"].VisibleIndex = 0;
                tabData.Tabs["tabProfiles"].Visible = true;
                tabData.Tabs["tabProfiles"].Text = SharedStringsHelper.Text("tabProfiles", "Profiles");
            }
            
            tabData.Tabs["tabAttachment"].Visible = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowAttachmentsInPersonDetail;
            tbmAttachment.Toolbars["tbAttachment"].Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;
            tabData.Tabs["tabAttachment"].Text = LocalizationHelper.Instance.getResString(this, "tabAttachment", tabData.Tabs["tabAttachment"].Text);
            tabData.Tabs["tabCustomerDashboard"].Text = LocalizationHelper.Instance.getResString(this, "tabCustomerDashboard", tabData.Tabs["tabCustomerDashboard"].Text);
            // Selecting a report raises ShowReportEvent, which renders it either in the dashboard
            // panel or in a separate window.
            rsReportWinDropDownCTRL1.AutoRenderReport = true;
            rsReportWinDropDownCTRL1.ShowReportEvent += rsReportWinDropDownControl1_OnShowReportEvent;
            // The dashboard panel starts hidden and disabled.
            enableReportWinControl(false);

            //Tenderi
            if (AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.ViewContracts))
            {
                tabData.Tabs["tabContracts"].Text = LocalizationHelper.Instance.getResString(this, "tabContracts", tabData.Tabs["tabContracts"].Text);
                // Created here instead of in the designer so that users without the contract role
                // never build it; refreshData and the tab switch check it for null.
                contractListWithToolbarCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.ContractListWithToolbarCTRL(false, true, "PersonDetailFRM");
                panContracts.Controls.Add(contractListWithToolbarCTRL1);
                contractListWithToolbarCTRL1.Dock = DockStyle.Fill;
                contractListWithToolbarCTRL1.IGStyleSetName = IGStyleSetName;
            }
            else
            {
                tabData.Tabs["tabContracts"].Visible = false;
            }

            tabData.Tabs["tabMessages"].Visible = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowMessagesTabInPersonDetail;
            tabData.Tabs["tabMessages"].Text = LocalizationHelper.Instance.getResString(this, "tabMessages", tabData.Tabs["tabMessages"].Text);
        }

        private void InitializeActivities()
        {
            // One role decides both whether the Activities tab is visible and whether its list
            // control exists.
            bool isActivityCaption =
                (AppSession.Instance.IsUserInRole(SectionType.PersonDetail, ActionType.ViewActivity));
            tabData.Tabs["tabActivities"].Visible = isActivityCaption;

            if (!isActivityCaption) return;

            // Guards against creating and adding a second list if this method runs again.
            if (personActivities == null)
            {
                personActivities = new ActivityForObjectListCTRL
                {
                    FilterClosedOnly = true,
                    IGStyleSetName = "",
                    Institution = null,
                    IsInstitutionActivityWithPerson = false,
                    Location = new System.Drawing.Point(0, 0),
                    Name = "personActivities",
                    Person = null,
                    Size = new System.Drawing.Size(1003, 376),
                    TabIndex = 0
                };
                ultraTabPageControl1.Controls.Add(personActivities);
                personActivities.Dock = DockStyle.Fill;
                tabData.Tabs["tabActivities"].Text = LocalizationHelper.Instance.getResString(this, "tabActivities", tabData.Tabs["tabActivities"].Text);
            }
        }

        private void reloadProfiles()
        {
            if (!tabData.Tabs["tabProfiles"].Visible)
                return;

            // The first call creates the WPF wrapper already bound to Person and returns. Later
            // calls reuse it and only reinitialize its view model with the current person.
            if (ultraTabPageControl15.Controls.Count == 0)
            {
                var host = DynamicFieldView.CreateWinformsWrapper(Person);
                // The hosted view is told when the form is closing through this subscription,
                // added once together with the host.
                this.FormClosing += ((IClosing)host.Child).OnClosing;
                ultraTabPageControl15.Controls.Add(host);
                return;
            }

            ((DynamicFieldViewModel)((DynamicFieldView)((System.Windows.Forms.Integration.ElementHost)ultraTabPageControl15.Controls[0]).Child).DataContext).InitializeData(Person);
        }

        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Keys not listed here, such as those of the contract toolbar, are ignored by this
            // handler.
            switch (e.Tool.Key)
            {
                case "tbMain_UpdateRequest":
                    this.showUpdateRequest();
                    break;
                case "tbMain_DynField_Person":
                    this.showDynFields();
                    // Profiles are reloaded once the dynamic fields request returns, so edits made
                    // there show in the Profiles tab.
                    reloadProfiles();
                    break;
                case "tbMain_Plan":
                    this.planContact();
                    break;
                case "tbMain_NewContact":
                    this.newContactReport();
                    break;
                case "tbMain_Institution":
                    this.showInstitionDetails();
                    break;
                case "tbMain_InstitutionUnit":
                    this.showInstitionUnitDetails();
                    break;
                case "tbData_TMDetail":
                    this.ShowTMDetail();
                    break;
                case "tbData_ContactInfoEdit":
                    // These edit forms receive the person business object directly, not wrapped in
                    // an array.
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ContactInfoEdit, Person);
                    break;
                case "tbData_PersonOnlineEdit":
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonOnlineEdit, Person);
                    break;
                case "tbData_SyteviaPersonOnlineEdit":
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SyteviaPersonOnlineEdit, Person);
                    break;
                case "tbData_ConsultingModule":
                    StartConsultingModule();
                    break;
            }
        }

        private void StartConsultingModule()
        {
            var person = Person;
            // Loads the person with only the first flag set, then opens the module with a
            // localized caption, this person and the module's icon.
            person.ensureLoaded(true, false, false);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ConsultingModule, LocalizeKey("mnuConsulting_RiskAndPensions", "Makléř"), person, ImageListFRM.GetIcon(ImageListFRM.Icons.Makler));
        }

        private void personListerMain_OnWorkplaceChangeRequested(object sender, PersonListerViewCTRL.WorkplaceChangeRequestedEventArgs e)
        {
            try
            {
                // The new workplace is loaded before refreshData. Workplace-based panels such as
                // contact hours, colleagues and the map then follow the change.
                _personBO.Workplace = new WorkplaceBO(e.Workplace);
                _personBO.Workplace.ensureLoaded(false, true, true, true);
                refreshData();
            }
            catch (Exception excp)
            {
                AppSession.showErrorMessage(excp);
            }
        }

        private void PersonDetailFRM_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The form is hidden before saving, so the save prompt appears without the card; it is
            // shown again only if closing is cancelled.
            this.Hide();
            DialogResult result = saveData();
            // Abort or Cancel from the contact hours save keeps the form open so pending edits are
            // not lost.
            if (result == DialogResult.Abort || result == DialogResult.Cancel)
            {
                e.Cancel = true;
                this.Show();
            }
            if (AppSession.Instance.GetModuleSetting<ProfilesModuleSetting>().UseDynamicCalculatedProfiles)
            {
                GlobalEvents.Instance.OnDynamicProfilesRecalculatedMessageHandler -= GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler;
            }
        }

        private async void rsReportWinDropDownControl1_OnShowReportEvent(object sender, EventArgs e)
        {
            var reportVO = rsReportWinDropDownCTRL1.SelectedReport;
            // The dropdown's flag chooses between rendering in the embedded dashboard panel and
            // opening a separate report window in the current culture.
            if (!rsReportWinDropDownCTRL1.ShowInNewWindow)
                await dashBoardPanelCtrl.SetReport(reportVO);
            else
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.RSReportFRM, reportVO, LocalizationHelper.Instance.Culture);
            }
        }

        private void enableReportWinControl(bool enable)
        {
            // Enabled and Visible are always set together.
            dashBoardPanelCtrl.Enabled = enable;
            dashBoardPanelCtrl.Visible = enable;
        }

        private void tabData_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            switch (e.Tab.Key)
            {
                // Notes, goals and schedule check their Tag flags, so switching tabs reloads them
                // only after refreshData or saveData has cleared the flag.
                case "tabNotes":
                    RefreshNotes(noteLister);
                    break;
                case "tabSchedule":
                    refreshContactHours();
                    break;
                case "tabGoals":
                    RefreshNotes(goalLister);
                    break;
                case "tabFinance":
                    // Finance is reinitialized on every selection of the tab, with the contract
                    // option unchecked and hidden.
                    if (tabData.Tabs["tabFinance"].Visible)
                    {
                        financeSearchCTRL.IncludeContractChecked = false;
                        financeSearchCTRL.IncludeContractVisible = false;
                        financeSearchCTRL.InitializeFinance(Person.Values);
                    }
                    break;
                case "tabTrialProjects":
                    // Trial projects are queried again each time the tab is selected.
                    populateTrialProjects();
                    break;
                case "tabContracts":
                    if (contractListWithToolbarCTRL1 != null)
                    {
                        contractListWithToolbarCTRL1.FilterSupplier = Person.Values;
                        contractListWithToolbarCTRL1.RefreshData();
                    }
                    break;
            }
        }

        private void setGrdRatingTag(bool value)
        {
            // The ratings grid keeps its own tag; clearing it before refreshRatings lets the next
            // refresh reload the ratings.
            grdRatings.SetGrdRatingTag(value);
        }

        private void GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler(object sender, welvolor.dalnetix.Core.Objects.DynamicProfilesRecalculatedEventArgs e)
        {
            // The global event can fire after this form is gone, so a disposed or disposing form
            // skips the update.
            if (!this.IsDisposed && !this.Disposing)
            {
                // Invoke marshals both calls to the UI thread synchronously and in order: the tag
                // is cleared first, then the ratings reload.
                Invoke(new Action<bool>(setGrdRatingTag), false);
                Invoke(new Action(refreshRatings));
            }
        }

        #region IObjectSelector Members

        /// <summary>
        /// Implements the selector interface by returning the value object of the person shown, or
        /// null when Person was set to null.
        /// </summary>
        public object ObjectSelectorValue
        {
            get
            {
                if (Person == null)
                    return null;

                return Person.Values;
            }
        }

        #endregion

        private void btnTrialQuestSearch_Click(object sender, EventArgs e)
        {
            // Questionnaires are listed for the person's id between the From and To dates of the
            // search control.
            DataSet ds = ResultBO.ListQuestionairesForDoctor(Person.Values.Id, searchDateTrialQuest.From, searchDateTrialQuest.To);
            if (ds.Tables.Count > 0 && ds.Tables[0].Columns.Contains("STATE_0310"))
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Each state value is localized with a key built from it: a raw value of 2
                    // looks up TrialState_2 and falls back to 2.
                    row["STATE_0310"] = LocalizeKey("TrialState_" + row["STATE_0310"].ToString(), row["STATE_0310"].ToString());
                }
            }
            grdTrialQuestionaires.DataSource = ds;
            // The flag is false only while this refresh runs and is left true afterwards.
            grdTrialQuestionaires.RefreshDemandsNewDataSet = false;
            grdTrialQuestionaires.RefreshData();
            grdTrialQuestionaires.RefreshDemandsNewDataSet = true;

        }

        private void populateTrialProjects()
        {
            // Projects have no date filter; the list depends only on the person's id.
            grdTrialProjects.DataSource = ResultBO.ListProjectsForDoctor(Person.Values.Id);
            grdTrialProjects.RefreshDemandsNewDataSet = false;
            grdTrialProjects.RefreshData();
            grdTrialProjects.RefreshDemandsNewDataSet = true;
        }

        private void grdTrialQuestionaires_InitializeLayoutMessageHandler(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Each column is checked with Exists first, so columns missing from the data set are
            // skipped instead of throwing.
            if (e.Layout.Bands[0].Columns.Exists("ID_0305"))
                e.Layout.Bands[0].Columns["ID_0305"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("ID_0308"))
                e.Layout.Bands[0].Columns["ID_0308"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("NAME_0305"))
                e.Layout.Bands[0].Columns["NAME_0305"].Header.Caption = LocalizeKey("grd_TrialName", "Trial name");
            if (e.Layout.Bands[0].Columns.Exists("CODE_0305"))
                e.Layout.Bands[0].Columns["CODE_0305"].Header.Caption = LocalizeKey("grd_TrialCode", "Trial code");
            if (e.Layout.Bands[0].Columns.Exists("NAME_0308"))
                e.Layout.Bands[0].Columns["NAME_0308"].Header.Caption = LocalizeKey("grd_TrialPeriodName", "Period name");
            if (e.Layout.Bands[0].Columns.Exists("ORDER_0308"))
                e.Layout.Bands[0].Columns["ORDER_0308"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("PAT_CODE_IN_TRIAL"))
                e.Layout.Bands[0].Columns["PAT_CODE_IN_TRIAL"].Header.Caption = LocalizeKey("grd_TrialPatientCode", "Patient code");
            if (e.Layout.Bands[0].Columns.Exists("STATE_0310"))
                e.Layout.Bands[0].Columns["STATE_0310"].Header.Caption = LocalizeKey("grd_TrialResultState", "Questionaire state");
            if (e.Layout.Bands[0].Columns.Exists("CHANGEDATE_0001"))
                e.Layout.Bands[0].Columns["CHANGEDATE_0001"].Header.Caption = LocalizeKey("grd_TrialResultChangeDate", "Date");
            if (e.Layout.Bands[0].Columns.Exists("QUESTIONS"))
                e.Layout.Bands[0].Columns["QUESTIONS"].Header.Caption = LocalizeKey("grd_TrialQuestionCount", "Questions count");
            if (e.Layout.Bands[0].Columns.Exists("ANSWERED"))
                e.Layout.Bands[0].Columns["ANSWERED"].Header.Caption = LocalizeKey("grd_TrialAnsweredQuestionCount", "Answered questions");
            if (e.Layout.Bands[0].Columns.Exists("PAYABLE_0310"))
                e.Layout.Bands[0].Columns["PAYABLE_0310"].Header.Caption = LocalizeKey("grd_TrialResultPayable", "Payable");
            if (e.Layout.Bands[0].Columns.Exists("ANSWERED_PERCENTAGE"))
                e.Layout.Bands[0].Columns["ANSWERED_PERCENTAGE"].Header.Caption = LocalizeKey("grd_TrialAnsweredPerc", "Answered questions (%)");
            if (e.Layout.Bands[0].Columns.Exists("ANSWERED_PERCENTAGE"))
                e.Layout.Bands[0].Columns["ANSWERED_PERCENTAGE"].Format = "N2";
            if (e.Layout.Bands[0].Columns.Exists("CO_NUM"))
                e.Layout.Bands[0].Columns["CO_NUM"].Header.Caption = LocalizeKey("grd_TrialResultContrNum", "Contract number");
            if (e.Layout.Bands[0].Columns.Exists("CO_STATE"))
                e.Layout.Bands[0].Columns["CO_STATE"].Header.Caption = LocalizeKey("grd_TrialResultContrState", "Contract state");
        }

        private void grdTrialProjects_InitializeLayoutMessageHandler(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Same pattern as the questionnaire grid: the two id columns are hidden and the others
            // get localized captions when present.
            if (e.Layout.Bands[0].Columns.Exists("ID_0305"))
                e.Layout.Bands[0].Columns["ID_0305"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("ID_0308"))
                e.Layout.Bands[0].Columns["ID_0308"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("NAME_0305"))
                e.Layout.Bands[0].Columns["NAME_0305"].Header.Caption = LocalizeKey("grd_TrialName", "Trial name");
            if (e.Layout.Bands[0].Columns.Exists("CODE_0305"))
                e.Layout.Bands[0].Columns["CODE_0305"].Header.Caption = LocalizeKey("grd_TrialCode", "Trial code");
            if (e.Layout.Bands[0].Columns.Exists("NAME_0308"))
                e.Layout.Bands[0].Columns["NAME_0308"].Header.Caption = LocalizeKey("grd_TrialPeriodName", "Period name");
            if (e.Layout.Bands[0].Columns.Exists("ORDER_0308"))
                e.Layout.Bands[0].Columns["ORDER_0308"].Header.Caption = LocalizeKey("grd_TrialPeriodOrder", "Period order");
            if (e.Layout.Bands[0].Columns.Exists("OPENFROM_0308"))
                e.Layout.Bands[0].Columns["OPENFROM_0308"].Header.Caption = LocalizeKey("grd_TrialPeriodOpenFrom", "Open from");
            if (e.Layout.Bands[0].Columns.Exists("OPENTO_0308"))
                e.Layout.Bands[0].Columns["OPENTO_0308"].Header.Caption = LocalizeKey("grd_TrialPeriodOpenTo", "Open to");
            // The open-from and open-to columns of both the period and the trial share one caption
            // key each, so both pairs read the same in the grid.
            if (e.Layout.Bands[0].Columns.Exists("OPENFROM_0305"))
                e.Layout.Bands[0].Columns["OPENFROM_0305"].Header.Caption = LocalizeKey("grd_TrialPeriodOpenFrom", "Open from");
            if (e.Layout.Bands[0].Columns.Exists("OPENTO_0305"))
                e.Layout.Bands[0].Columns["OPENTO_0305"].Header.Caption = LocalizeKey("grd_TrialPeriodOpenTo", "Open to");
            if (e.Layout.Bands[0].Columns.Exists("RECRUITMENTFROM_0305"))
                e.Layout.Bands[0].Columns["RECRUITMENTFROM_0305"].Header.Caption = LocalizeKey("grd_TrialRecruFrom", "Recruitment from");
            if (e.Layout.Bands[0].Columns.Exists("RECRUITMENTTO_0305"))
                e.Layout.Bands[0].Columns["RECRUITMENTTO_0305"].Header.Caption = LocalizeKey("grd_TrialRecruTo", "Recruitment to");
            if (e.Layout.Bands[0].Columns.Exists("NAME_0607"))
                e.Layout.Bands[0].Columns["NAME_0607"].Header.Caption = LocalizeKey("grd_ProductGroupName", "Product");
            if (e.Layout.Bands[0].Columns.Exists("TARGET_0305"))
                e.Layout.Bands[0].Columns["TARGET_0305"].Header.Caption = LocalizeKey("grd_TrialTarget", "Target");
            if (e.Layout.Bands[0].Columns.Exists("PSHARE_0305"))
                e.Layout.Bands[0].Columns["PSHARE_0305"].Header.Caption = LocalizeKey("grd_TrialPShare", "Patient share");
        }
    }
}
