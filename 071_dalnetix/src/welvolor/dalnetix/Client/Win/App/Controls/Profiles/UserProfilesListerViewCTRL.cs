/*
 * Shows a user's profile values with one tab per profile group in UPRights, and lets the user
 * edit, save, refresh and print them. It also reports which values are marked for detail display.
 * The caller first sets User, Car, Period, EDEntry, G2NDiscountId and GroupType, then assigns
 * UPRights; that setter calls RefreshData, which loads each group's items and values and builds a
 * tab holding a UserProfilesItemListCTRL. UPValues collects the values of all tabs, while each
 * item list control gets its own group's list from the same load. Toolbar clicks go through
 * tlbMain_ToolClick to refresh, save or print, and Save usually ends by rebuilding the tabs.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseUserControl = TelsaVio.Client.Win.Base.Services.AppBaseUserControl;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Core.Values.Tracking;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using PeriodVO = welvolor.dalnetix.Core.Values.PeriodVO;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;

#endregion

namespace welvolor.dalnetix.Client.Win.App.Controls.Profiles
{
    public partial class UserProfilesListerViewCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Raised at the end of every RefreshData run that gets through all groups, after
        /// upItemsForDetail has been rebuilt, so handlers can read the new list.
        /// </summary>
        public event UserProfilesForDetailChangedEventHandler UserProfilesForDetailChanged;

        public delegate void UserProfilesForDetailChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Copies nothing and checks the event field for null, so raising with no subscribers does
        /// nothing.
        /// </summary>
        protected virtual void OnUserProfilesForDetailChanged(EventArgs e)
        {
            if (UserProfilesForDetailChanged != null)
            {
                UserProfilesForDetailChanged(this, e);
            }
        }


        /// <summary>
        /// Starts empty rather than null, so a freshly built control shows no tabs until rights are
        /// assigned.
        /// </summary>
        private List<UserProfileRightVO> _upRights = new List<UserProfileRightVO>();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserProfileRightVO> UPRights
        {
            get { return _upRights; }
            set
            {
                // The context properties (User, Car, Period, EDEntry, G2NDiscountId) must be set
                // before this, because RefreshData reads them right away to load each group.
                _upRights = value;
                RefreshData();
            }
        }

        private List<UserProfileValueVO> _upValues = new List<UserProfileValueVO>();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserProfileValueVO> UPValues
        {
            get { return _upValues; }
            // Unlike UPRights, setting this does not rebuild the tabs; RefreshValues uses it to
            // swap values in place.
            set { _upValues = value; }
        }


        private UserVO _user = new UserVO();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserVO User
        {
            get { return _user; }
            set { _user = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PeriodVO Period { get; set; }

        /// <summary>
        /// Chooses which owner fields Save fills on each value and which groups RefreshUPRights
        /// asks for.
        /// </summary>
        private UserProfileGroupTypeVO.GroupTypeEnum _groupType = UserProfileGroupTypeVO.GroupTypeEnum.PEOPLE;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserProfileGroupTypeVO.GroupTypeEnum GroupType
        {
            get { return _groupType; }
            set { _groupType = value; }
        }

        /// <summary>
        /// Filled by RefreshData with the values whose item has ShowInDetail set; it is a subset of
        /// UPValues.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserProfileValueVO> upItemsForDetail { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CarVO Car { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EntryVO EDEntry { get; set; }


        private Guid? _g2nDiscountId = null;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid? G2NDiscountId
        {
            get { return _g2nDiscountId; }
            set
            {
                _g2nDiscountId = value;
                if (value != null)
                {
                    var defaultDiscountsUPRights = UserProfileRightBO.ListForOwnerAndUserWithUPGroups(AppSession.Instance.DataOwnerUser,
                                                                                                      null,
                                                                                                      UserProfileGroupTypeVO.GroupTypeEnum.G2NDiscount);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HiddenToolbar
        {
            // Write-only; true hides the toolbar manager's toolbars. The null check lets the
            // setter run before InitializeComponent has created tlbMain.
            set
            {
                if (this.tlbMain != null)
                {
                    this.tlbMain.Visible = !value;
                }
            }
        }

        public UserProfilesListerViewCTRL()
        {
            // The designer layout must exist first, because InitializeComponents looks up toolbars
            // by the keys created there.
            InitializeComponent();
            InitializeComponents();
        }

        private new void InitializeComponents()
        {
            // In the designer, localization and toolbar building are skipped, so upItemsForDetail
            // stays null there.
            if (this.IsDesignMode)
            {
                return;
            }

            upItemsForDetail = new List<UserProfileValueVO>();
            localizeUserControlControls(this);
            InitializeToolBarManagers();
        }

        /// <summary>
        /// The commands toolbar always gets Refresh and Save; the print label, template combo and
        /// Print button go on the second toolbar only if the session user holds the Print right for
        /// profile items.
        /// </summary>
        private void InitializeToolBarManagers()
        {
            this.tlbMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;

            UltraToolbar tlb1 = this.tlbMain.Toolbars["tlb_commands"];
            addMenuItem(this.tlbMain, tlb1, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
            addMenuItem(this.tlbMain, tlb1, "tbMain_Save", "Save", ImageListFRM.Instance.ilstGetIndexFromName("Save.png"));

            if (AppSession.Instance.IsUserInRole(SectionType.UserProfileItems, ActionType.Print))
            {
                tlb1 = this.tlbMain.Toolbars["tlb_print"];

                var labelPrintTemplates = new LabelTool("tbMain_lblPrintTemplate");
                labelPrintTemplates.SharedProps.Caption = SharedStringsHelper.Text("UP_PrintTemplate", "Print template:");
                labelPrintTemplates.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
                // The tool is registered with the manager before AddTool places it on the toolbar
                // by key, because AddTool refers to a tool that is already in the manager's Tools
                // collection.
                this.tlbMain.Tools.Add(labelPrintTemplates);
                tlb1.Tools.AddTool("tbMain_lblPrintTemplate");

                var cmbPrintTemplate = new ComboBoxTool("tbMain_cmbPrintTemplate");
                cmbPrintTemplate.SharedProps.Width = 200;
                var vlst = new ValueList();
                // Each template object is stored as the list item's data value with its Name as
                // display text; Print reads the object back from the selected item.
                foreach (BinaryDataVO item in UserProfileItemBO.ListUPprintTemplates())
                {
                    vlst.ValueListItems.Add(item, item.Name);
                }
                cmbPrintTemplate.ValueList = vlst;
                this.tlbMain.Tools.Add(cmbPrintTemplate);
                tlb1.Tools.AddTool("tbMain_cmbPrintTemplate");

                addMenuItem(this.tlbMain, tlb1, "tbMain_Print", "Print", ImageListFRM.Instance.ilstGetIndexFromName("Print.png"));
            }
        }

        /// <summary>
        /// Swaps in new values without rebuilding tabs. Each group in UPRights that still has a tab
        /// gets the subset of values whose group Id matches, so a value set for a group with no tab
        /// is kept in UPValues but shown nowhere. upItemsForDetail is not recomputed here.
        /// </summary>
        public void RefreshValues(List<UserProfileValueVO> values)
        {
            if (this.UPRights == null)
            {
                return;
            }
            UPValues = values;
            foreach (UserProfileRightVO upRight in UPRights)
            {
                // Tab keys are the group Id as a string, matching the keys RefreshData creates.
                if (!this.tabMain.Tabs.Exists(upRight.UPGroup.Id.ToString()))
                {
                    continue;
                }
                foreach (Control ctl in this.tabMain.Tabs[upRight.UPGroup.Id.ToString()].TabPage.Controls)
                {
                    if (ctl is UserProfilesItemListCTRL)
                    {
                        List<UserProfileValueVO> upValues =
                            values.Where(q => q.UPGroup.Id == upRight.UPGroup.Id).ToList();
                        (ctl as UserProfilesItemListCTRL).UPValues = upValues;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds everything from the data layer. It clears UPValues and all tabs, then for each
        /// right loads the group's items and values for the current User, Car, Period, EDEntry and
        /// G2NDiscountId. It adds those values to UPValues, creates a tab captioned with the group
        /// name and the group description as tooltip, and docks a new item list control in it. Last
        /// it recomputes upItemsForDetail and raises UserProfilesForDetailChanged.
        /// </summary>
        public void RefreshData()
        {
            SuspendLayout();

            if (UPValues == null)
            {
                UPValues = new List<UserProfileValueVO>();
            }
            // Cleared in place, so any caller holding the same list object sees it emptied.
            UPValues.Clear();
            this.tabMain.Tabs.Clear();

            if (this.UPRights == null)
            {
                ResumeLayout();
                return;
            }

            foreach (UserProfileRightVO upRight in this.UPRights)
            {
                List<UserProfileValueVO> upColl =
                    UserProfileGroupBO.GetAllItemsAndValuesForGroup(upRight.UPGroup, this.User, Car, Period, null, null, EDEntry, G2NDiscountId);
                // A null load for any group stops the rebuild at that point: tabs already added
                // stay, and neither the detail list nor the event is updated.
                if (upColl == null)
                {
                    return;
                }
                UPValues.AddRange(upColl);
                // The Id string is the tab key, so rights for the same group twice would collide
                // on one key.
                this.tabMain.Tabs.Add(upRight.UPGroup.Id.ToString(), upRight.UPGroup.Name);

                var upblc = new UserProfilesItemListCTRL();
                this.tabMain.Tabs[upRight.UPGroup.Id.ToString()].TabPage.Controls.Add(upblc);
                upblc.Dock = DockStyle.Fill;
                upblc.UPRight = upRight;
                upblc.UPValues = upColl;
                this.tabMain.Tabs[upRight.UPGroup.Id.ToString()].ToolTipText = upRight.UPGroup.Description;
            }

            ResumeLayout(true);
            if (upItemsForDetail == null)
            {
                upItemsForDetail = new List<UserProfileValueVO>();
            }
            upItemsForDetail.Clear();
            // Example: of three values where only one item has ShowInDetail set, upItemsForDetail
            // ends with that single value.
            foreach (UserProfileValueVO v in this.UPValues)
            {
                if (v.UPItem.ShowInDetail)
                {
                    upItemsForDetail.Add(v);
                }
            }
            OnUserProfilesForDetailChanged(new EventArgs());
        }

        //PRIVATE FUNCTION
        private void tlbMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Tool keys here must match those given in InitializeToolBarManagers; any other key
            // that reaches this handler shows a message naming the key.
            switch (e.Tool.Key)
            {
                case "tbMain_Refresh":
                    // CanRefresh may save pending edits first; it returns true on every path, so
                    // the reload always follows.
                    if (CanRefresh())
                    {
                        RefreshUPRights();
                    }
                    break;
                case "tbMain_Save":
                    Save(false);
                    break;
                case "tbMain_Print":
                    Print();
                    break;
                case "tbMain_lblPrintTemplate":
                    break;
                default:
                    AppMessageBox.Show(e.Tool.Key + " - not implemented yet!");
                    break;
            }
        }


        private void RefreshUPRights()
        {
            // Assigning through the property setter triggers RefreshData, so this one line reloads
            // rights and rebuilds all tabs.
            UPRights = UserProfileRightBO.ListForOwnerAndUserWithUPGroups(AppSession.Instance.DataOwnerUser, this.User, GroupType);
        }

        private bool CanRefresh()
        {
            // The question is asked only when ListChanges finds dirty values. Answering No skips
            // the save, and the refresh that follows discards those edits.
            if (ListChanges() != string.Empty && AppMessageBox.Show(SharedStringsHelper.Text("UP_askBeforeRefresh",
                                                "Some values has changed and refreshing will discard your changes. Would you like to save your changes before refreshing?"),
                                                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                Save(false);
            }
            return true;
        }

        /// <summary>
        /// Deletes every value in UPValues through the data layer, then empties the list; the tabs
        /// and their item lists are left as they are.
        /// </summary>
        public void Delete()
        {
            if (UPValues == null)
            {
                return;
            }
            foreach (UserProfileValueVO value in UPValues)
            {
                UserProfileValueBO.Delete(value, AppSession.Instance.DataOwnerUser.Values);
            }
            UPValues.Clear();
        }

        /// <summary>
        /// Saves values that are dirty, or all of them when forceSave is true. Each value first
        /// gets its owner fields set according to GroupType, and its dirty flag is reset only when
        /// the data-layer save reports success. A summary line is added for each value sent to
        /// save, whether or not the save succeeded.
        /// </summary>
        public void Save(bool forceSave)
        {
            bool refreshData = false;
            bool dontTellUser = false;

            string saveText = string.Empty;

            foreach (UserProfileValueVO value in UPValues)
            {
                if (value.IsDirty || forceSave)
                {
                    if (value.UPItem.Type.TypeKey.Equals("BINARY"))
                    {
                        // A binary value gets a new data Id on every save, so re-saving the same
                        // file uploads it under a new Id.
                        value.Data.Id = Guid.NewGuid();
                        string src = value.Value;
                        // Value keeps only the file name, while src keeps the full path for the
                        // upload and copy; for example "C:\docs\scan.pdf" becomes "scan.pdf".
                        value.Value = Path.GetFileName(value.Value);
                        value.Data.Name = Path.GetFileName(value.Value);
                        if (!new UserProfileServices().UploadBinaryData(value.Data.Id, src))
                        {
                            AppMessageBox.Show(SharedStringsHelper.Text("UP_cantSaveFile", "Unable to save file"), "Warning", MessageBoxButtons.OK);
                            // A failed upload skips the rest for this value: it stays dirty, is
                            // not saved and gets no summary line.
                            continue;
                        }
                        else
                        {
                            try
                            {
                                // The file is also copied under its bare name into the system
                                // export folder, or a fixed drive root when none is set,
                                // overwriting any file already there.
                                string destination = AppSession.Instance.SystemInfo.Values.ExportFolder ?? "D:\\";
                                destination = Path.Combine(destination, value.Value);
                                File.Copy(src, destination, true);
                            }
                            catch (IOException ex)
                            {
                            }
                            saveText += value.UPItem.Name + SharedStringsHelper.Text("UP_setTo", " set to: ") + value.Value + "\n";

                            // The binary branch sets owner fields only for Car, PEOPLE and
                            // CAR_USER_PERIOD_PROFILE; for other group types the owner fields are
                            // left as they were.
                            if (GroupType == UserProfileGroupTypeVO.GroupTypeEnum.Car)
                            {
                                value.CarId = this.Car.Id;
                                value.Owner = null;
                            }
                            else if (GroupType == UserProfileGroupTypeVO.GroupTypeEnum.PEOPLE)
                            {
                                value.Owner = this.User;
                                value.CarId = Guid.Empty;
                            }
                            else if (GroupType == UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE)
                            {
                                value.Owner = this.User;
                                value.CarId = this.Car.Id;
                                value.Period = this.Period;
                            }

                            if (UserProfileValueBO.Save(value, AppSession.Instance.DataOwnerUser.Values))
                            {
                                value.ResetDirty();
                            }
                        }
                    }
                    else
                    {
                        saveText += value.UPItem.Name + SharedStringsHelper.Text("UP_setTo", " set to: ") + value.Value + "\n";

                        // Owner defaults to the current user and is then overwritten by the
                        // matching group type; for a type not listed below it stays as the current
                        // user.
                        value.Owner = this._user;
                        if (GroupType == UserProfileGroupTypeVO.GroupTypeEnum.Car)
                        {
                            value.CarId = this.Car.Id;
                            value.Owner = null;
                        }
                        else if (GroupType == UserProfileGroupTypeVO.GroupTypeEnum.PEOPLE)
                        {
                            value.Owner = this.User;
                            value.CarId = Guid.Empty;
                        }
                        else if (GroupType == UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE)
                        {
                            value.Owner = this.User;
                            value.CarId = this.Car.Id;
                            value.Period = this.Period;
                        }
                        else if (GroupType == UserProfileGroupTypeVO.GroupTypeEnum.ExpenseDiaryEntry)
                        {
                            value.Owner = this.User;
                            value.EDEntryId = this.EDEntry.Id;
                            // For ExpenseDiaryEntry and G2NDiscount the summary message is
                            // suppressed and the final RefreshData is skipped, so the tabs keep
                            // their current list controls.
                            refreshData = true;
                            dontTellUser = true;
                        }
                        else if (GroupType == UserProfileGroupTypeVO.GroupTypeEnum.G2NDiscount)
                        {
                            value.Owner = null;
                            value.G2NDiscountId = G2NDiscountId;
                            refreshData = true;
                            dontTellUser = true;
                        }

                        if (UserProfileValueBO.Save(value, AppSession.Instance.DataOwnerUser.Values))
                        {
                            value.ResetDirty();
                        }
                    }
                }
            }
            if (saveText != string.Empty)
            {
                if (!dontTellUser)
                    AppMessageBox.Show(saveText, SharedStringsHelper.Text("UP_savedValues", "Those values had been saved"), MessageBoxButtons.OK);
                // Runs whenever at least one value was sent to save, even if the message was
                // suppressed.
                AppSession.Instance.RefreshDynamicProfiles();
            }

            if (!refreshData)
            {
                // Rebuilding reloads values from the data layer, so the tabs then show the stored
                // state and every list control is replaced.
                RefreshData();
            }
        }

        /// <summary>
        /// Returns one line per dirty value, for example "Height set to: 180" with newline; an
        /// empty string means nothing is dirty.
        /// </summary>
        private string ListChanges()
        {
            string changes = "";

            foreach (UserProfileValueVO value in UPValues)
            {
                if (value.IsDirty)
                {
                    changes += value.UPItem.Name + SharedStringsHelper.Text("UP_setTo", " set to: ") + value.Value + "\n";
                }
            }
            return changes;
        }



        //PRIVATE FUNCTION

        private void Print()
        {
            BinaryDataVO templateDocument = null;

            // The combo exists only when the user has the Print right; without it, or with no
            // template chosen, the warning below is shown.
            if (this.tlbMain.Tools["tbMain_cmbPrintTemplate"] is ComboBoxTool && (this.tlbMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).SelectedItem != null)
            {
                templateDocument = ((this.tlbMain.Tools["tbMain_cmbPrintTemplate"] as ComboBoxTool).SelectedItem as ValueListItem).DataValue as BinaryDataVO;
            }

            if (templateDocument != null)
            {
                try
                {
                    Dictionary<string, object> userProfileForwords = BuildDictionaryForReplacements(this.UPValues, this.User);

                    // Any exception from building the replacements or from the Word print is shown
                    // in the error message and not rethrown.
                    WordUtil.Print(true, false, userProfileForwords, templateDocument, null, null, null, null, false, null);
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex);
                }
            }
            else
            {
                AppMessageBox.Show(base.LocalizeKey("UP_SelectTemplate", "Select a print template first"), base.LocalizeKey("UP_NoPrint", "Printing is not possible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Builds the placeholder table for Word templates. Each profile item name N maps "[N]" to
        /// the value's display text and "[N_NAME]" to its note; for example an item "Height" gives
        /// "[Height]" and "[Height_NAME]". Then user name, business unit and today's long date are
        /// added under fixed keys.
        /// </summary>
        public static Dictionary<string, object> BuildDictionaryForReplacements(List<UserProfileValueVO> pUPValues, UserVO pUser)
        {
            Dictionary<string, object> userProfileForWords = new Dictionary<string, object>();

            foreach (UserProfileValueVO value in pUPValues)
            {
                // Only the first value per item name is used; later values with the same name are
                // skipped rather than added again, since Add would throw on a duplicate key.
                if (!userProfileForWords.ContainsKey(string.Format("[{0}]", value.UPItem.Name)))
                {
                    userProfileForWords.Add(string.Format("[{0}]", value.UPItem.Name), value.DisplayValue);
                    userProfileForWords.Add(string.Format("[{0}_NAME]", value.UPItem.Name), value.Note);
                }
            }

            var userBO = new UserBO(pUser);
            // The user is loaded fully, together with org units, before the display name and the
            // business unit name are read from it.
            userBO.ensureLoaded();
            userBO.loadOrgUnits();
            userProfileForWords.Add("[USER_NAME]", userBO.Values.DisplayName);
            userProfileForWords.Add("[BUSINESS_UNIT]", userBO.Values.Person.OrgUnits_DisplayName);
            userProfileForWords.Add("[DATE]", DateTime.Now.ToLongDateString());

            return userProfileForWords;
        }
    }
}
