/*
 * Shows a per-person or per-institution matrix of detail grids, one tab per distinct search
 * configuration, under a header panel describing the record. The constructor builds the list of
 * users the grids work with from the logged-in data owner. InitializeForm must then be called: it
 * reads the record from its parameters, fills the header, builds both toolbars, creates the tabs
 * and finally refreshes every grid. Toolbar clicks and the closing handler act on the collected
 * TMDetailCTRL list, mostly through GetSelectedDetail for the tab in front. On closing, the
 * selected tab's configuration is stored so the next opening of the same record preselects it.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Common;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Forms.Details
{
    public partial class TMDetailFRM : AppBaseForm
    {
        #region Components
        /// <summary>
        /// One TMDetailCTRL per created tab, in tab creation order; closing, Save &amp; Close and
        /// RefreshData walk this list rather than the tab collection.
        /// </summary>
        private List<TMDetailCTRL> m_detailCtrlList = new List<TMDetailCTRL>();
        /// <summary>
        /// Filled once in the constructor and passed to every detail control's Users property in
        /// InitializeTab.
        /// </summary>
        private List<UserVO> m_users = new List<UserVO>();
        #endregion

        #region Constructors
        public TMDetailFRM()
        {
            this.InitializeComponent();
            this.InitializeComponents();
        }
        /// <summary>
        /// Runs in the constructor, before InitializeForm, so the user list is already complete
        /// when the tabs are built. A representative sees only themselves; anyone else gets their
        /// representative subordinates, and an area manager is appended after them only when the
        /// TM_AddAlsoAM system setting is on.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode)
                return;

            WinFormStyleHelper.Instance.LoadResources(this);
            this.Text = SharedStringsHelper.Text("TMDetail_frmCaption", "TM Detail");
            this.Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.TM);
            this.localizeFormControls(this);

            if (AppSession.Instance.DataOwnerUser.Values.Person.Type.IsRepresentative)
            {
                m_users.Add(AppSession.Instance.DataOwnerUser.Values);
            }
            else
            {
                m_users.AddRange(this.LoadReps());

                if (AppSession.Instance.DataOwnerUser.Values.Person.Type.IsAreaManager &&
                    AppSession.Instance.SystemInfo.Values.TM_AddAlsoAM)
                {
                    // Also add AM to users
                    m_users.Add(AppSession.Instance.DataOwnerUser.Values);
                }
            }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Set by ExtractFormParameters; the Initialize methods test this flag before
        /// IsInstitutionDetail, so it takes precedence if both end up true.
        /// </summary>
        public bool IsPersonDetail
        {
            get;
            private set;
        }
        public bool IsInstitutionDetail
        {
            get;
            private set;
        }
        /// <summary>
        /// Holds the last PersonVO or InstitutionVO found in the form parameters; stays null if
        /// neither was passed.
        /// </summary>
        public IValueObject ValueObject
        {
            get;
            private set;
        }
        /// <summary>
        /// Null whenever ValueObject is not a PersonVO, so callers check IsPersonDetail first.
        /// </summary>
        public PersonVO Person
        {
            get
            {
                return ValueObject as PersonVO;
            }
        }
        public InstitutionVO Institution
        {
            get
            {
                return ValueObject as InstitutionVO;
            }
        }
        #endregion

        #region Public Interface Methods
        /// <summary>
        /// The order matters: the flags from the parameters steer every later step, and RefreshData
        /// needs both the created detail controls and the tbData_ShowReps tool, which exist only
        /// after the tabs and toolbars are built.
        /// </summary>
        public override void InitializeForm(params object[] parameters)
        {
            this.ExtractFormParameters(parameters);

            this.InitializeControls();
            this.InitializeToolbars();
            this.InitializeTabs();

            this.RefreshData();
        }
        #endregion

        #region Private Methods
        private void ExtractFormParameters(object[] parameters)
        {
            // A null parameter array is treated as empty; objects of other types are ignored.
            foreach (object o in parameters ?? Enumerable.Empty<object>())
            {
                if (o is PersonVO)
                {
                    this.ValueObject = o as PersonVO;
                    this.IsPersonDetail = true;
                }
                else if (o is InstitutionVO)
                {
                    this.ValueObject = o as InstitutionVO;
                    this.IsInstitutionDetail = true;
                }
            }
        }
        private void InitializeControls()
        {
            if (this.IsPersonDetail)
            {
                // The header control gets a business object wrapping the person, loaded with its
                // workplace before display.
                PersonBO person = new PersonBO(this.Person);
                person.findWithWorkplace(true, false);
                PersonViewWideCTRL pvCtrl = new PersonViewWideCTRL()
                {
                    DisplayChangeButton = false,
                    DisplayRemoveButton = false,
                    Person = person,
                    Dock = DockStyle.Fill,
                    IGStyleSetName = this.IGStyleSetName
                };

                this.improvedPanelCTRL1.Controls.Add(pvCtrl);
            }
            else if (this.IsInstitutionDetail)
            {
                InstitutionViewWideCTRL iCtrl = new InstitutionViewWideCTRL()
                {
                    DisplayChangeButton = false,
                    DisplayRemoveButton = false,
                    Institution = new InstitutionBO(this.Institution),
                    Dock = DockStyle.Fill,
                    IGStyleSetName = this.IGStyleSetName
                };
                this.improvedPanelCTRL1.Controls.Add(iCtrl);
            }
        }
        private void InitializeTabs()
        {
            // Pre-incremented at each call, so tabs and controls are numbered from 1, e.g.
            // tmDetailCTRL1, ultraTabPageControl1.
            int ctrlNo = 0;
            var configs = new List<SearchConfigOrgUnitVO>();
            SearchConfigVO lastConfig = null;
            if (this.IsPersonDetail)
            {
                // The last-used configuration is looked up for the data owner and this record; it
                // decides which tab starts selected.
                configs = AppSession.Instance.TMGridConfigsPerson;
                lastConfig = DFGroupLastUsedBO.GetOrgUnitSearchConfigForUserAndPerInst(AppSession.Instance.DataOwnerUser.Values, this.Person);
            }
            else if (this.IsInstitutionDetail)
            {
                configs = AppSession.Instance.TMGridConfigsInstitution;
                lastConfig = DFGroupLastUsedBO.GetOrgUnitSearchConfigForUserAndPerInst(AppSession.Instance.DataOwnerUser.Values, this.Institution);
            }
            // Remove possible duplicities
            List<SearchConfigOrgUnitVO> confs2 = configs.Distinct(new SearchConfigOrgUnitVO.ConfigIdComparer()).ToList();
            confs2.Sort(new SearchConfigOrgUnitVO.ConfigCaptionComparer());
            foreach (SearchConfigOrgUnitVO scou in confs2)
            {
                // A tab is selected only when its config id equals the stored last-used id; with
                // no match the tab control keeps its default selection.
                this.InitializeTab(scou, ++ctrlNo, lastConfig != null && scou.Config.Id == lastConfig.Id);
            }
            // The warning is shown after the loop, so the form still opens, just with no tabs;
            // this is also the path when no person or institution was passed, since configs then
            // stays empty.
            if (confs2.Count == 0)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("TMDetail_frmNoConfigFound", "No configuration found."), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Builds one tab page hosting a fresh TMDetailCTRL filling the page, keyed by the config
        /// id string and captioned with the config caption.
        /// </summary>
        private void InitializeTab(SearchConfigOrgUnitVO conf, int ctrlNo, bool isSelected)
        {
            UltraTab tab = new UltraTab();
            TMDetailCTRL ctrl = new TMDetailCTRL();
            UltraTabPageControl tabPage = new UltraTabPageControl();

            // 
            // TM detail control
            // 
            ctrl.Location = new System.Drawing.Point(0, 0);
            ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
            ctrl.Name = string.Format("tmDetailCTRL{0}", ctrlNo);
            ctrl.SelectedConfig = conf;
            ctrl.ValueObject = this.ValueObject;
            ctrl.Users = m_users;
            // Profile editing in the grid is allowed only when the data owner is a representative.
            ctrl.AllowProfileEdit = TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Values.Person.Type.IsRepresentative;
            // 
            // ultraTabPageControl
            // 
            tabPage.Controls.Add(ctrl);
            tabPage.Name = string.Format("ultraTabPageControl{0}", ctrlNo);
            // 
            // ultraTab
            // 
            tab.TabPage = tabPage;
            tab.Key = conf.Config.Id.ToString();
            tab.Text = conf.Config.Caption;
            // 
            // Tabs
            // 
            this.tabData.Controls.Add(tabPage);
            this.tabData.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] { tab });

            if (isSelected)
                this.tabData.SelectedTab = tab;

            // Adding to the list here is what makes the new grid part of refresh, save and the
            // close-time modification check.
            this.m_detailCtrlList.Add(ctrl);
        }
        /// <summary>
        /// Images come from the shared small image list, and each tool is added under a fixed key
        /// that the ToolClick handlers switch on.
        /// </summary>
        private void InitializeToolbars()
        {
            this.tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            this.tbmData.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;

            UltraToolbar toolbar1 = this.tbmMain.Toolbars["tbMain"];
            UltraToolbar toolbar2 = this.tbmData.Toolbars["tbData"];

            CommonGuiServices.addMenuItem(this.tbmMain, toolbar1, "tbMain_SaveClose", "Save & Close", ImageListFRM.Instance.ilstGetIndexFromName("Save.png"));
            // The "Person Profile" caption is a placeholder for both record types; it is replaced
            // below by a localized person or institution caption.
            CommonGuiServices.addMenuItem(this.tbmMain, toolbar1, "tbMain_ShowDynFields", "Person Profile", IsPersonDetail ? ImageListFRM.Instance.ilstGetIndexFromName("User_profil.png") : ImageListFRM.Instance.ilstGetIndexFromName("Institution_profil.png"));
            CommonGuiServices.addMenuItem(this.tbmMain, toolbar1, "tbMain_ShowDetail", "Show detail...", IsPersonDetail ? ImageListFRM.Instance.ilstGetIndexFromName("User.png") : ImageListFRM.Instance.ilstGetIndexFromName("Institution.png"));
            CommonGuiServices.addMenuItem(this.tbmMain, toolbar1, "tbMain_Exit", "Cancel", ImageListFRM.Instance.ilstGetIndexFromName("Forbidden.png"));

            // Export and Print appear only when the user holds the matching Training Matrix role,
            // so their handlers can only fire for permitted users.
            if (AppSession.Instance.IsUserInRole(SectionType.TrainingMatrix, ActionType.Export))
            {
                CommonGuiServices.addMenuItem(this.tbmData, toolbar2, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            }
            if (AppSession.Instance.IsUserInRole(SectionType.TrainingMatrix, ActionType.Print))
            {
                CommonGuiServices.addMenuItem(this.tbmData, toolbar2, "tbData_Print", "Print", ImageListFRM.Instance.ilstGetIndexFromName("print.png"));
            }
            CommonGuiServices.addMenuItem(this.tbmData, toolbar2, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("refresh.png"));
            CommonGuiServices.addMenuItem(this.tbmData, toolbar2, "tbData_ChartView", "Chart View", ImageListFRM.Instance.ilstGetIndexFromName("Chart2.png"));
            CommonGuiServices.addMenuItem(this.tbmData, toolbar2, "tbData_ProfileHistory", "Profile History", ImageListFRM.Instance.ilstGetIndexFromName("his_prof_a.png"));
            // The Show Reps toggle exists only for area managers; RefreshData therefore checks
            // that the tool is present before reading its state.
            if (AppSession.Instance.DataOwnerUser.Values.Person.Type.IsAreaManager)
            {
                CommonGuiServices.addStateButton(this.tbmData, toolbar2, "tbData_ShowReps", "Show Reps", ImageListFRM.Instance.ilstGetIndexFromName("Node_rep.png"));
            }

            if (this.IsPersonDetail)
            {
                toolbar1.Tools["tbMain_ShowDynFields"].SharedProps.Caption = SharedStringsHelper.Text("tbData_ShowDynFieldsPers", "Person Profile");
            }
            else if (this.IsInstitutionDetail)
            {
                toolbar1.Tools["tbMain_ShowDynFields"].SharedProps.Caption = SharedStringsHelper.Text("tbData_ShowDynFieldsInst", "Institution Profile");
            }
            // Chart View is added but starts disabled, so its handler cannot be reached until
            // something enables the tool.
            toolbar2.Tools["tbData_ChartView"].SharedProps.Enabled = false;
        }
        #endregion

        #region Toolbars and Menu Events
        //--- tbmMain ---
        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Dispatches on the tool key; unknown keys fall through to the empty default and do
            // nothing.
            string key = e.Tool.Key;

            switch (key)
            {
                case "tbMain_SaveClose":
                    this.ToolActionSaveClose();
                    break;
                case "tbMain_Delete":
                    this.ToolActionDelete();
                    break;
                case "tbMain_ShowDynFields":
                    this.ToolActionShowDynFields();
                    break;
                case "tbMain_ShowDetail":
                    this.ToolActionShowDetail();
                    break;
                case "tbMain_Exit":
                    this.ToolActionExit();
                    break;
                default:
                    break;
            }
        }
        //--- tbmData ---
        private void tbmData_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Refresh and the Show Reps toggle share one action, so every toggle reloads all grids
            // with the new ShowRep value.
            string key = e.Tool.Key;

            switch (key)
            {
                case "tbData_Export":
                    this.ToolActionExport();
                    break;
                case "tbData_Print":
                    this.ToolActionPrint();
                    break;
                case "tbData_ChartView":
                    this.ToolActionChartView();
                    break;
                case "tbData_Refresh":
                case "tbData_ShowReps":
                    this.ToolActionRefresh();
                    break;
                case "tbData_ProfileHistory":
                    this.ToolActionProfileHistory();
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Closing is checked in three steps: detect whether any grid is modified, store the
        /// selected configuration, then ask about saving.
        /// </summary>
        private void TMDetailFRM_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool changed = false;
            // This will make the grids loose the edit lock!
            this.improvedPanelCTRL1.Focus();
            // Check for modifications in grids
            foreach (TMDetailCTRL ctrl in this.m_detailCtrlList)
            {
                // The loop stops at the first modified grid; the save pass below checks each grid
                // again and saves only the modified ones.
                if (ctrl.IsGridModified())
                {
                    changed = true;
                    break;
                }
            }
            // Save config for last use
            this.SaveLastVisitedConfig();

            // Ask for saving unsaved data
            if (changed)
            {
                // Answering No falls through both branches, so the form closes and unsaved edits
                // are discarded.
                DialogResult dr = StyledDialog.AskSave(this, this.LocalizeKey("gridModified", "Data in grid were modified!"), this.LocalizeKey("confirmSave", "Do you want to save your work?"));
                if (dr == DialogResult.Yes)
                {
                    foreach (TMDetailCTRL ctrl in this.m_detailCtrlList)
                    {
                        if (ctrl.IsGridModified())
                        {
                            ctrl.Save();
                        }
                    }
                }
                else if (dr == DialogResult.Cancel || dr == DialogResult.Abort)
                {
                    // Cancel or Abort cancels the close and keeps the form and its edits open.
                    e.Cancel = true;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Persists nothing unless a tab is selected and the Use_LastUsedDFGroup system setting is
        /// on. The record links the data owner, the selected tab's search configuration and the
        /// person or institution, and is what InitializeTabs reads back on the next opening. It
        /// runs during closing even when the close is later cancelled.
        /// </summary>
        private void SaveLastVisitedConfig()
        {
            TMDetailCTRL detailCtrl = this.GetSelectedDetail();
            if (detailCtrl != null)
            {
                if (AppSession.Instance.SystemInfo.Values.Use_LastUsedDFGroup)
                {
                    DFGroupLastUsedVO v = new DFGroupLastUsedVO
                    {
                        User = AppSession.Instance.DataOwnerUser.Values,
                        SearchConfig = detailCtrl.SelectedConfig.Config
                    };
                    if (this.IsPersonDetail)
                    {
                        v.Person = this.Person;
                    }
                    else if (this.IsInstitutionDetail)
                    {
                        v.Institution = this.Institution;
                    }
                    // Save for current user
                    DFGroupLastUsedBO.Save(v, AppSession.Instance.DataOwnerUser.Values);
                }
            }
        }
        private void RefreshData()
        {
            foreach (TMDetailCTRL ctrl in this.m_detailCtrlList)
            {
                // ShowRep is false when the toggle is absent, i.e. for users who are not area
                // managers, and otherwise follows the button's checked state; it is written into
                // each control's config before that control reloads.
                ctrl.SelectedConfig.Config.ShowRep = this.tbmData.Tools.IndexOf("tbData_ShowReps") >= 0 && ((StateButtonTool)(this.tbmData.Tools["tbData_ShowReps"])).Checked;
                ctrl.RefreshData();
            }
        }
        /// <summary>
        /// Returns the first TMDetailCTRL hosted on the selected tab's page, or null when there are
        /// no tabs, no tab is selected or the page holds no such control.
        /// </summary>
        private TMDetailCTRL GetSelectedDetail()
        {
            if (this.tabData.Tabs == null || this.tabData.Tabs.Count == 0)
            {
                return null;
            }
            foreach (UltraTab tab in this.tabData.Tabs)
            {
                if (tab.Selected)
                {
                    foreach (object o in tab.TabPage.Controls)
                    {
                        if (o is TMDetailCTRL)
                        {
                            return o as TMDetailCTRL;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Produces user records for subordinates who are representatives, in the comparer's sort
        /// order.
        /// </summary>
        private IEnumerable<UserVO> LoadReps()
        {
            List<UserVO> users = new List<UserVO>();
            List<PersonVO> reps = new PersonBO(AppSession.Instance.DataOwnerUser.Values.Person).listSubordinates();
            reps.Sort(new PersonVO.PersonSortComparer());
            Guid lastId = Guid.Empty;
            foreach (PersonVO p in reps)
            {
                // Each entry is loaded before its type is read, including duplicates that are
                // skipped right after.
                new PersonBO(p).ensureLoaded();
                // Only consecutive equal ids are skipped, so deduplication relies on the sort
                // placing a person's entries together; for ids X, X, Y this yields at most one
                // user for X and one for Y.
                if (lastId != p.Id)
                {
                    lastId = p.Id;
                    if (p.Type.IsRepresentative)
                    {
                        UserBO u = new UserBO();
                        u.find(p);
                        users.Add(u.Values);
                    }
                }
            }
            return users;
        }
        #endregion

        #region Specific Tool Action Methods
        private void ToolActionExit()
        {
            this.Close();
        }
        /// <summary>
        /// Opens the full person or institution detail form for the record; any exception is
        /// reported through the session error message instead of escaping the click handler.
        /// </summary>
        private void ToolActionShowDetail()
        {
            try
            {
                if (this.ValueObject is PersonVO)
                {
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, this.ValueObject, true);
                }
                else if (this.ValueObject is InstitutionVO)
                {
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, this.ValueObject, true);
                }
            }
            catch (Exception x)
            {
                AppSession.showErrorMessage(x);
            }
        }
        /// <summary>
        /// The dynamic fields form receives a fully loaded business object of the matching type;
        /// with no record nothing opens.
        /// </summary>
        private void ToolActionShowDynFields()
        {
            if (this.ValueObject is PersonVO)
            {
                PersonBO per = new PersonBO(this.Person);
                per.ensureLoaded();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, per);
            }
            else if (this.ValueObject is InstitutionVO)
            {
                InstitutionBO per = new InstitutionBO(this.Institution);
                per.ensureLoaded();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, per);
            }
        }
        /// <summary>
        /// Unlike closing, every grid is saved whether modified or not; Close then still raises
        /// FormClosing, which repeats the modification check and stores the selected configuration.
        /// </summary>
        private void ToolActionSaveClose()
        {
            // This will make the grids loose the edit lock!
            this.improvedPanelCTRL1.Focus();
            foreach (TMDetailCTRL ctrl in this.m_detailCtrlList)
            {
                ctrl.Save();
            }
            this.ToolActionExit();
        }
        private void ToolActionRefresh()
        {
            this.RefreshData();
        }
        /// <summary>
        /// Asks for confirmation and clears only the selected value of the front tab's grid.
        /// </summary>
        private void ToolActionDelete()
        {
            TMDetailCTRL detail = this.GetSelectedDetail();
            if (detail == null)
            {
                return;
            }
            if (AppMessageBox.Show(this.LocalizeKey("confirmDeleteValue", "Do you want to delete the selected value?"), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                detail.ClearSelectedValue();
            }
        }
        private void ToolActionChartView()
        {
            // Does nothing when no tab is selected.
            this.GetSelectedDetail()?.ToggleCardView();
        }
        /// <summary>
        /// Opens the value history of the dynamic field under the selected grid cell for this
        /// record.
        /// </summary>
        private void ToolActionProfileHistory()
        {
            TMDetailCTRL detail = this.GetSelectedDetail();
            if (detail == null)
            {
                return;
            }
            // Find base dynamic field id
            Guid baseId = detail.SelectedCellDynamicField;
            // An empty id means the selected cell is not tied to a dynamic field, so nothing
            // opens.
            if (baseId != Guid.Empty)
            {
                DynFldItemVO item = new DynFldItemVO(baseId);
                new DynFldItemBO(item).ensureLoaded();
                item.Value = DynFldItemBO.findValue(item.Id, this.ValueObject.Id);
                // A field with no stored value for this record has no history to show, so the form
                // is not opened.
                if (item.Value == null)
                {
                    return;
                }
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldHistoryFRM, item);
            }
        }
        /// <summary>
        /// The form's DialogResult is used as a flag: reset to None here, set by SaveIfRequired,
        /// and Abort means the user cancelled so the preview is skipped.
        /// </summary>
        private void ToolActionPrint()
        {
            TMDetailCTRL detail = this.GetSelectedDetail();
            if (detail != null)
            {
                this.DialogResult = DialogResult.None;
                this.SaveIfRequired(detail);
                if (this.DialogResult != DialogResult.Abort)
                {
                    detail.PrintPreview();
                }
            }
        }
        /// <summary>
        /// Only asks when the grid is modified. Yes saves; No leaves the edits unsaved and lets
        /// printing go on; Cancel is turned into Abort, which ToolActionPrint treats as stop.
        /// </summary>
        private void SaveIfRequired(TMDetailCTRL detail)
        {
            if (detail == null)
            {
                return;
            }
            if (detail.IsGridModified())
            {
                this.DialogResult = StyledDialog.AskSave(this, this.LocalizeKey("gridModified", "Data in grid were modified!"), this.LocalizeKey("confirmSave", "Do you want to save your work?"));
                if (this.DialogResult == DialogResult.Yes)
                {
                    detail.Save();
                }
                else if (this.DialogResult == DialogResult.Cancel)
                {
                    this.DialogResult = DialogResult.Abort;
                }
            }
        }
        /// <summary>
        /// Exports only the grid on the selected tab; with no selected tab nothing happens.
        /// </summary>
        private void ToolActionExport()
        {
            TMDetailCTRL detail = this.GetSelectedDetail();
            if (detail != null)
            {
                detail.ExportToExcel();
            }
        }
        #endregion
    }
}
