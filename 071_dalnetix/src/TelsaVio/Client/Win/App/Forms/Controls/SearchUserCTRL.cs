/*
 * A Windows Forms control that lets the user pick a set of users as a search filter. It shows the
 * picked users as read-only text joined with semicolons and raises UserSet whenever the selection
 * changes. A selection can come from the browse dialog, from org units expanded into their users,
 * from the session's data-owner user, or from the Representatives setter. The Type setter sets
 * captions and fills AllowedUsers from role checks. Org-unit expansion filters by whatever
 * AllowedUsers holds at that moment, so setting Type later does not re-filter users already
 * selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using dalnetix.Client.Win.SharedResources;
using Infragistics.Win;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    /// <summary>
    /// Composite control built from a group box, a read-only multiline text editor, three small
    /// buttons and a checkbox whose meaning depends on Type.
    /// </summary>
    public class SearchUserCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Same shape as EventHandler; the control passes a SearchEventArgs through the EventArgs
        /// parameter, so handlers must cast to read its fields.
        /// </summary>
        public delegate void UserSetDlg(object sender, EventArgs e);

        private Infragistics.Win.Misc.UltraButton cmdClear;
        private Infragistics.Win.Misc.UltraButton cmdBrowse;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtSelectedRepresentatives;
        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowVisitors;
        /// <summary>
        /// Set only through the Type property; it chooses captions and which role section drives
        /// AllowedUsers.
        /// </summary>
        private UserTypeEnum _userType;
        /// <summary>
        /// Round-tripped with the selector dialog: sent in as options and read back from its
        /// result, so the dialog reopens with the user's last choice.
        /// </summary>
        private bool _showInactiveUsers;
        private bool _showInactiveOrgUnits;
        /// <summary>
        /// int.MaxValue is handed to the dialog as MaxSelected, so by default there is effectively
        /// no limit.
        /// </summary>
        private int _maxSelectedUsers = int.MaxValue;
        /// <summary>
        /// Delays are in milliseconds; the explicit delays set after AutomaticDelay in the
        /// initializer override the values AutomaticDelay derives, and the long AutoPopDelay keeps
        /// long user lists readable.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip
            {
                AutomaticDelay = 5000,
                AutoPopDelay = 50000,
                InitialDelay = 100,
                ReshowDelay = 500
            };
        /// <summary>
        /// Starts empty but can become null through the SelectedOrgUnits setter, which Reset guards
        /// against.
        /// </summary>
        private List<OrgUnitVO> _selectedOrgUnits = new List<OrgUnitVO>();

        private Infragistics.Win.Misc.UltraButton cmdDefault;

        public event UserSetDlg UserSet;

        /// <summary>
        /// Forwarded to the selector dialog as MaxSelected when browsing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxSelectedUsers
        {
            get { return _maxSelectedUsers; }
            set { _maxSelectedUsers = value; }
        }

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Created only at runtime in InitializeComponents, so it stays null in design mode; the
        /// Representatives getter covers that case.
        /// </summary>
        private List<UserVO> _selectedRepresentatives;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<OrgUnitVO> SelectedOrgUnits
        {
            get { return _selectedOrgUnits; }
            set 
            {
                // Stores the caller's list itself, so Reset later clears that same list object.
                _selectedOrgUnits = value;
                
                if (value != null)
                {
                    // Adds the units' users to the existing selection without clearing it, then
                    // fires UserSet; assigning null stores null and fires nothing.
                    AddUsersToSelection(value);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserVO> AllowedUsers { get; set; }

        public SearchUserCTRL()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because it sets text and images on the controls
            // that call creates.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Skips list creation and resource lookups so the designer can host the control
            // without runtime services.
            if (this.IsDesignMode)
            {
                return;
            }

            _selectedRepresentatives = new List<UserVO>();

            grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBoxUser", grpBox.Text);
            chkShowVisitors.Text = LocalizationHelper.Instance.getResString(this, "chkShowVisitors", chkShowVisitors.Text);
            cmdBrowse.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_add.png");
            cmdClear.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
            cmdDefault.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_default.png");
        }

        /// <summary>
        /// Only the components container is disposed here; the child controls are released by the
        /// base class.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserVO> Representatives
        {
            get { 
                    // Returns a fresh list when unset, so callers never get null; in design mode
                    // changes to it are not kept.
                    return _selectedRepresentatives ?? new List<UserVO>();
                }
            set
                {
                    if (value == null)
                    {
                        return;
                    }

                    // Copies the incoming list, so later changes to the caller's list do not alter
                    // the selection.
                    _selectedRepresentatives = value.ToList();

                    RepresentativesChanged();
                }
        }

        /// <summary>
        /// Shared path for every selection change: refresh the text, then notify with IsEmpty set
        /// when nothing is selected.
        /// </summary>
        private void RepresentativesChanged()
        {
            UpdateText(mapListToString(_selectedRepresentatives));

            // Reset builds its args with true instead; this path uses false and signals emptiness
            // through IsEmpty.
            var searchEventArgs = new SearchEventArgs(false);

            // isEmpty indicates if mapped search params are empty
            if (_selectedRepresentatives.Count == 0)
            {
                searchEventArgs.IsEmpty = true;
            }

            FireUserSet(searchEventArgs);
        }

        /// <summary>
        /// Designer layout: the three buttons are stacked on the right at Y 16, 40 and 64, and
        /// their Click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.grpBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkShowVisitors = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdClear = new Infragistics.Win.Misc.UltraButton();
            this.cmdBrowse = new Infragistics.Win.Misc.UltraButton();
            this.txtSelectedRepresentatives = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmdDefault = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSelectedRepresentatives)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.grpBox.Controls.Add(this.cmdDefault);
            this.grpBox.Controls.Add(this.chkShowVisitors);
            this.grpBox.Controls.Add(this.cmdClear);
            this.grpBox.Controls.Add(this.cmdBrowse);
            this.grpBox.Controls.Add(this.txtSelectedRepresentatives);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(258, 108);
            this.grpBox.TabIndex = 17;
            this.grpBox.Text = "Visited by";
            // 
            // chkShowVisitors
            // 
            this.chkShowVisitors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowVisitors.Location = new System.Drawing.Point(8, 92);
            this.chkShowVisitors.Name = "chkShowVisitors";
            this.chkShowVisitors.Size = new System.Drawing.Size(242, 16);
            this.chkShowVisitors.TabIndex = 18;
            this.chkShowVisitors.Text = "Show visitor names";
            // 
            // cmdClear
            // 
            this.cmdClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance7.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdClear.Appearance = appearance7;
            this.cmdClear.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdClear.Location = new System.Drawing.Point(229, 40);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(22, 22);
            this.cmdClear.TabIndex = 3;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance21.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance21.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdBrowse.Appearance = appearance21;
            this.cmdBrowse.Location = new System.Drawing.Point(229, 16);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(22, 22);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtSelectedRepresentatives
            // 
            this.txtSelectedRepresentatives.AllowDrop = true;
            this.txtSelectedRepresentatives.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSelectedRepresentatives.Location = new System.Drawing.Point(7, 16);
            this.txtSelectedRepresentatives.Multiline = true;
            this.txtSelectedRepresentatives.Name = "txtSelectedRepresentatives";
            this.txtSelectedRepresentatives.ReadOnly = true;
            this.txtSelectedRepresentatives.Size = new System.Drawing.Size(215, 66);
            this.txtSelectedRepresentatives.TabIndex = 1;
            // 
            // cmdDefault
            // 
            this.cmdDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdDefault.Appearance = appearance1;
            this.cmdDefault.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdDefault.Location = new System.Drawing.Point(229, 64);
            this.cmdDefault.Name = "cmdDefault";
            this.cmdDefault.Size = new System.Drawing.Size(22, 22);
            this.cmdDefault.TabIndex = 19;
            this.cmdDefault.Click += new System.EventHandler(this.cmdDefault_Click);
            // 
            // SearchUserCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchUserCTRL";
            this.Size = new System.Drawing.Size(258, 108);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.grpBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSelectedRepresentatives)).EndInit();
            this.ResumeLayout(false);
            
        }
        
        /// <summary>
        /// Joins user names with "; ", e.g. ann, bob, cy gives "ann; bob; cy" and an empty list
        /// gives "". The separator depends on the text built so far, so a leading user with an
        /// empty name adds no separator before the next one.
        /// </summary>
        static string mapListToString(IEnumerable<UserVO> selectedRepresentatives)
        {
            return selectedRepresentatives.Aggregate(string.Empty,
                  (current, next) =>
                  string.Format("{0}{1}{2}",
                      current,
                      string.IsNullOrEmpty(current) ? "" : "; ",
                      next.UserName));
        }

        /// <summary>
        /// For each org unit, loads its users and keeps those that AllowedUsers permits and whose
        /// Id is not already selected, so repeated units or overlapping units add no Id twice.
        /// </summary>
        private void AddUsersToSelection(IEnumerable<OrgUnitVO> orgUnits)
        {
            foreach (var businessUnit in orgUnits)
            {
                var users = UserBO.listForBU(businessUnit);

                _selectedRepresentatives.AddRange(users.Where(u => 
                    (AllowedUsers == null || AllowedUsers.Any(q => q.Id == u.Id)) 
                    && !_selectedRepresentatives.Exists(r  => r.Id == u.Id)));
            }

            // Fires once after all units are merged rather than once per unit.
            RepresentativesChanged();
        }

        /// <summary>
        /// Clears both lists in place, so any caller holding the list from Representatives or the
        /// one passed to SelectedOrgUnits sees it emptied too.
        /// </summary>
        public void Reset()
        {
            // Reset 
            if (_selectedRepresentatives != null)
            {
                _selectedRepresentatives.Clear();
            }

            if (_selectedOrgUnits != null)
            {
                _selectedOrgUnits.Clear();
            }

            UpdateText(mapListToString(_selectedRepresentatives));
            // Unchecking here does not go through ShowChecked, but it has the same effect on the
            // checkbox.
            chkShowVisitors.Checked = false;

            // Raised directly, not through RepresentativesChanged, so IsEmpty is not set on these
            // args.
            SearchEventArgs searchEventArgs = new SearchEventArgs(true);

            FireUserSet(searchEventArgs);
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Raises UserSet twice: once from Reset with an empty selection, then again with the
        /// session's data-owner user. That user is added without checking AllowedUsers.
        /// </summary>
        public void SetDefault()
        {
            // Reset 
            Reset();

            // Needs the runtime list; in design mode _selectedRepresentatives is null.
            _selectedRepresentatives.Add(AppSession.Instance.DataOwnerUser.Values);

            RepresentativesChanged();
        }

        /// <summary>
        /// Each branch sets fixed captions in design mode, otherwise localized captions plus
        /// AllowedUsers. TerritoryManagement leaves AllowedUsers as it was, and unlisted enum
        /// values change nothing except the resize check at the end.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserTypeEnum Type
        {
            get
            {
                return _userType;
            }

            set
            {
                _userType = value;
                if (_userType == UserTypeEnum.Message)
                {
                    if (DesignMode)
                    {
                        this.grpBox.Text = "Visited by";
                        this.chkShowVisitors.Text = "Show visitor names";
                    }
                    else
                    {
                        this.grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBoxUser", this.grpBox.Text);
                        this.chkShowVisitors.Text = LocalizationHelper.Instance.getResString(this, "chkShowVisitors", this.chkShowVisitors.Text);

                        // With Select rights in the section, AllowedUsers becomes the data-owner
                        // users for the matching role; without them it becomes an empty list, so
                        // org-unit selection adds nobody.
                        if (AppSession.Instance.IsUserInRole(SectionType.Reporting, ActionType.Select))
                        {
                            var allowedRoles = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.Memphis,
                                                                                          SectionType.Reporting,
                                                                                          ActionType.Select,
                                                                                          ApplicationInstanceType.EthicalClient);

                            AllowedUsers = DataOwnersBO.ListDataOwnerUsersForRole(allowedRoles,
                                                                                  AppSession.Instance.DataOwnerUser.Values);
                        }
                        else
                        {
                            AllowedUsers = new List<UserVO>();
                        }
                    }
                }
                else if (_userType == UserTypeEnum.Contract)
                {
                    if (DesignMode)
                    {
                        this.grpBox.Text = "Submitter";
                        this.chkShowVisitors.Text = "Show contracts";
                    }
                    else
                    {
                        this.grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBoxContract", this.grpBox.Text);
                        this.chkShowVisitors.Text = LocalizationHelper.Instance.getResString(this, "chkShowVisitors", this.chkShowVisitors.Text);

                        if (AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Select))
                        {
                            var allowedRoles = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.Memphis,
                                                                                          SectionType.Contracts,
                                                                                          ActionType.Select,
                                                                                          ApplicationInstanceType.EthicalClient);

                            AllowedUsers = DataOwnersBO.ListDataOwnerUsersForRole(allowedRoles,
                                                                                  AppSession.Instance.DataOwnerUser.Values);
                        }
                        else
                        {
                            AllowedUsers = new List<UserVO>();
                        } 
                    }
                }
                else if (_userType == UserTypeEnum.TransferOrder)
                {
                    if (DesignMode)
                    {
                        this.grpBox.Text = "Created by";
                    }
                    else
                    {
                        this.grpBox.Text = LocalizationHelper.Instance.getResString(this, "TO_OwnerName", "Created by");

                        if (AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.Select))
                        {
                            var allowedRoles = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.Memphis,
                                                                                          SectionType.TransferOrders,
                                                                                          ActionType.Select,
                                                                                          ApplicationInstanceType.EthicalClient);

                            AllowedUsers = DataOwnersBO.ListDataOwnerUsersForRole(allowedRoles,
                                                                                  AppSession.Instance.DataOwnerUser.Values);
                        }
                        else
                        {
                            AllowedUsers = new List<UserVO>();
                        }
                    }

                    // Hide Visitors
                    this.chkShowVisitors.Enabled = false;
                    // Hidden for types that have no visitor option; this also triggers the text
                    // box resize below.
                    this.chkShowVisitors.Visible = false;
                }
                else if(_userType == UserTypeEnum.TerritoryManagement)
                {
                    if (this.IsDesignMode)
                    {
                        this.grpBox.Text = "Representatives";
                        this.chkShowVisitors.Text = "Show rep name";
                    }
                    else
                    {
                        this.grpBox.Text = SharedStringsHelper.Text("lblRep", "Representatives");
                        this.chkShowVisitors.Text = Seltevan.Common.Utils.SharedStringsHelper.Text("cbShowRep", "Show rep name");
                    }
                } else if(_userType == UserTypeEnum.GrossToNet)
                {
                    if (DesignMode)
                    {
                        this.grpBox.Text = "Created by";
                    }
                    else
                    {
                        this.grpBox.Text = LocalizationHelper.Instance.getResString(this, "G2N_OwnerName", "Created by");

                        if (AppSession.Instance.IsUserInRole(SectionType.ReportQueries, ActionType.Select))
                        {
                            var allowedRoles = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.Memphis,
                                                                                          SectionType.ReportQueries,
                                                                                          ActionType.Select,
                                                                                          ApplicationInstanceType.EthicalClient);

                            AllowedUsers = DataOwnersBO.ListDataOwnerUsersForRole(allowedRoles,
                                                                                  AppSession.Instance.DataOwnerUser.Values);
                        }
                        else
                        {
                            AllowedUsers = new List<UserVO>();
                        }
                    }

                    // Hide Visitors
                    this.chkShowVisitors.Enabled = false;
                    this.chkShowVisitors.Visible = false;
                }
                else if (_userType == UserTypeEnum.Issues)
                {
                    if (DesignMode)
                    {
                        this.grpBox.Text = "Assigned to";
                    }
                    else
                    {
                        this.grpBox.Text = LocalizationHelper.Instance.getResString(this, "Issues_AssignedTo", "Assigned to");

                        if (AppSession.Instance.IsUserInRole(SectionType.Issues, ActionType.Select))
                        {
                            var allowedRoles = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.Memphis,
                                                                                          SectionType.Issues,
                                                                                          ActionType.Select,
                                                                                          ApplicationInstanceType.EthicalClient);

                            AllowedUsers = DataOwnersBO.ListDataOwnerUsersForRole(allowedRoles,
                                                                                  AppSession.Instance.DataOwnerUser.Values);
                        }
                        else
                        {
                            AllowedUsers = new List<UserVO>();
                        }
                    }

                    // Hide Visitors
                    this.chkShowVisitors.Enabled = false;
                    this.chkShowVisitors.Visible = false;
                }
                else if (_userType == UserTypeEnum.Messages)
                {
                    if (this.IsDesignMode)
                    {
                        this.grpBox.Text = "Message confirmed by";
                        this.chkShowVisitors.Text = "Show rep name";
                    }
                    else
                    {
                        this.grpBox.Text = SharedStringsHelper.Text("lblMessageResultRep", "Message confirmed by");
                        this.chkShowVisitors.Text = Seltevan.Common.Utils.SharedStringsHelper.Text("cbShowRep", "Show rep name");

                        if (AppSession.Instance.IsUserInRole(SectionType.Reporting, ActionType.Select))
                        {
                            var allowedRoles = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.Memphis,
                                                                                          SectionType.Reporting,
                                                                                          ActionType.Select,
                                                                                          ApplicationInstanceType.EthicalClient);

                            AllowedUsers = DataOwnersBO.ListDataOwnerUsersForRole(allowedRoles,
                                                                                  AppSession.Instance.DataOwnerUser.Values);
                        }
                        else
                        {
                            AllowedUsers = new List<UserVO>();
                        }
                    }

                    this.chkShowVisitors.Enabled = false;
                    this.chkShowVisitors.Visible = false;
                }

                // Stretches the text box into the checkbox's space, e.g. group height 108, text Y
                // 16 gives 108 - 16 - 5 = 87. Visible also reads false while the control or a
                // parent is not yet shown, so this can run for types that keep the checkbox.
                if(!this.chkShowVisitors.Visible)
                {
                    // Resize selected users text
                    this.txtSelectedRepresentatives.Height = this.grpBox.Height - this.txtSelectedRepresentatives.Location.Y - 5;
                }
            }
        }

        /// <summary>
        /// Direct pass-through to the checkbox state, which Reset clears.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowChecked
        {
            get
            {
                return chkShowVisitors.Checked;
            }

            set
            {
                chkShowVisitors.Checked = value;
            }
        }

        /// <summary>
        /// Changing this after Type has been set does not undo or redo the text box resize.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowVisible
        {
            get
            {
                return chkShowVisitors.Visible;
            }

            set
            {
                chkShowVisitors.Visible = value;
            }
        }

        /// <summary>
        /// Replaces the selection with one user and refreshes the text, but does not raise UserSet
        /// or touch the org units.
        /// </summary>
        public void mapNotAdminUser(UserVO vo)
        {
            _selectedRepresentatives.Clear();
            _selectedRepresentatives.Add(vo);
            UpdateText(mapListToString(_selectedRepresentatives));
        }
        
        /// <summary>
        /// Display text is cut to 500 characters plus "...", e.g. 620 characters show the first
        /// 500. The tooltip shows the count and up to 5000 characters, e.g. "3: ann; bob; cy", and
        /// is blank when nothing is selected.
        /// </summary>
        private void UpdateText(string text)
        {
            txtSelectedRepresentatives.Text = (text.Length > 500 ? text.Substring(0, 500) + "..." : text);
            if (_selectedRepresentatives != null)
                _toolTip.SetToolTip(txtSelectedRepresentatives, _selectedRepresentatives.Count == 0 ? "" : _selectedRepresentatives.Count + ": " + (text.Length > 5000 ? text.Substring(0, 5000) + "..." : text));
        }

        /// <summary>
        /// With no subscribers the change is silent.
        /// </summary>
        private void FireUserSet(SearchEventArgs e)
        {
            if (UserSet != null)
            {
                UserSet(this, e);
            }
        }

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            // The dialog receives the current list and limits; a null result is treated as cancel
            // and leaves the selection untouched.
            UserSelectorResult usr = UserSelectorDialog.Show(this, 
                                    new UserSelectorOptions 
                                    { 
                                        MaxSelected = _maxSelectedUsers,
                                        AllowedUsers = AllowedUsers,
                                        SelectedUsers = _selectedRepresentatives,
                                        ShowInactiveUsers = _showInactiveUsers,
                                        ShowInactiveOrgUnits = _showInactiveOrgUnits
                                    });

            if (usr != null)
            {
                // Users are taken from the dialog first, so the org units assigned below merge
                // into the dialog's list rather than the old selection.
                _selectedRepresentatives = usr.Users;
                _showInactiveOrgUnits = usr.ShowInactiveOrgUnits;
                _showInactiveUsers = usr.ShowInactiveUsers;
                // When OrgUnits is non-null this expands units and already fires UserSet, so one
                // browse can raise the event twice.
                SelectedOrgUnits = usr.OrgUnits;
                RepresentativesChanged();
            }
        }

        /// <summary>
        /// Same as calling SetDefault, including its two UserSet events.
        /// </summary>
        private void cmdDefault_Click(object sender, System.EventArgs e)
        {
            SetDefault();
        }

        
    }
}
