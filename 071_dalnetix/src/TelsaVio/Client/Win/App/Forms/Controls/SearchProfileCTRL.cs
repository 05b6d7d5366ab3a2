/*
 * A user control that keeps a list of dynamic-field criteria and shows each one as a row with
 * group name, item name and relation plus value, together with an and/or choice. AddProfile
 * subscribes a DialogListener to GuiRequestor's dialog-completed event and requests the profile
 * selector form with a fresh token. selectProfile_DialogCompleted checks that token, builds an
 * ItemValueRelation from the reply, appends it to _selectedProfile and raises ProfileSet. The
 * toolbar adds, removes the selected row or clears all, and the list view is rebuilt from
 * _selectedProfile by RefreshData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using dalnetix.Client.Win.SharedResources;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    public class SearchProfileCTRL : AppBaseUserControl
    {
		#region Properties

		/// <summary>
		/// Column widths are percentages of the list view width; the defaults 22 and 54 sum to 76,
		/// under the cap of 90 that the width setters enforce.
		/// </summary>
		private int _colGroupWidth = 22;
        private int _colProfileWidth = 54;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox grpProfile;
        private RadioButton rbAnd;
        private RadioButton rbOr;
        private ListView lvwMain;
        private ColumnHeader colPage;
        private ColumnHeader colProfile;
        private ColumnHeader columnHeader1;
        private ImageList ilstToolbar;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;

		/// <summary>
		/// Snapshot of rbAnd.Checked taken at runtime initialisation, which Reset restores.
		/// </summary>
		private bool _conditionAnd;
        private IValueObject _ownerType;
        private ImprovedPanelCTRL panOptions;
        /// <summary>
        /// Backing list for the rows; each row's Tag holds the same object, so the Remove tool can
        /// find entries from the selection.
        /// </summary>
        private List<DynFldItemVO.ItemValueRelation> _selectedProfile = new List<DynFldItemVO.ItemValueRelation>();

		/// <summary>
		/// Holds the token and handler that match selector-dialog replies to this control's
		/// requests.
		/// </summary>
		private DialogListener _profileSelectorDL = new DialogListener();

		#endregion //Properties

		public event EventHandler ProfileSet;

		/// <summary>
		/// Only an object whose exact type is PersonVO gets the person caption; subclasses and
		/// every other non-null type get the institution caption. A null value is stored and leaves
		/// the caption unchanged. The stored value is also passed to the selector form by
		/// AddProfile.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject OwnerType
		{
			get { return _ownerType; }
			set
			{
				_ownerType = value;
                if (_ownerType == null)
                    return;

                if (_ownerType.GetType().Equals(typeof(PersonVO)))
                {
                    if (DesignMode)
					{
						grpProfile.Text = "Person profiles";
						return;
					}
					grpProfile.Text = LocalizationHelper.Instance.getResString(this, "grpBoxPersProfile", grpProfile.Text);
					return;
				}

                if (DesignMode)
                {
                    grpProfile.Text = "Institution profiles";
                    return;
                }
                grpProfile.Text = LocalizationHelper.Instance.getResString(this, "grpBoxInstProfile", grpProfile.Text);
			}
		}

		/// <summary>
		/// The getter reads only rbAnd, while the setter writes both buttons so that exactly one of
		/// them is checked.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ConditionAnd
        {
            get { return rbAnd.Checked; }
            set
            {
                rbAnd.Checked = value;
                rbOr.Checked = !value;
            }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ConditionVisible
        {
            get { return rbAnd.Visible; }
            set
            {
                rbAnd.Visible = value;
                rbOr.Visible = value;
            }
        }

        /// <summary>
        /// A value whose sum with the profile width exceeds 90 is silently ignored. For example, 40
        /// with a profile width of 54 gives 94 and is dropped. Otherwise the columns are
        /// recomputed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ColGroupWidth
		{
			get { return _colGroupWidth; }
            set
            {
                if ((value + _colProfileWidth) > 90) return;

                _colGroupWidth = value;
                SetColumns();
            }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ColProfileWidth
        {
            get { return _colProfileWidth; }
            set
            {
                if ((value + _colGroupWidth) > 90) return;

                _colProfileWidth = value;
                SetColumns();
            }
        }

		/// <summary>
		/// The setter copies the entries into a new list, so later changes to the caller's list do
		/// not reach the control, and null yields an empty list. The getter returns the internal
		/// list itself. The entries are not cloned, and ProfileSet is not raised.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DynFldItemVO.ItemValueRelation> SelectedProfile
		{
			get {	return _selectedProfile; }
			set
			{
                _selectedProfile = (value == null) ? new List<DynFldItemVO.ItemValueRelation>() : new List<DynFldItemVO.ItemValueRelation>(value);
				RefreshData();
			}
		}

		/// <summary>
		/// Returns the Tag of the first selected row, or null when nothing is selected.
		/// </summary>
		public DynFldItemVO.ItemValueRelation CurrentProfile
		{
			get
			{
				if (lvwMain.SelectedItems.Count > 0)
					return (DynFldItemVO.ItemValueRelation) lvwMain.SelectedItems[0].Tag;
				return null;
			}
		}
		
		#region Constructors

        /// <summary>
        /// Designer setup must run before the runtime setup. Exceptions are shown to the user
        /// instead of propagating out of the constructor.
        /// </summary>
        public SearchProfileCTRL()
        {
            try
            {
                InitializeComponent();
                InitializeComponents();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

		#endregion Constructors

		#region Destructors

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion //Destructors

		/// <summary>
		/// The third column joins relation and value with no separator. For example, relation
		/// "&gt;" and value "5" display as "&gt;5".
		/// </summary>
		public void RefreshData()
        {
            lvwMain.Items.Clear();
            foreach (DynFldItemVO.ItemValueRelation dynFldItemVO in _selectedProfile)
            {
                ListViewItem lvi = new ListViewItem(
                                            new string[]{ 	dynFldItemVO.DynFldItem.Group.DisplayName, 
																dynFldItemVO.DynFldItem.DisplayName,
																dynFldItemVO.Relation + dynFldItemVO.Value});
                lvi.Tag = dynFldItemVO;
                lvwMain.Items.Add(lvi);
            }
        }

		/// <summary>
		/// Clears the list in place, so a list obtained from the SelectedProfile getter empties
		/// too. It then restores the initial and/or state and raises ProfileSet with true.
		/// </summary>
		public void Reset()
        {
			_selectedProfile.Clear();
            RefreshData();
            rbAnd.Checked = _conditionAnd;
            rbOr.Checked = !_conditionAnd;

            FireProfileSet(new SearchEventArgs(true));
		}

        /// <summary>
        /// Each call renews the token, so replies to earlier requests no longer match. The handler
        /// is subscribed before the form is requested and removes itself once a matching reply
        /// arrives. The positional arguments are interpreted by the selector form.
        /// </summary>
        public void AddProfile()
        {
			try
            {
				_profileSelectorDL.NewToken();
				GuiRequestor.Instance.OnDialogCompletedMessageHandler += _profileSelectorDL.EventHandler;
				GuiRequestor.Instance.DemandFormDisplay(
					GuiRequestor.FormTypes.ProfileSelectorFRM, 
					new object[]{true, _ownerType, true, true, true, _profileSelectorDL.Token});
			}
			catch( Exception ex )
			{
				AppSession.showErrorMessage(ex);
			}
		}

        /// <summary>
        /// Integer arithmetic truncates. With a width of 302 and the default 22 and 54, the first
        /// column is 66-10=56 and the second 163-10=153. The third column gets the remainder,
        /// 302-56-153-20=73.
        /// </summary>
        private void SetColumns()
        {
            lvwMain.Columns[0].Width = (lvwMain.Width * _colGroupWidth) / 100 - 10;
            lvwMain.Columns[1].Width = (lvwMain.Width * _colProfileWidth) / 100 - 10;
            lvwMain.Columns[2].Width = lvwMain.Width - lvwMain.Columns[0].Width - lvwMain.Columns[1].Width - 20;
        }

        private void FireProfileSet(SearchEventArgs e)
        {
            if (ProfileSet != null)
                ProfileSet(this, e);
        }

		/// <summary>
		/// Appends a Clone of each source entry to target without clearing it first. Every source
		/// element must be an ItemValueRelation or the cast throws.
		/// </summary>
		private void CopyValueRelation(ArrayList source, ArrayList target)
        {
            foreach (DynFldItemVO.ItemValueRelation currentValueRelation in source)
            {
                DynFldItemVO.ItemValueRelation clonedValueRelation = (DynFldItemVO.ItemValueRelation)
                                                  currentValueRelation.Clone();
                target.Add(clonedValueRelation);
            }
        }

        #region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchProfileCTRL));
            this.grpProfile = new Infragistics.Win.Misc.UltraGroupBox();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.lvwMain = new System.Windows.Forms.ListView();
            this.colPage = new System.Windows.Forms.ColumnHeader();
            this.colProfile = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.rbOr = new System.Windows.Forms.RadioButton();
            this.rbAnd = new System.Windows.Forms.RadioButton();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ilstToolbar = new System.Windows.Forms.ImageList(this.components);
            this.panOptions = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grpProfile)).BeginInit();
            this.grpProfile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.panOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpProfile
            // 
            this.grpProfile.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.grpProfile.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.grpProfile.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.grpProfile.Controls.Add(this.lvwMain);
            this.grpProfile.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.grpProfile.Controls.Add(this.panOptions);
            this.grpProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpProfile.Location = new System.Drawing.Point(0, 0);
            this.grpProfile.Name = "grpProfile";
            this.grpProfile.Size = new System.Drawing.Size(308, 148);
            this.grpProfile.TabIndex = 27;
            this.grpProfile.Text = "Person profiles";
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(3, 125);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(302, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFullMenusDelay = 500;
            tbMain.DockedColumn = 0;
            tbMain.DockedRow = 0;
            tbMain.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tbMain});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            this.tbmMain.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.tbmMain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(3, 39);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 86);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(305, 39);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 86);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // lvwMain
            // 
            this.lvwMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lvwMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPage,
            this.colProfile,
            this.columnHeader1});
            this.lvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwMain.FullRowSelect = true;
            this.lvwMain.HideSelection = false;
            this.lvwMain.Location = new System.Drawing.Point(3, 39);
            this.lvwMain.Name = "lvwMain";
            this.lvwMain.Size = new System.Drawing.Size(302, 86);
            this.lvwMain.TabIndex = 13;
            this.lvwMain.UseCompatibleStateImageBehavior = false;
            this.lvwMain.View = System.Windows.Forms.View.Details;
            // 
            // colPage
            // 
            this.colPage.Text = "Key";
            this.colPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colPage.Width = 100;
            // 
            // colProfile
            // 
            this.colProfile.Text = "Name";
            this.colProfile.Width = 120;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Value";
            // 
            // rbOr
            // 
            this.rbOr.AutoSize = true;
            this.rbOr.Checked = true;
            this.rbOr.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbOr.Location = new System.Drawing.Point(103, 0);
            this.rbOr.Name = "rbOr";
            this.rbOr.Size = new System.Drawing.Size(99, 20);
            this.rbOr.TabIndex = 4;
            this.rbOr.TabStop = true;
            this.rbOr.Text = "Valid separately";
            // 
            // rbAnd
            // 
            this.rbAnd.AutoSize = true;
            this.rbAnd.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbAnd.Location = new System.Drawing.Point(0, 0);
            this.rbAnd.Name = "rbAnd";
            this.rbAnd.Size = new System.Drawing.Size(103, 20);
            this.rbAnd.TabIndex = 3;
            this.rbAnd.Text = "Valid all together";
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(3, 16);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(302, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // ilstToolbar
            // 
            this.ilstToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstToolbar.ImageStream")));
            this.ilstToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstToolbar.Images.SetKeyName(0, "");
            this.ilstToolbar.Images.SetKeyName(1, "");
            this.ilstToolbar.Images.SetKeyName(2, "");
            this.ilstToolbar.Images.SetKeyName(3, "");
            this.ilstToolbar.Images.SetKeyName(4, "");
            this.ilstToolbar.Images.SetKeyName(5, "");
            this.ilstToolbar.Images.SetKeyName(6, "");
            this.ilstToolbar.Images.SetKeyName(7, "");
            // 
            // panOptions
            // 
            this.panOptions.Controls.Add(this.rbOr);
            this.panOptions.Controls.Add(this.rbAnd);
            this.panOptions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panOptions.Location = new System.Drawing.Point(3, 125);
            this.panOptions.Name = "panOptions";
            this.panOptions.Size = new System.Drawing.Size(302, 20);
            this.panOptions.TabIndex = 15;
            // 
            // SearchProfileCTRL
            // 
            this.Controls.Add(this.grpProfile);
            this.Name = "SearchProfileCTRL";
            this.Size = new System.Drawing.Size(308, 148);
            ((System.ComponentModel.ISupportInitialize)(this.grpProfile)).EndInit();
            this.grpProfile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.panOptions.ResumeLayout(false);
            this.panOptions.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The three tool keys added here must match the cases in tbmMain_ToolClick. The toolbar
        /// "tbMain" is created in InitializeComponent, so this must run after it.
        /// </summary>
        private void InitializeToolbarsManagers()
        {
            try
            {
                tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;

                Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain	= tbmMain.Toolbars["tbMain"];

                addMenuItem(tbmMain, tbMain, "tbMain_Add",		"Add",			ImageListFRM.Instance.ilstGetIndexFromName("Add.png"));
                addMenuItem(tbmMain, tbMain, "tbMain_Remove",   "Remove",       ImageListFRM.Instance.ilstGetIndexFromName("Delete.png"));
                addMenuItem(tbmMain, tbMain, "tbMain_ClearAll", "Clear All",    ImageListFRM.Instance.ilstGetIndexFromName("Error.png"));

                tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(tbmMain_ToolClick);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
		#endregion //Windows Form Designer generated code

        /// <summary>
        /// Skipped in the designer. The click handler is attached to the listener here, so
        /// AddProfile relies on this having run.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode)
                return;

            localizeUserControlControls(this);

            InitializeToolbarsManagers();

            // The caption starts as the person text until OwnerType is set.
            grpProfile.Text = LocalizationHelper.Instance.getResString(this, "grpBoxPersProfile", grpProfile.Text);
            rbAnd.Text      = LocalizationHelper.Instance.getResString(this, "rbAnd",             rbAnd.Text);
            rbOr.Text       = LocalizationHelper.Instance.getResString(this, "rbOr",            rbOr.Text);

            lvwMain.Columns[0].Text = LocalizationHelper.Instance.getResString(this, "lvwMain_colGroup", lvwMain.Columns[0].Text);
            lvwMain.Columns[1].Text = LocalizationHelper.Instance.getResString(this, "lvwMain_colProfile", lvwMain.Columns[1].Text);
            lvwMain.Columns[2].Text = LocalizationHelper.Instance.getResString(this, "lvwMain_colValue", lvwMain.Columns[2].Text);

            SetColumns();

            // Captured after the designer defaults, where rbOr is checked, so Reset returns to
            // that state unless it was changed earlier.
            _conditionAnd = rbAnd.Checked;

            _profileSelectorDL.EventHandler = new DialogCompletedEventHandler(selectProfile_DialogCompleted);

            LokalizeGridHeader();
        }

        /// <summary>
        /// Runs last in InitializeComponents, so these keys override the header texts set from the
        /// lvwMain_col keys just before.
        /// </summary>
        private void LokalizeGridHeader()
        {
            colPage.Text = LocalizationHelper.Instance.getResString(this, "grdKey", "Key");
            colProfile.Text = LocalizationHelper.Instance.getResString(this, "grdName", "Name");
            columnHeader1.Text = LocalizationHelper.Instance.getResString(this, "grdValue", "Value");
        }

        #region Toolbar

        /// <summary>
        /// Tool keys that match no case are ignored.
        /// </summary>
        private void tbmMain_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                switch (e.Tool.Key)
                {
                    case "tbMain_Add":
                        AddProfile();
                        break;

                    case "tbMain_Remove":
                        // Nothing is removed when no row is selected. List.Remove drops the first
                        // entry equal to the selected row's Tag.
                        if (CurrentProfile == null)
                            break;
                        _selectedProfile.Remove(CurrentProfile);
                        RefreshData();

                        FireProfileSet(new SearchEventArgs(true));

                        break;

                    case "tbMain_ClearAll":
                        Reset();
                        break;
                }
            }

            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        #endregion

        /// <summary>
        /// The handler receives every completion that GuiRequestor raises, so a reply without a
        /// token or with a different token is ignored.
        /// </summary>
        private void selectProfile_DialogCompleted(object sender, DialogCompletedEventArgs e)
        {
			try
            {
				if (e.Token == null || _profileSelectorDL.Token == null || !e.Token.Equals(_profileSelectorDL.Token))
					return;

				// The listener stores the parameters and result for every matching reply,
				// including cancelled ones.
				_profileSelectorDL.Parameters = e.Parameters;
				_profileSelectorDL.DialogResult = e.DialogResult;
				if (e.DialogResult.Equals(DialogResult.OK))
				{
                    // Parameters[0] is taken as the chosen item and Parameters[2] as the relation
                    // text.
                    DynFldItemVO dynFldItemVO = (DynFldItemVO)e.Parameters[0];

                    DynFldItemVO.ItemValueRelation dynFldItemValueRelation = new DynFldItemVO.ItemValueRelation(dynFldItemVO);

                    // A null value from GetValue(null) is stored as an empty string, so
                    // RefreshData never concatenates null.
                    if (dynFldItemVO.GetValue(null) == null)
                        dynFldItemValueRelation.Value = "";

                    else
                        dynFldItemValueRelation.Value = dynFldItemVO.GetValue(null).ToString();

                    dynFldItemValueRelation.Relation = e.Parameters[2].ToString();

                    _selectedProfile.Add(dynFldItemValueRelation);
					RefreshData();

					// Right after an add the count is at least 1, so the argument here is false.
					FireProfileSet(new SearchEventArgs(_selectedProfile.Count == 0));
				}
				// Unsubscription follows any matching reply, OK or not. If an exception is thrown
				// earlier in the block, this line is skipped and the handler stays subscribed.
				GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _profileSelectorDL.EventHandler;
			}
			catch( Exception ex )
			{
				AppSession.showErrorMessage(ex);
			}
		}

        private void cmdBrowse_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Recomputes the column widths so they keep their percentages as the list view changes
        /// size.
        /// </summary>
        private void lvwProfile_Resize(object sender, EventArgs e)
        {
            SetColumns();
        }
    }
}
