/*
 * Shows a MultiEditEntries list in a grid where each row is an owner (a person or an institution)
 * and columns prefixed CURR_ or NEW_ stand for profile items. A caller assigns EntriesList; the
 * setter subscribes to the list's Changed event, so each change rebinds the grid through
 * RefreshData, GetDataSet and setGridFormat. Toolbar clicks go through tbmMain_ToolClick to the
 * add, remove, clear, refresh and close actions. Owners and profiles are added through
 * GuiRequestor dialogs tied to DialogListener tokens, and their completion handlers write the
 * results back into the list. InitializeComponent must run before InitializeComponents, which
 * wires runtime behaviour onto the controls it creates.
 */
namespace TelsaVio.Client.Win.App.Controls.Profiles
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinToolbars;
    using TelsaVio.Core.Values;
    using TelsaVio.Core.Values.CombinedVOs;
    using TelsaVio.Client.Win.Base.Services;
    using static TelsaVio.Client.Win.Base.Services.ProfilesManager;
    using dalnetix.Client.Win.SharedResources;

    /// <summary>
    /// Most public members catch their own exceptions and report them through
    /// AppSession.showErrorMessage, so a failure reaches the caller as false, null or an empty list
    /// rather than as an exception.
    /// </summary>
    public class MultiEditListCTRL : AppBaseUserControl
    {
        // Fields
        private System.Windows.Forms.ImageList ilstToolbar;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;
        private welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL gridCounterCTRL1;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMain;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The bound entries. Apart from RefreshData and the setter, members use it without a null
        /// check; when it is null they throw inside their try block and the error is shown.
        /// </summary>
        private MultiEditEntries _list;
        /// <summary>
        /// Created once in InitializeComponents and reused, so the same delegate instance is both
        /// added to and removed from Changed. It stays null in design mode.
        /// </summary>
        private MultiEditEntries.ChangedEventHandler _listChangeEH;

        // Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MultiEditEntries EntriesList
        {
            get
            {
                return this._list;
            }
            // The old list is detached first so its later changes no longer refresh this grid.
            // Assigning null leaves the previous rows bound, because RefreshData rebinds only a
            // non-null list, but the counter labels are still refreshed.
            set
            {
                if (this._list != null)
                {
                    this._list.Changed -= this._listChangeEH;
                }
                this._list = value;
                this.RefreshData();
                if (this._list != null)
                {
                    this._list.Changed += this._listChangeEH;
                }
            }
        }

        public ValueObjectList SelectedOwners
        {
            get
            {
                // Each selected row's hidden cId cell holds a Guid that GetItem maps back to an
                // entry, and that entry's Owner is collected in selection order. With no selection
                // the list is empty.
                ValueObjectList valueObjectList = new ValueObjectList();
                try
                {
                    if (this.grdMain.Selected != null)
                    {
                        for (int i = 0; i < this.grdMain.Selected.Rows.Count; i++)
                        {
                            UltraGridRow ultraGridRow = this.grdMain.Selected.Rows[i];
                            valueObjectList.Add(this._list.GetItem((Guid)ultraGridRow.Cells["cId"].Value).Owner);
                        }
                    }
                    return valueObjectList;
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex, new object[0]);
                    // Owners added before the exception stay in the returned list, so on failure
                    // the result can be partial.
                    return valueObjectList;
                }
            }
        }

        /// <summary>
        /// The profile is chosen by the first sorted column of band 0, not by a selected column:
        /// after sorting by a NEW_ column, that column's key is passed to GetItemFromDataSetColumn.
        /// It is null when nothing is sorted or when the lookup throws.
        /// </summary>
        public DynFldItemVO SelectedProfile
        {
            get
            {
                DynFldItemVO selectedProfile;
                try
                {
                    if (this.grdMain.DisplayLayout.Bands[0].SortedColumns.Count > 0)
                    {
                        selectedProfile = this._list.GetItemFromDataSetColumn(this.grdMain.DisplayLayout.Bands[0].SortedColumns[0].Key);
                    }
                    else
                    {
                        selectedProfile = null;
                    }
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex, new object[0]);
                    selectedProfile = null;
                }
                return selectedProfile;
            }
        }

        // Fields
        private GuiRequestor.DialogListener _profileSelectorDL = new GuiRequestor.DialogListener();
        /// <summary>
        /// Each listener keeps its own token, so a completion from the profile selector is never
        /// taken for a person or institution search and the reverse.
        /// </summary>
        private GuiRequestor.DialogListener _browsePersonDL = new GuiRequestor.DialogListener();
        private GuiRequestor.DialogListener _browseInstDL = new GuiRequestor.DialogListener();

        // Methods
        public MultiEditListCTRL()
        {
            // Designer setup must come first because InitializeComponents hooks events on grdMain
            // and tbmMain. Errors are shown rather than thrown, so the control can still be
            // created with its wiring incomplete.
            try
            {
                this.InitializeComponent();
                this.InitializeComponents();

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }
        // Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                // Detaching Changed stops the list from holding a reference to this control and
                // from calling RefreshData on a disposed grid.
                if (this._list != null)
                {
                    this._list.Changed -= this._listChangeEH;
                }
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void RefreshData()
        {
            try
            {
                if (this._list != null)
                {
                    // The grid is rebound to a freshly built dataset each time. setGridFormat must
                    // follow so that captions, colours and widths apply to the columns of the new
                    // binding.
                    this.grdMain.DataSource = this._list.GetDataSet();
                    this.setGridFormat();
                }
                // Runs even when no list is set, so the counter always matches what the grid
                // currently shows.
                this.gridCounterCTRL1.RefreshLabels();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        /// <summary>
        /// Same as assigning EntriesList, including re-subscribing to Changed and rebinding.
        /// </summary>
        public void RefreshData(MultiEditEntries pList)
        {
            this.EntriesList = pList;
        }

        public void RemoveSelectedOwners()
        {
            try
            {
                // All selected owners go to the list in a single Remove call.
                this._list.Remove(this.SelectedOwners);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        public void RemoveSelectedProfiles()
        {
            try
            {
                // SelectedProfile may be null here. The toolbar's Remove action checks for that
                // before calling.
                this._list.Remove(this.SelectedProfile);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        public void AddProfile()
        {
            try
            {
                // Only completions whose token matches this listener's current Token are handled.
                // The handler is attached before the form is demanded so that a completion raised
                // during DemandFormDisplay is not missed. The result is applied in
                // selectProfile_DialogCompleted, not here.
                this._profileSelectorDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedMessageHandler += new GuiRequestor.DialogCompletedEventHandler(this._profileSelectorDL.EventHandler);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ProfileSelectorFRM, new object[]
				{
					true, 
					this._list.OwnerType, 
					this._profileSelectorDL.Token
				});
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        public bool AddProfile(DynFldItemVO pProfile)
        {
            try
            {
                // Returns true only when Add completes without throwing.
                this._list.Add(pProfile);
                return true;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
                return false;
            }
        }

        public bool ClearAllProfiles()
        {
            bool cleared;
            try
            {
                // Returns false without prompting when there are no profiles. It also returns
                // false when the user answers No or an error occurs, and true only after
                // ClearAllProfiles has run.
                if (!this._list.HasProfiles)
                {
                    cleared = false;
                }
                else if (welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(base.LocalizeKey("msgConfirmClearProfiles", "Do you really want to clear ALL of the PROFILES?"), "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation).Equals(DialogResult.No))
                {
                    cleared = false;
                }
                else
                {
                    this._list.ClearAllProfiles();
                    cleared = true;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
                cleared = false;
            }
            return cleared;
        }

        public bool ClearAllData()
        {
            bool cleared;
            try
            {
                // The prompt is skipped only when there are no rows and no profiles. For example,
                // Count 0 with profiles present still asks for confirmation. The single &
                // evaluates both operands.
                if (this._list.Count == 0 & !this._list.HasProfiles)
                {
                    cleared = false;
                }
                else if (welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(base.LocalizeKey("msgConfirmClearAll", "Do you really want to clear ALL DATA?"), "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation).Equals(DialogResult.No))
                {
                    cleared = false;
                }
                else
                {
                    this._list.Clear();
                    cleared = true;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
                cleared = false;
            }
            return cleared;
        }

        // Methods
        private void setGridFormat()
        {
            // Styles the columns of the current binding. It runs after every rebind from
            // RefreshData.
            try
            {
                UltraGridBand ultraGridBand = this.grdMain.DisplayLayout.Bands[0];
                // Localization runs first, so the captions set below for CURR_ and NEW_ columns
                // replace any localized header text for those columns.
                CommonGuiServices.localizeGrid(this, this.grdMain, ultraGridBand);
                ColumnEnumerator enumerator = ultraGridBand.Columns.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        UltraGridColumn current = enumerator.Current;
                        // A CURR_ column gets red cells and a red header gradient, and a NEW_
                        // column gets green. Both take their header caption from the matching
                        // profile item's Caption.
                        if (current.Key.StartsWith("CURR_"))
                        {
                            current.Header.Caption = this._list.GetItemFromDataSetColumn(current.Key).Caption;
                            current.CellAppearance.BackColor = Color.FromArgb(250, 196, 196);
                            current.CellAppearance.ForeColor = Color.Red;
                            current.Header.Appearance.ForeColor = Color.Black;
                            current.Header.Appearance.BackColor = Color.FromArgb(249, 164, 164);
                            current.Header.Appearance.BackColor2 = Color.FromArgb(247, 44, 44);
                        }
                        else if (current.Key.StartsWith("NEW_"))
                        {
                            current.Header.Caption = this._list.GetItemFromDataSetColumn(current.Key).Caption;
                            current.CellAppearance.BackColor = Color.FromArgb(175, 233, 169);
                            current.CellAppearance.ForeColor = Color.Green;
                            current.Header.Appearance.ForeColor = Color.Black;
                            current.Header.Appearance.BackColor = Color.FromArgb(132, 232, 122);
                            current.Header.Appearance.BackColor2 = Color.FromArgb(24, 193, 6);
                        }
                        // Every column is sized to its visible rows and header. This runs after
                        // the caption change so the new header text is counted.
                        current.Width = current.CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                    }
                }
                finally
                {
                    // Disposing the enumerator in finally does by hand what a foreach loop would
                    // do.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                // cId is placed first and cName second, then cId is hidden. The column must stay
                // in the band because SelectedOwners reads the Guid from it.
                int num = 0;
                ultraGridBand.Columns["cId"].Header.VisiblePosition = num++;
                ultraGridBand.Columns["cName"].Header.VisiblePosition = num++;
                ultraGridBand.Columns["cId"].Hidden = true;
                // The colour scheme depends on the exact runtime type of OwnerType: blue for
                // PersonWithDetailsCVO, yellow for InstitutionVO. Subclasses match neither, and
                // any other type keeps the existing layout colours.
                if (this._list != null && this._list.OwnerType.GetType().Equals(typeof(PersonWithDetailsCVO)))
                {
                    this.grdMain.DisplayLayout.Appearance.BackColor2 = Color.FromArgb(61, 149, 255);
                    this.grdMain.DisplayLayout.Override.HeaderAppearance.BackColor = Color.FromArgb(61, 149, 255);
                    this.grdMain.DisplayLayout.Override.HeaderAppearance.BackColor2 = Color.FromArgb(1, 68, 208);
                }
                else
                {
                    if (this._list != null && this._list.OwnerType.GetType().Equals(typeof(InstitutionVO)))
                    {
                        this.grdMain.DisplayLayout.Appearance.BackColor2 = Color.FromArgb(255, 234, 61);
                        this.grdMain.DisplayLayout.Override.HeaderAppearance.BackColor = Color.FromArgb(255, 234, 61);
                        this.grdMain.DisplayLayout.Override.HeaderAppearance.BackColor2 = Color.FromArgb(208, 171, 1);
                        this.grdMain.DisplayLayout.Override.HeaderAppearance.ForeColor = Color.FromArgb(0, 0, 0);
                        this.grdMain.DisplayLayout.Override.RowSelectorAppearance.BackColor = Color.FromArgb(255, 234, 61);
                        this.grdMain.DisplayLayout.Override.RowSelectorAppearance.BackColor2 = Color.FromArgb(208, 171, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        /// <summary>
        /// Designer layout: a read-only grid that fills the control, with extended row selection,
        /// single column selection and no cell selection. The band override sets SortSingle on
        /// header click. A locked top toolbar hosts the tools added later, and the counter control
        /// is docked below the grid and bound to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiEditListCTRL));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand16 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar15 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            this.ilstToolbar = new System.Windows.Forms.ImageList(this.components);
            this.gridCounterCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL();
            this.grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.SuspendLayout();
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
            this.ilstToolbar.Images.SetKeyName(8, "Error.png");
            // 
            // gridCounterCTRL1
            // 
            this.gridCounterCTRL1.AsociatedGrid = this.grdMain;
            this.gridCounterCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.gridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.gridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridCounterCTRL1.IGStyleSetName = "";
            this.gridCounterCTRL1.Location = new System.Drawing.Point(0, 119);
            this.gridCounterCTRL1.Name = "gridCounterCTRL1";
            this.gridCounterCTRL1.Size = new System.Drawing.Size(232, 25);
            this.gridCounterCTRL1.TabIndex = 70;
            // 
            // grdMain
            // 
            ultraGridBand16.AddButtonCaption = "Band 0";
            ultraGridBand16.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            ultraGridBand16.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            ultraGridBand16.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.grdMain.DisplayLayout.BandsSerializer.Add(ultraGridBand16);
            this.grdMain.DisplayLayout.InterBandSpacing = 10;
            this.grdMain.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdMain.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.grdMain.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this.grdMain.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.grdMain.DisplayLayout.Override.RowSelectorWidth = 12;
            this.grdMain.DisplayLayout.Override.RowSpacingBefore = 2;
            this.grdMain.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdMain.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdMain.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.grdMain.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdMain.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdMain.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.grdMain.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Location = new System.Drawing.Point(0, 23);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(232, 96);
            this.grdMain.TabIndex = 36;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(232, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 121);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFullMenusDelay = 500;
            ultraToolbar15.DockedColumn = 0;
            ultraToolbar15.DockedRow = 0;
            ultraToolbar15.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar15});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 121);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(232, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 144);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(232, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // MultiEditListCTRL
            // 
            this.Controls.Add(this.grdMain);
            this.Controls.Add(this.gridCounterCTRL1);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.Name = "MultiEditListCTRL";
            this.Size = new System.Drawing.Size(232, 144);
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Adds the eight tools whose keys tbmMain_ToolClick switches on. Their images come by file
        /// name from the shared ImageListFRM small list, which replaces ilstToolbar as the
        /// toolbar's image source.
        /// </summary>
        private void InitializeToolbarsManagers()
        {
            try
            {
                this.tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
                UltraToolbar ultraToolbar = this.tbmMain.Toolbars["tbMain"];
                this.addMenuItem(this.tbmMain, ultraToolbar, "tbMain_Add", "Add", ImageListFRM.Instance.ilstGetIndexFromName("Add.png"));
                this.addMenuItem(this.tbmMain, ultraToolbar, "tbMain_AddProfile", "Add Profile", ImageListFRM.Instance.ilstGetIndexFromName("Profil_add.png"));
                this.addMenuItem(this.tbmMain, ultraToolbar, "tbMain_ViewDetail", "View Detail", ImageListFRM.Instance.ilstGetIndexFromName("Preview.png"));
                this.addMenuItem(this.tbmMain, ultraToolbar, "tbMain_Remove", "Remove", ImageListFRM.Instance.ilstGetIndexFromName("Delete.png"));
                this.addMenuItem(this.tbmMain, ultraToolbar, "tbMain_ClearProfiles", "Remove All Profiles", ImageListFRM.Instance.ilstGetIndexFromName("remove_all_profiles.png"));
                this.addMenuItem(this.tbmMain, ultraToolbar, "tbMain_ClearAll", "Clear All", ImageListFRM.Instance.ilstGetIndexFromName("Error.png"));
                this.addMenuItem(this.tbmMain, ultraToolbar, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
                this.addMenuItem(this.tbmMain, ultraToolbar, "tbMain_Close", "Close", ImageListFRM.Instance.ilstGetIndexFromName("Forbidden.png"));
                // Subscribed here only, so calling this method a second time would add a second
                // handler and duplicate the tools.
                this.tbmMain.ToolClick += new ToolClickEventHandler(this.tbmMain_ToolClick);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        private void InitializeComponents()
        {
            // At design time none of the runtime wiring runs, so the designer never touches
            // AppSession, GuiRequestor or the shared image list.
            if (base.IsDesignMode)
            {
                return;
            }
            base.localizeUserControlControls(this);
            this.InitializeToolbarsManagers();
            // The profile selector uses the plain EventHandler, while both searches use
            // EventExtHandler. This matches the different GuiRequestor events each one subscribes
            // to.
            this._profileSelectorDL.EventHandler = new GuiRequestor.DialogCompletedEventHandler(this.selectProfile_DialogCompleted);
            this._browsePersonDL.EventExtHandler = new GuiRequestor.DialogCompletedEventHandler(this.browsePerson_DialogCompletedExt);
            this._browseInstDL.EventExtHandler = new GuiRequestor.DialogCompletedEventHandler(this.browseInst_DialogCompletedExt);
            // Must exist before EntriesList is first set, or the setter would subscribe a null
            // handler.
            this._listChangeEH = new MultiEditEntries.ChangedEventHandler(this.list_Changed);
            this.grdMain.DoubleClick += new EventHandler(this.grdMain_DoubleClick);
            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
        }

        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                switch (e.Tool.Key)
                {
                    case "tbMain_Add":
                        // Add opens a person search or an institution search depending on the
                        // exact OwnerType type. Any other type, or no list, does nothing.
                        if (this._list != null)
                        {
                            if (this._list.OwnerType.GetType().Equals(typeof(PersonWithDetailsCVO)))
                            {
                                this.browseDoctor();
                                return;
                            }
                            if (this._list.OwnerType.GetType().Equals(typeof(InstitutionVO)))
                            {
                                this.browseInstitution();
                                return;
                            }
                            return;
                        }
                        break;
                    case "tbMain_ViewDetail":
                        // Opens the detail form for the first selected owner only, cast to the
                        // type that matches OwnerType.
                        if (this._list != null && this.SelectedOwners.Count > 0)
                        {
                            if (this._list.OwnerType.GetType().Equals(typeof(PersonWithDetailsCVO)))
                            {
                                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, new object[]
								{
									(PersonWithDetailsCVO)this.SelectedOwners[0]
								});
                                return;
                            }
                            if (this._list.OwnerType.GetType().Equals(typeof(InstitutionVO)))
                            {
                                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new object[]
								{
									(InstitutionVO)this.SelectedOwners[0]
								});
                                return;
                            }
                        }
                        break;
                    case "tbMain_Remove":
                        // When a sorted profile column and selected rows both exist, one click
                        // removes both: the profile first, then the owners.
                        if (this.SelectedProfile != null)
                        {
                            this.RemoveSelectedProfiles();
                        }
                        if (this.SelectedOwners.Count > 0)
                        {
                            this.RemoveSelectedOwners();
                            return;
                        }
                        break;
                    case "tbMain_AddProfile":
                        this.AddProfile();
                        return;
                    case "tbMain_ClearProfiles":
                        this.ClearAllProfiles();
                        return;
                    case "tbMain_ClearAll":
                        this.ClearAllData();
                        return;
                    case "tbMain_Refresh":
                        this.RefreshData();
                        return;
                    case "tbMain_Close":
                        // The list is cleared before the hosting form closes. If the control has
                        // no parent form, Close throws and the error is shown after the list has
                        // already been cleared.
                        this._list.Clear();
                        base.ParentForm.Close();
                        break;
                    default:
                        return;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        private void selectProfile_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // The handler sits on a GuiRequestor event that carries completions from other
                // dialogs too. A missing token on either side means the completion is ignored.
                bool flag = e.Token != null && this._profileSelectorDL.Token != null;
                if (flag && e.Token.Equals(this._profileSelectorDL.Token))
                {
                    this._profileSelectorDL.Parameters = e.Parameters;
                    this._profileSelectorDL.DialogResult = e.DialogResult;

                    bool value = e.DialogResult.Equals(DialogResult.OK);
                    if (value)
                    {
                        // On OK, the first parameter is expected to be the chosen DynFldItemVO,
                        // and it is added through AddProfile(DynFldItemVO).
                        DynFldItemVO dynFldItem = (DynFldItemVO)e.Parameters[0];
                        this.AddProfile(dynFldItem);
                    }
                    // Unsubscribes only after its own completion has arrived, whatever the dialog
                    // result, so completions for other tokens leave the listener attached.
                    GuiRequestor.Instance.OnDialogCompletedMessageHandler -= new GuiRequestor.DialogCompletedEventHandler(this._profileSelectorDL.EventHandler);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        private void grdMain_DoubleClick(object sender, EventArgs e)
        {
            // The screen position of the cursor is converted to grid client coordinates to find
            // the element under it. Nothing happens when the pointer is over no element.
            UIElement element = this.grdMain.DisplayLayout.UIElement.ElementFromPoint(this.grdMain.PointToClient(System.Windows.Forms.Cursor.Position));
            if (element == null)
            {
                return;
            }
            element.GetAncestor(typeof(RowUIElement));
        }

        private void list_Changed(object sender, EventArgs e)
        {
            // Every change raised by the list triggers a full rebind and reformat.
            this.RefreshData();
        }

        private bool browseDoctor()
        {
            bool accepted;
            try
            {
                this._browsePersonDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += new GuiRequestor.DialogCompletedEventHandler(this._browsePersonDL.EventExtHandler);
                // Opens the main search in person mode, passing the listener token and the
                // SingleItem notify type.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM, new object[]
				{
					true, 
					this._browsePersonDL.Token, 
					"person", 
					GuiRequestor.DialogCompletedNotifyType.SingleItem
				});
                DialogResult dialogResult = this._browsePersonDL.DialogResult;
                // Reflects whatever DialogResult the listener holds when DemandFormDisplay
                // returns. tbmMain_ToolClick ignores this return value.
                accepted = dialogResult.Equals(DialogResult.OK);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
                accepted = false;
            }
            return accepted;
        }

        private void browsePerson_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // Unlike the profile handler, this one does not check for a null token. A null
                // e.Token throws and the error is shown.
                if (e.Token.Equals(this._browsePersonDL.Token))
                {
                    this._browsePersonDL.Parameters = e.Parameters;
                    this._browsePersonDL.DialogResult = e.DialogResult;
                    if (e.DialogResult.Equals(DialogResult.OK))
                    {
                        // The first parameter is expected to be an ArrayList of
                        // PersonWithDetailsCVO. If an element fails the cast, the persons added
                        // before it stay in the list.
                        foreach (PersonWithDetailsCVO person in (System.Collections.ArrayList)e.Parameters[0])
                        {
                            this._list.Add(person);
                        }
                    }
                    // Refreshes even when the search was cancelled, then detaches the listener
                    // after its own completion.
                    this.RefreshData();
                    GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= new GuiRequestor.DialogCompletedEventHandler(this._browsePersonDL.EventExtHandler);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }

        private bool browseInstitution()
        {
            bool accepted;
            try
            {
                this._browseInstDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += new GuiRequestor.DialogCompletedEventHandler(this._browseInstDL.EventExtHandler);
                // Same flow as browseDoctor, but the search is opened in institution mode.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM, new object[]
				{
					true, 
					this._browseInstDL.Token, 
					"institution", 
					GuiRequestor.DialogCompletedNotifyType.SingleItem
				});
                DialogResult dialogResult = this._browseInstDL.DialogResult;
                accepted = dialogResult.Equals(DialogResult.OK);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
                accepted = false;
            }
            return accepted;
        }

        private void browseInst_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                if (e.Token.Equals(this._browseInstDL.Token))
                {
                    this._browseInstDL.Parameters = e.Parameters;
                    this._browseInstDL.DialogResult = e.DialogResult;
                    if (e.DialogResult.Equals(DialogResult.OK))
                    {
                        // The first parameter is expected to be an ArrayList of InstitutionVO, and
                        // each one is added to the list.
                        foreach (InstitutionVO institution in (System.Collections.ArrayList)e.Parameters[0])
                        {
                            this._list.Add(institution);
                        }
                    }
                    // Refreshes the grid whatever the result, then detaches the institution
                    // listener.
                    this.RefreshData();
                    GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= new GuiRequestor.DialogCompletedEventHandler(this._browseInstDL.EventExtHandler);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, new object[0]);
            }
        }
    }
}
