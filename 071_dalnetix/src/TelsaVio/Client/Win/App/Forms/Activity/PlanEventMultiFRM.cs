/*
 * Plans activities on the session's current schedule, on its selected day, for a list of persons
 * and institutions. Targets reach _objectsArray in three ways: through the ObjectsArray setter,
 * through the search-based add tools, and through the card lister's change event. refreshData then
 * shows the list and preselects an activity type that suits the first target. On Ok, createEvents
 * checks the input and creates either one activity per matching target or one shared multi-target
 * activity. A failed check sets DialogResult to Abort, and the Closing handler uses that to keep
 * the dialog open.
 */
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.Common.Utils;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.App.Controls.Planning;
using TelsaVio.Client.Win.App.Forms.Search;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Strings = dalnetix.Client.Win.SharedStrings;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    public class PlanEventMultiFRM : AppBaseForm
    {
        #region Private Variables

        private ImprovedPanelCTRL panRight;
        private ImprovedPanelCTRL panLeft;
        private Splitter splitMain;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;
        private CardListerCTRL cardListerMain;
        private Infragistics.Win.Misc.UltraLabel PlanEventMulti_lblCaption;
        private ImprovedPanelCTRL panCommands;
        private UltraButton cmdOk;
        private UltraButton cmdCancel;
        private UltraToolbarsManager tbmMain;
        private UltraToolbarsDockArea _ActivityReportFRM_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _ActivityReportFRM_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _ActivityReportFRM_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _ActivityReportFRM_Toolbars_Dock_Area_Right;
        private UltraGroupBox grpSchedule;
        private ImageList ilstTime;
        private ScheduleMonthViewWithTodayCTRL scheduleMonthViewCTRL1;
        /// <summary>
        /// Not created by the designer. InitializeComponents builds it, and it only has a parent
        /// while the day overview window is open.
        /// </summary>
        private ScheduleDayViewCTRL schDayView;
        private DateTimeAdvEntryCTRL dteMain;
        /// <summary>
        /// The working target list. refreshData, mergeObjectArrays, createEvents and the card
        /// lister event all read or change this same list.
        /// </summary>
        private List<IBusinessObject> _objectsArray = new List<IBusinessObject>();
        private ScheduleGUIO _schedule;
        private TableLayoutPanel tlpTop;
        private Infragistics.Win.Misc.UltraLabel lblSelectActivityType;
        private UltraComboEditor cmbActivityType;
        #endregion

        #region Data Handling
        //---------------------------------------------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IBusinessObject> ObjectsArray
        {
            get { return _objectsArray; }
            set
            {
                // Stores the caller's list itself, not a copy, so later merges and card lister
                // changes also change the caller's list.
                _objectsArray = value;
                refreshData();
            }
        }

        private ScheduleGUIO Schedule
        {
            get { return _schedule; }
            set
            {
                // refreshData runs only for a non-null schedule, because it reads CalendarInfo
                // from it.
                _schedule = value;
                if (_schedule != null)
                {
                    refreshData();
                }
            }
        }

        /// <summary>
        /// When true, the person search opens each time the form becomes visible (see
        /// PlanEventMultiFRM_VisibleChanged).
        /// </summary>
        private bool _autoShowAddNewPersons = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoShowAddNewPersons
        {
            get { return _autoShowAddNewPersons; }
            set { _autoShowAddNewPersons = value; }
        }

        #region Constructor/Destructor
        //---------------------------------------------------------------------
        public PlanEventMultiFRM()
        {
            //
            // Required designer support
            //
            InitializeComponent();

            //initialize
            InitializeComponents();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Gives the card lister its own ArrayList copy of the targets, passes the schedule's
        /// calendar info to the time entry, and then tries to preselect a default type that fits
        /// the first target.
        /// </summary>
        private void refreshData()
        {
            cardListerMain.ObjectsArray = new ArrayList(_objectsArray);
            if (_schedule != null)
            {
                dteMain.CalendarInfo = _schedule.CalendarInfo;
            }

            //Select if possible first object type activity type
            if (_objectsArray != null && _objectsArray.Count > 0)
            {
                ActivityTypeVO defActType = null;
                // GetType().Equals is an exact type match, so a subclass of PersonBO or
                // InstitutionBO gets no default type here. Only the first object decides; a mixed
                // list still uses the first item's kind.
                if (_objectsArray[0].GetType().Equals(typeof(PersonBO)))
                {
                    defActType = ActivityTypeSL.Instance.getDefaultPersonActivityType(AppSession.Instance.SystemInfo.Values.DefaultActivityType, AppSession.Instance.DataOwnerUser);
                }
                else if (_objectsArray[0].GetType().Equals(typeof(InstitutionBO)))
                {
                    defActType = ActivityTypeSL.Instance.getDefaultInstitutionActivityType(AppSession.Instance.SystemInfo.Values.DefaultActivityType, AppSession.Instance.DataOwnerUser);
                }

                // If the default type is not among the combo items, the current selection is left
                // as it was.
                if (defActType != null)
                {
                    foreach (ValueListItem item in cmbActivityType.Items)
                    {
                        var actType = (ActivityTypeVO)item.DataValue;
                        if (actType.Id == defActType.Id)
                        {
                            cmbActivityType.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in this order: targets present, day not read-only, type chosen, start not
        /// after end. Each failure shows a message and sets Abort so the Closing handler keeps the
        /// form open. Start equal to end passes the check.
        /// </summary>
        private void createEvents()
        {
            ScheduleDayBO currentDay = _schedule.SelectedScheduleDay;
            if (_objectsArray.Count == 0)
            {
                AppMessageBox.Show(LocalizeKey("msgAddTrgs", "Please add targets first!"), Strings.Resources.Strings.titError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                return;
            }
            if (currentDay.IsReadOnly)
            {
                AppMessageBox.Show(LocalizeKey("msgCantPlanAct", "You can't plan activities for selected day!"), Strings.Resources.Strings.titError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                return;
            }
            if (cmbActivityType.SelectedItem == null)
            {
                AppMessageBox.Show(LocalizeKey("msgSelectActivityType", "Please select activity type first!"), Strings.Resources.Strings.titError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                return;
            }
            DateTime start = dteMain.getTimeStart();
            DateTime end = dteMain.getTimeEnd();

            if(start > end)
            {
                AppMessageBox.Show(Strings.Resources.Strings.msgInvalidActivityTimeRange, Strings.Resources.Strings.titError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                return;
            }


            // Each target is matched against the chosen type. With PersonVisit, every PersonBO
            // gets its own activity; with InstitutionVisit, every InstitutionBO does; with
            // MultiTarget, all persons and institutions are gathered into one activity. Targets
            // that don't fit are skipped without a message. Example: 2 persons and 1 institution
            // with PersonVisit give 2 activities; with MultiTarget they give one activity with 3
            // targets.
            ActivityTypeVO actType = (ActivityTypeVO)cmbActivityType.SelectedItem.DataValue;
            // Holds the last activity created. It stays null only when no target matched the
            // chosen type.
            ActivityVO act = null;
            var targets = new List<ActivityTargetVO>();
            foreach (var item in _objectsArray)
            {
                if (item.GetType().Equals(typeof(PersonBO)) && actType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit)
                {
                    // Each activity is requested from the day with a fresh Guid, so every call
                    // yields a separate activity.
                    ActivityVO newAct = currentDay.getActivity(Guid.NewGuid(), true);
                    new ActivityBO(newAct).updateActivityValues((PersonBO)item, dteMain.ActivityTimeRange, start, end);
                    newAct.Type = actType;
                    _schedule.updateActivity(newAct);
                    act = newAct;
                }
                else if (item.GetType().Equals(typeof(InstitutionBO)) && actType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit)
                {
                    ActivityVO newAct = currentDay.getActivity(Guid.NewGuid(), true);
                    new ActivityBO(newAct).updateActivityValues((InstitutionBO)item, dteMain.ActivityTimeRange, start, end);
                    newAct.Type = actType;
                    _schedule.updateActivity(newAct);
                    act = newAct;
                }
                // Groep activiteit aanmaken
                else if (actType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MultiTarget)
                {
                    var target = new ActivityTargetVO();
                    if (item.GetType().Equals(typeof(InstitutionBO)))
                    {
                        target.Institution = ((InstitutionBO)item).Values;
                    }
                    else if (item.GetType().Equals(typeof(PersonBO)))
                    {
                        target.Person = ((PersonBO)item).Values;
                    }
                    else
                    {
                        continue;
                    }

                    targets.Add(target);
                }
            }

            // The shared activity is created only after the loop, so all collected targets end up
            // on a single activity. Each target gets a back reference to it before the list is
            // assigned.
            if (targets.Any())
            {
                // Aanmaken nieuwe ACTIVITEIT
                ActivityVO newAct = currentDay.getActivity(Guid.NewGuid(), true);

                // AAN ACTIVITEIT KOPPELEN
                foreach (var target in targets)
                {
                    target.Activity = newAct;
                }

                // AAN ACTIVITEIT KOPPELEN
                newAct.Targets = targets;

                newAct.Type = actType;
                _schedule.updateActivity(newAct);
                act = newAct;
            }

            // Reached when every target was skipped, for example institutions only with a
            // PersonVisit type.
            if (act == null)
            {
                AppMessageBox.Show(LocalizeKey("msgNoTrgForActType", "None of the targets can be planned with the selected activity type!"), Strings.Resources.Strings.titError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                return;
            }

            // Only the last activity created becomes the active and the single selected activity,
            // even when several were created. The day change is raised and the planner form is
            // requested before the dialog reports OK.
            _schedule.RaiseActiveActivityChanged(act);
            _schedule.SelectedActivities.Clear();
            _schedule.SelectedActivities.Add(act);
            _schedule.RaiseDayChanged();
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
            this.DialogResult = DialogResult.OK;
        }

        private void addPersons()
        {
            // The search result is merged rather than assigned, so targets added earlier stay in
            // the list.
            mergeObjectArrays(MainSearchModule.showAsDataSelector(false, MainSearchModule.SearchFilterOption.Person, this));
        }

        private void addInstitutions()
        {
            mergeObjectArrays(MainSearchModule.showAsDataSelector(false, MainSearchModule.SearchFilterOption.Institution, this));
        }

        /// <summary>
        /// Adds only those selected objects whose ValuesVO does not have the same id as an object
        /// already in the list, then refreshes the card lister and the type preselection.
        /// </summary>
        private void mergeObjectArrays(ArrayList pObjectsToBeAdded)
        {
            _objectsArray.AddRange(pObjectsToBeAdded.Cast<IBusinessObject>().Where(obj => !_objectsArray.Any(obj1 => obj.ValuesVO.IsIdEqual(obj1.ValuesVO))));
            refreshData();
        }

        /// <summary>
        /// cancel client dialog
        /// </summary>
        /// <param name="pAskBefore">true: ask to close before canceling, false: close w/out asking</param>
        private void cancelDialog(bool pAskBefore)
        {
            // With pAskBefore, answering No leaves the dialog open and unchanged.
            if (pAskBefore)
            {
                if (AppMessageBox.Show(LocalizeKey("msgCancChang", "Cancel changes?"), "Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.No))
                {
                    return;
                }
            }
            // Cancel is set before Close, so the Closing handler, which blocks only on Abort, lets
            // the form close.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Shows the shared day view inside a temporary modal tool window that any key press
        /// closes.
        /// </summary>
        private void showDayOverview()
        {
            var frm = new Form();
            frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            frm.Size = new Size(600, 400);
            frm.Text = LocalizeKey("frmDayOverview", "Day Overview");
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.KeyPreview = true;
            frm.KeyPress += new KeyPressEventHandler(Form_KeyPress);

            schDayView.Parent = frm;
            frm.ShowDialog(this);
            // The day view is detached before the temporary form is disposed, because disposing a
            // form also disposes its child controls. Without this step, the next call would use a
            // disposed control.
            schDayView.Parent = null;
            frm.Dispose();

        }

        #endregion

        #region initialization

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanEventMultiFRM));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.panRight = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cardListerMain = new TelsaVio.Client.Win.App.Controls.CardListerCTRL();
            this.panLeft = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.grpSchedule = new Infragistics.Win.Misc.UltraGroupBox();
            this.dteMain = new TelsaVio.Client.Win.App.Controls.DateTimeAdvEntryCTRL();
            this.scheduleMonthViewCTRL1 = new TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthViewWithTodayCTRL();
            this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cmdOk = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.ilstTime = new System.Windows.Forms.ImageList(this.components);
            this.splitMain = new System.Windows.Forms.Splitter();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.PlanEventMulti_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this._ActivityReportFRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivityReportFRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ActivityReportFRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.cmbActivityType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSelectActivityType = new Infragistics.Win.Misc.UltraLabel();
            this.tlpTop = new System.Windows.Forms.TableLayoutPanel();
            this.panRight.SuspendLayout();
            this.panLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSchedule)).BeginInit();
            this.grpSchedule.SuspendLayout();
            this.panCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbActivityType)).BeginInit();
            this.tlpTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panRight
            // 
            this.panRight.Controls.Add(this.cardListerMain);
            this.panRight.Controls.Add(this.panLeft);
            this.panRight.Controls.Add(this.panCommands);
            this.panRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRight.Location = new System.Drawing.Point(0, 101);
            this.panRight.Name = "panRight";
            this.panRight.Size = new System.Drawing.Size(688, 394);
            this.panRight.TabIndex = 0;
            // 
            // cardListerMain
            // 
            this.cardListerMain.AutoScroll = true;
            this.cardListerMain.BackColor = System.Drawing.Color.Transparent;
            this.cardListerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cardListerMain.IGStyleSetName = "";
            this.cardListerMain.Location = new System.Drawing.Point(255, 0);
            this.cardListerMain.Name = "cardListerMain";
            this.cardListerMain.ObjectsArray = ((System.Collections.ArrayList)(resources.GetObject("cardListerMain.ObjectsArray")));
            this.cardListerMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.cardListerMain.Size = new System.Drawing.Size(433, 361);
            this.cardListerMain.TabIndex = 0;
            // 
            // panLeft
            // 
            this.panLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panLeft.Controls.Add(this.grpSchedule);
            this.panLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panLeft.Location = new System.Drawing.Point(0, 0);
            this.panLeft.Name = "panLeft";
            this.panLeft.Size = new System.Drawing.Size(255, 361);
            this.panLeft.TabIndex = 1;
            // 
            // grpSchedule
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.grpSchedule.Appearance = appearance1;
            this.grpSchedule.Controls.Add(this.dteMain);
            this.grpSchedule.Controls.Add(this.scheduleMonthViewCTRL1);
            this.grpSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSchedule.Location = new System.Drawing.Point(0, 0);
            this.grpSchedule.Name = "grpSchedule";
            this.grpSchedule.Size = new System.Drawing.Size(255, 361);
            this.grpSchedule.TabIndex = 1;
            this.grpSchedule.Text = "Schedule";
            // 
            // dteMain
            // 
            this.dteMain.ActivityTimeRange = TelsaVio.Core.Values.ActivityVO.ActivityTimeRangeType.CURRENT;
            this.dteMain.AllowNoEntry = false;
            this.dteMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dteMain.ClassicStyle = null;
            this.dteMain.Date = new System.DateTime(2003, 9, 16, 0, 0, 0, 0);
            this.dteMain.DateTo = null;
            this.dteMain.HighlightedStyle = null;
            this.dteMain.IGStyleSetName = "";
            this.dteMain.IsReadOnly = false;
            this.dteMain.Location = new System.Drawing.Point(3, 191);
            this.dteMain.Name = "dteMain";
            this.dteMain.PercentageDuration = null;
            this.dteMain.ShowDate = true;
            this.dteMain.Size = new System.Drawing.Size(246, 137);
            this.dteMain.TabIndex = 30;
            this.dteMain.TimeEnd = new System.DateTime(((long)(0)));
            this.dteMain.TimeRange = TelsaVio.Core.Objects.TimeRangeBO.TimeRangeType.CURRENT;
            this.dteMain.TimeStart = new System.DateTime(((long)(0)));
            // 
            // scheduleMonthViewCTRL1
            // 
            this.scheduleMonthViewCTRL1.AllowDrop = true;
            this.scheduleMonthViewCTRL1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.scheduleMonthViewCTRL1.IGStyleSetName = "";
            this.scheduleMonthViewCTRL1.Location = new System.Drawing.Point(31, 17);
            this.scheduleMonthViewCTRL1.Name = "scheduleMonthViewCTRL1";
            this.scheduleMonthViewCTRL1.Schedule = null;
            this.scheduleMonthViewCTRL1.Size = new System.Drawing.Size(167, 169);
            this.scheduleMonthViewCTRL1.TabIndex = 28;
            // 
            // panCommands
            // 
            this.panCommands.BackColor = System.Drawing.SystemColors.Control;
            this.panCommands.Controls.Add(this.cmdOk);
            this.panCommands.Controls.Add(this.cmdCancel);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 361);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(688, 33);
            this.panCommands.TabIndex = 8;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.cmdOk.Location = new System.Drawing.Point(521, 4);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 25);
            this.cmdOk.TabIndex = 50;
            this.cmdOk.Text = "&Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(601, 4);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 25);
            this.cmdCancel.TabIndex = 49;
            this.cmdCancel.Text = "&Cancel";
            // 
            // ilstTime
            // 
            this.ilstTime.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstTime.ImageStream")));
            this.ilstTime.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstTime.Images.SetKeyName(0, "");
            this.ilstTime.Images.SetKeyName(1, "");
            this.ilstTime.Images.SetKeyName(2, "");
            this.ilstTime.Images.SetKeyName(3, "");
            this.ilstTime.Images.SetKeyName(4, "");
            this.ilstTime.Images.SetKeyName(5, "");
            this.ilstTime.Images.SetKeyName(6, "");
            this.ilstTime.Images.SetKeyName(7, "");
            // 
            // splitMain
            // 
            this.splitMain.Location = new System.Drawing.Point(0, 101);
            this.splitMain.Name = "splitMain";
            this.splitMain.Size = new System.Drawing.Size(1, 394);
            this.splitMain.TabIndex = 2;
            this.splitMain.TabStop = false;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(688, 17);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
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
            this.tbmMain.ShowFullMenusDelay = 500;
            this.tbmMain.ShowQuickCustomizeButton = false;
            tbMain.DockedColumn = 0;
            tbMain.DockedRow = 0;
            tbMain.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tbMain});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.tbmMain_ToolbarModified);
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 495);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(688, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 34);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 461);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(688, 34);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 461);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // PlanEventMulti_lblCaption
            // 
            appearance2.TextHAlignAsString = "Center";
            this.PlanEventMulti_lblCaption.Appearance = appearance2;
            this.PlanEventMulti_lblCaption.AutoSize = true;
            this.tlpTop.SetColumnSpan(this.PlanEventMulti_lblCaption, 2);
            this.PlanEventMulti_lblCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PlanEventMulti_lblCaption.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
            this.PlanEventMulti_lblCaption.Location = new System.Drawing.Point(3, 3);
            this.PlanEventMulti_lblCaption.Name = "PlanEventMulti_lblCaption";
            this.PlanEventMulti_lblCaption.Size = new System.Drawing.Size(682, 26);
            this.PlanEventMulti_lblCaption.TabIndex = 0;
            this.PlanEventMulti_lblCaption.Text = "Plan activity for multiple targets";
            // 
            // _ActivityReportFRM_Toolbars_Dock_Area_Top
            // 
            this._ActivityReportFRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivityReportFRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ActivityReportFRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ActivityReportFRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivityReportFRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 17);
            this._ActivityReportFRM_Toolbars_Dock_Area_Top.Name = "_ActivityReportFRM_Toolbars_Dock_Area_Top";
            this._ActivityReportFRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(688, 17);
            this._ActivityReportFRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _ActivityReportFRM_Toolbars_Dock_Area_Bottom
            // 
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 495);
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom.Name = "_ActivityReportFRM_Toolbars_Dock_Area_Bottom";
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(688, 0);
            this._ActivityReportFRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _ActivityReportFRM_Toolbars_Dock_Area_Left
            // 
            this._ActivityReportFRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivityReportFRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ActivityReportFRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ActivityReportFRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivityReportFRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 34);
            this._ActivityReportFRM_Toolbars_Dock_Area_Left.Name = "_ActivityReportFRM_Toolbars_Dock_Area_Left";
            this._ActivityReportFRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 461);
            this._ActivityReportFRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _ActivityReportFRM_Toolbars_Dock_Area_Right
            // 
            this._ActivityReportFRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ActivityReportFRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ActivityReportFRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ActivityReportFRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ActivityReportFRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(688, 34);
            this._ActivityReportFRM_Toolbars_Dock_Area_Right.Name = "_ActivityReportFRM_Toolbars_Dock_Area_Right";
            this._ActivityReportFRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 461);
            this._ActivityReportFRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // cmbActivityType
            // 
            this.cmbActivityType.Location = new System.Drawing.Point(347, 38);
            this.cmbActivityType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.cmbActivityType.Name = "cmbActivityType";
            this.cmbActivityType.Size = new System.Drawing.Size(229, 22);
            this.cmbActivityType.TabIndex = 1;
            this.cmbActivityType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            // 
            // lblSelectActivityType
            // 
            this.lblSelectActivityType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectActivityType.AutoSize = true;
            this.lblSelectActivityType.Location = new System.Drawing.Point(220, 42);
            this.lblSelectActivityType.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.lblSelectActivityType.Name = "lblSelectActivityType";
            this.lblSelectActivityType.Size = new System.Drawing.Size(121, 15);
            this.lblSelectActivityType.TabIndex = 2;
            this.lblSelectActivityType.Text = "Create activity type:";
            // 
            // tlpTop
            // 
            this.tlpTop.ColumnCount = 2;
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTop.Controls.Add(this.lblSelectActivityType, 0, 1);
            this.tlpTop.Controls.Add(this.PlanEventMulti_lblCaption, 0, 0);
            this.tlpTop.Controls.Add(this.cmbActivityType, 1, 1);
            this.tlpTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpTop.Location = new System.Drawing.Point(0, 34);
            this.tlpTop.Name = "tlpTop";
            this.tlpTop.RowCount = 2;
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTop.Size = new System.Drawing.Size(688, 67);
            this.tlpTop.TabIndex = 3;
            // 
            // PlanEventMultiFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(688, 495);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.panRight);
            this.Controls.Add(this.tlpTop);
            this.Controls.Add(this._ActivityReportFRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ActivityReportFRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ActivityReportFRM_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._ActivityReportFRM_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PlanEventMultiFRM";
            this.Text = "PlanEventMultiFRM";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PlanEventMultiFRM_Closing);
            this.VisibleChanged += new System.EventHandler(this.PlanEventMultiFRM_VisibleChanged);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PlanEventMultiFRM_KeyPress);
            this.panRight.ResumeLayout(false);
            this.panLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSchedule)).EndInit();
            this.grpSchedule.ResumeLayout(false);
            this.panCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbActivityType)).EndInit();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The tool keys added here must match those checked in tbmMain_ToolClick and those enabled
        /// in InitializeComponents. Saved positions are loaded only after all tools exist.
        /// </summary>
        private void InitializeToolbarsManagers()
        {
            tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            UltraToolbar tbMain = tbmMain.Toolbars["tbMain"];
            addMenuItem(tbmMain, tbMain, "tbMain_AddPersons", "Add Persons", ImageListFRM.Instance.ilstGetIndexFromName("User_add.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_AddInstitutions", "Add Institutions", ImageListFRM.Instance.ilstGetIndexFromName("Institution_add.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_ShowActForDay", "Show Activities for Day", ImageListFRM.Instance.ilstGetIndexFromName("Activity_list.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_Exit", "Cancel", ImageListFRM.Instance.ilstGetIndexFromName("Forbidden.png"));
            loadToolbarPositions(tbmMain);
        }

        /// <summary>
        /// Initialize different components
        /// </summary>
        private void InitializeComponents()
        {
            //set captions for controls and messages
            this.Text = LocalizationHelper.Instance.getResString(this, "PlanEventMulti_frmCaption", Text);
            // Runs after InitializeComponent, so the designer controls already exist when they are
            // localized.
            localizeFormControls(this);

            // Lets the form see Esc in PlanEventMultiFRM_KeyPress even while a child control has
            // focus.
            KeyPreview = true;

            //toolbar localization
            InitializeToolbarsManagers();

            //other initialization
            Schedule = (ScheduleGUIO)AppSession.Instance.CurrentSchedule;
            // The form, the month view and the day view all hold the same schedule object from the
            // session. The Schedule assignment just before this line already ran refreshData, at a
            // point where the type combo was still empty.
            scheduleMonthViewCTRL1.Schedule = (ScheduleGUIO)AppSession.Instance.CurrentSchedule;
            schDayView = new ScheduleDayViewCTRL();
            schDayView.Dock = DockStyle.Fill;
            schDayView.Schedule = (ScheduleGUIO)AppSession.Instance.CurrentSchedule;

            //set dateentry
            dteMain.ShowDate = false;
            dteMain.IsReadOnly = false;
            dteMain.Date = DateTime.Today;
            // Runs after Date is set, so the blanked time fields apply to today.
            dteMain.setBlankValues();
            //set default time range
            if (AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange <= 3)
            {
                // Only stored values of 3 or less are cast to a TimeRangeType. Larger values keep
                // the range that setBlankValues and the designer left.
                dteMain.TimeRange = (TimeRangeBO.TimeRangeType)(byte)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange;
            }

            //Configure desing of the form
            WinFormStyleHelper.Instance.LoadResources(this);

            // Replaces the designer icon loaded from resources.
            this.Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.Planner);

            //cardListerMain event hookup
            cardListerMain.ObjectsArrayChangedEvent += new CardListerCTRL.ObjectsArrayChangedEventHandler(cardListerMain_ObjectsArrayChangedEvent);

            //Get the list of activity types, fill the dropdown box
            cmbActivityType.Items.AddRange(ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser).Where(x => x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit ||
                x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit || x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MultiTarget).Select(x => new ValueListItem(x, x.TypeName)).ToArray());
            //Preselect default activity type
            ActivityTypeVO defActType = ActivityTypeSL.Instance.getDefaultActivityType(AppSession.Instance.SystemInfo.Values.DefaultActivityType, AppSession.Instance.DataOwnerUser);
            // This general default is preselected first. refreshData later replaces it with a
            // person- or institution-specific default once targets are present.
            if (defActType != null)
            {
                foreach (ValueListItem item in cmbActivityType.Items)
                {
                    var actType = (ActivityTypeVO)item.DataValue;
                    if (actType.Id == defActType.Id)
                    {
                        cmbActivityType.SelectedItem = item;
                        break;
                    }
                }
            }

            //Tools button mode setting
            tbmMain.Tools["tbMain_AddPersons"].SharedProps.Enabled = ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser).Any(x => x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit || x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MultiTarget);
            // Each add tool is enabled only if some planner-visible activity type can take that
            // kind of target: a visit type of that kind or MultiTarget. Example: if only
            // InstitutionVisit types are visible, Add Persons is disabled.
            tbmMain.Tools["tbMain_AddInstitutions"].SharedProps.Enabled = ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser).Any(x => x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit || x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MultiTarget);
            }


            #endregion

        #region Events

        /// <summary>
        /// Refills the same list object in place, so the reference handed out by ObjectsArray stays
        /// valid. A null array leaves the targets unchanged, and refreshData is not called here.
        /// </summary>
        private void cardListerMain_ObjectsArrayChangedEvent(object sender, CardListerCTRL.ObjectsArrayChangedEventArgs e)
        {
            if (e.ObjectArray != null)
            {
                _objectsArray.Clear();
                _objectsArray.AddRange(e.ObjectArray.Cast<IBusinessObject>());
            }
        }

        #region cmd Events

        /// <summary>
        /// Routes by tool key. Any key not listed gets a not-implemented message.
        /// </summary>
        private void tbmMain_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (e.Tool.Key.Equals("tbMain_AddPersons"))
            {
                addPersons();
            }
            else if (e.Tool.Key.Equals("tbMain_AddInstitutions"))
            {
                addInstitutions();
            }
            else if (e.Tool.Key.Equals("tbMain_ShowActForDay"))
            {
                showDayOverview();
            }
            else if (e.Tool.Key.Equals("tbMain_Exit"))
            {
                cancelDialog(true);
            }
            else
            {
                AppMessageBox.Show(e.Tool.Key + " - not implemented yet!");
            }
        }

        /// <summary>
        /// Whether the dialog then closes depends on the DialogResult that createEvents leaves (OK
        /// or Abort).
        /// </summary>
        private void cmdOk_Click(object sender, System.EventArgs e)
        {
            createEvents();
        }

        #endregion

        #region Form Events

        private void PlanEventMultiFRM_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Esc. It asks for confirmation before cancelling, like the Cancel
            // tool does.
            if (e.KeyChar.Equals((Char)27))
            {
                cancelDialog(true);
            }
        }

        /// <summary>
        /// Attached only to the temporary day overview window. Any key closes it.
        /// </summary>
        private void Form_KeyPress(object sender, KeyPressEventArgs e)
        {
            ((Form)sender).Close();
        }

        private void PlanEventMultiFRM_Closing(object sender, CancelEventArgs e)
        {
            //if dialogResult equal on DialogResult.Abort, cancel closing the form and return to the form (the form remains open)
            if (this.DialogResult == DialogResult.Abort)
            {
                // Abort is set only by failed checks in createEvents. Cancelling the close keeps
                // the user's input for a correction.
                e.Cancel = true;
            }
        }
        //---------------------------------------------------------------------
        private void PlanEventMultiFRM_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on every change to visible, not only the first showing, so the search can open
            // again if the form is hidden and shown.
            if (_autoShowAddNewPersons && Visible == true)
            {
                addPersons();
            }
        }
        //---------------------------------------------------------------------
        private void tbmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
        {
            // Saves the layout after each toolbar change, so loadToolbarPositions can restore it
            // next time.
            saveToolbarPositions(tbmMain, e);
        }
        #endregion

        #endregion
    }
}
