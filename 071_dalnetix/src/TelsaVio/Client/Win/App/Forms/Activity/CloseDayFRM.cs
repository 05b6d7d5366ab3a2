/*
 * Builds a dialog listing everything recorded for the schedule day being closed, so the user can
 * confirm or cancel; the choice is reported only through DialogResult. Assigning ScheduleDay
 * drives the whole build: refreshData walks from the day after the last closed one up to that day.
 * For each day it appends group boxes to tlpMain for person visits, institution visits, remaining
 * activities, transfer orders and open warehouse transactions. The visit methods record what they
 * list in _alreadyShown so showOther can list only the rest, which makes their call order matter.
 * listActivities adds each listed activity's duration to timeSpent, which feeds the logged-time
 * label at the end of refreshData.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using Dalnetix.WinClient.Controls.TransferOrder;
using dalnetix.Client.Win.App.Controls.Warehouse;
using Seltevan.Common.Utils;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Client.Win.App.Controls.Activity;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Infragistics.Win.Misc;
using dalnetix.Client.Win.Base.UIControls;

#endregion

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    public class CloseDayFRM : AppBaseForm
    {
        #region Private Members

        /// <summary>
        /// Activities already put in a visit box for the day being built; cleared before each day
        /// so showOther can pick out the activities no earlier box listed.
        /// </summary>
        private List<ActivityVO> _alreadyShown;
        private ScheduleDayBO _day;

        #endregion

        public CloseDayFRM()

        {
            // Designer controls must exist first, because InitializeComponents localizes and
            // styles them.
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Hidden from designer serialization because the value is only known at run time; each
        /// assignment calls refreshData at once, which appends boxes to tlpMain.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleDayBO ScheduleDay
        {
            get { return _day; }
            set
            {
                _day = value;
                refreshData();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form contents for every day that closing _day would cover. _day must be set
        /// and the session schedule must be a ScheduleGUIO, since both are dereferenced or cast
        /// without checks.
        /// </summary>
        private void refreshData()
        {
            _alreadyShown = new List<ActivityVO>();

            ScheduleGUIO schedule = (ScheduleGUIO)AppSession.Instance.CurrentSchedule;
            // The first unclosed day is the day after the last closed one: with last closed day D
            // and _day at D+2, it is D+1, multiple is true and two days are listed.
            ScheduleDayBO firstUnclosedDay =
                schedule.GetScheduleDay(((ScheduleGUIO)AppSession.Instance.CurrentSchedule).GetLastClosed().Date.
                    AddDays(1));
            bool multiple = firstUnclosedDay.Values.Date < _day.Values.Date;

            if (multiple)
            {
                // A range header uses short dates ("d"), while a single day gets the long format
                // ("D") below; the caption and button switch to the plural text.
                lblDate.Text = firstUnclosedDay.Values.Date.ToString("d") + @" - " + _day.Values.Date.ToString("d");
                lbLCloseDay.Text = LocalizeKey("closeDay_multi", "Close days") + @":";
                cmdCloseDay.Text = LocalizeKey("closeDay_multi", "Close days");
            }
            else
            {
                lblDate.Text = _day.Values.Date.ToString("D");
            }

            // If the first unclosed day is later than _day, so _day is already closed, only _day
            // itself is shown; otherwise the walk starts at the first unclosed day.
            ScheduleDayBO temp = (firstUnclosedDay.Values.Date <= _day.Values.Date)
                ? ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).GetScheduleDay(firstUnclosedDay.Values.Date)
                : _day;
            tlpMain.SuspendDrawing();
            // One pass per day: the next day is fetched from the schedule at the end of the body,
            // and the loop stops once it passes _day's date.
            while (temp.Values.Date <= _day.Values.Date)
            {
                #region CurrentDate

                // With several days, each day's boxes are preceded by a bold long-date label so
                // the rows of the single-column table can be told apart.
                if (multiple)
                {
                    UltraLabel lblDate1 = new UltraLabel
                                         {
                                             Dock = DockStyle.Fill,
                                             Font = new Font("Tahoma", 12f, FontStyle.Bold, GraphicsUnit.Point, 0),
                                             Padding = new Size(5, 5),
                                             TabIndex = 1,
                                             Text = temp.Values.Date.ToString("D"),
                                             AutoSize = true
                                         };

                    tlpMain.Controls.Add(lblDate1);
                }

                #endregion

                // Reset per day so an activity listed on an earlier day does not hide one on this
                // day; the three activity calls must run in this order for showOther to see what
                // the visit boxes took.
                _alreadyShown.Clear();
                showPersonVisits(temp);
                showInstVisits(temp);
                showOther(temp);
                showTransferOrders(temp);
                ShowTransactions(temp);
                temp = ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).GetScheduleDay(temp.Values.Date.AddDays(1));
            }
            tlpMain.ResumeDrawing();
            // The total is always computed, but it is shown only when the planner module setting
            // asks for it.
            lblTotalTime.Visible =
                AppSession.Instance.GetModuleSetting<PlannerModuleSetting>().CloseDay_ShowLoggedTime;
            // The hours come from TotalHours, so whole days are counted into the hours; 1 h
            // 30 min prints as "01:30".
            lblTotalTime.Text = string.Format(LocalizeKey("closeDay_loggedTime", "Total logged time: {0}"),
                                              ((int)timeSpent.TotalHours).ToString("00") + ":" + timeSpent.ToString("mm"));
            // The lambda reads ScheduleDay when it runs rather than now, so it reflects any later
            // assignment; a null day leaves the date part empty.
            cmdCloseDay.Info = () => $"Closing {ScheduleDay?.Values.Date:yyyy-MM-dd}";
        }

        /// <summary>
        /// Every section box starts collapsed at a one-line height and fills its table cell.
        /// </summary>
        private UltraExpandableGroupBox CreateGrpBox(string label)
        {
            UltraExpandableGroupBox grp = new UltraExpandableGroupBox
            {
                Dock = DockStyle.Fill,
                Expanded = false,
                Location = new Point(3, 3),
                Size = new Size(544, 21),
                TabIndex = 0,
                Text = label,
                StyleSetName = IGStyleSetName
            };
            grp.ExpandedStateChanged += grp_ExpandedStateChanged;
            return grp;
        }

        /// <summary>
        /// Turning AutoSize on only while expanded lets an open box grow to fit its card panel and
        /// a closed box shrink back to its header.
        /// </summary>
        private void grp_ExpandedStateChanged(object sender, EventArgs e)
        {
            ((UltraExpandableGroupBox)sender).AutoSize = ((UltraExpandableGroupBox)sender).Expanded;
        }

        /// <summary>
        /// Lists the data owner's warehouse transactions still open on the given date; with none,
        /// no box is added for that day.
        /// </summary>
        private void ShowTransactions(ScheduleDayBO current)
        {
            List<WarehouseTransactionVO> transactions =
                WarehouseTransactionBO.FindOpenedForOwnerAndDate(AppSession.Instance.DataOwnerUser.Values,
                                                                 current.Values.Date);
            if (transactions.Count == 0)
                return;

            // The count is appended straight after the localized caption, so the caption text
            // supplies its own separator.
            UltraExpandableGroupBox grpBox =
                CreateGrpBox(LocalizeKey("lbTransactionsCloseDay", "Warehouse transactions:") +
                             transactions.Count.ToString());
            UltraExpandableGroupBoxPanel pnl = new UltraExpandableGroupBoxPanel
                                                   {
                                                       Dock = DockStyle.Fill
                                                   };

            foreach (WarehouseTransactionVO t in transactions)
            {
                WhTransactionCardViewCTRL whTransactionCardViewCtrl = new WhTransactionCardViewCTRL
                                                                          {
                                                                              ShowTarget = true,
                                                                              Transaction = t,
                                                                              BackColor = Color.WhiteSmoke,
                                                                              Dock = DockStyle.Top
                                                                          };

                pnl.Controls.Add(whTransactionCardViewCtrl);
            }

            grpBox.Controls.Add(pnl);
            tlpMain.Controls.Add(grpBox);
        }

        private void showTransferOrders(ScheduleDayBO current)
        {
            // A system-wide setting controls the whole section; when it is off, no transfer order
            // query is made.
            if (!AppSession.Instance.SystemInfo.Values.Planner_ShowTransferOrders)
            {
                return;
            }
            List<TOtemplateInstanceVO> tOtemplateInstanceVOList =
                TOtemplateInstanceBO.FindByDateAndOwner(current.Values.Date, AppSession.Instance.DataOwnerUser.Values);
            if (tOtemplateInstanceVOList.Count == 0)
                return;

            UltraExpandableGroupBox grpBox =
                CreateGrpBox(LocalizeKey("lblTOcap", "Transfer Orders:") + tOtemplateInstanceVOList.Count.ToString());
            UltraExpandableGroupBoxPanel pnl = new UltraExpandableGroupBoxPanel
            {
                Dock = DockStyle.Fill
            };

            foreach (TOtemplateInstanceVO v in tOtemplateInstanceVOList)
            {
                TOtemplateInstanceBO tOtemplateInstanceBO = new TOtemplateInstanceBO(v);
                // Each instance is wrapped and loaded before it goes to the card, and the card is
                // refreshed after the assignment so it draws the loaded data.
                tOtemplateInstanceBO.EnsureLoaded(true, true, true);

                TOCardViewCTRL toCardViewCtrl = new TOCardViewCTRL
                                                    {
                                                        TOtemplateInstance = tOtemplateInstanceBO,
                                                        BackColor = Color.WhiteSmoke
                                                    };

                toCardViewCtrl.RefreshData();
                toCardViewCtrl.Dock = DockStyle.Top;

                pnl.Controls.Add(toCardViewCtrl);
            }

            grpBox.Controls.Add(pnl);
            tlpMain.Controls.Add(grpBox);
        }

        private void showPersonVisits(ScheduleDayBO current)
        {
            // Picks the day's activities whose type uses the person visit detail control; they are
            // recorded in _alreadyShown so showOther skips them.
            List<ActivityVO> list =
                current.Values.Activities.Cast<ActivityVO>().Where(
                    x => x.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit).ToList();
            if (list.Count == 0)
                return;

            UltraExpandableGroupBox grpBox = CreateGrpBox(LocalizeKey("lblPersVisCap", "Person visits:") + list.Count);
            _alreadyShown.AddRange(list);
            listActivities(list, grpBox);
            tlpMain.Controls.Add(grpBox);
        }

        private void showInstVisits(ScheduleDayBO current)
        {
            // Same selection as showPersonVisits, but for the institution visit detail control.
            List<ActivityVO> list =
                current.Values.Activities.Cast<ActivityVO>().Where(
                    x => x.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit).ToList();
            if (list.Count == 0)
                return;

            UltraExpandableGroupBox grpBox =
                CreateGrpBox(LocalizeKey("lblInstVisCap", "Institution visits:") + list.Count);
            _alreadyShown.AddRange(list);
            listActivities(list, grpBox);
            tlpMain.Controls.Add(grpBox);
        }

        private void showOther(ScheduleDayBO current)
        {
            List<ActivityVO> list = new List<ActivityVO>();
            // Reads current.Activities rather than current.Values.Activities, and keeps each
            // activity that Contains, using ActivityVO equality, does not find among those already
            // listed for this day.
            foreach (ActivityVO activity in current.Activities)
            {
                if (!_alreadyShown.Contains(activity))
                    list.Add(activity);
            }

            if (list.Count == 0)
                return;

            UltraExpandableGroupBox grpBox = CreateGrpBox(LocalizeKey("lblOtherActCap", "Other activities:") + list.Count);
            grpBox.Expanded = false;
            _alreadyShown.AddRange(list);
            listActivities(list, grpBox);
            tlpMain.Controls.Add(grpBox);
        }

        /// <summary>
        /// Fills a panel with one card per activity and places it in the given box, so the caller
        /// only has to add the box to tlpMain.
        /// </summary>
        private void listActivities(List<ActivityVO> pActivitiesList, UltraExpandableGroupBox grpBox)
        {
            UltraExpandableGroupBoxPanel pnl = new UltraExpandableGroupBoxPanel {Dock = DockStyle.Fill};
            pActivitiesList.OrderBy(x => x.TimeStart);
            foreach (ActivityVO activityVO in pActivitiesList)
            {
                ActivityBO activity = new ActivityBO(activityVO);
                var actCardViewCtrl = new ActivityCardViewCTRL {Activity = activity};
                pnl.Controls.Add(actCardViewCtrl);
                actCardViewCtrl.BackColor = Color.WhiteSmoke;
                actCardViewCtrl.Dock = DockStyle.Top;
                actCardViewCtrl.Margin = new Padding(10, 5, 10, 5);
                // Adds end minus start for each activity, so a 45 minute visit raises the total by
                // 0:45; the field sums every activity listed across all days of the range.
                timeSpent += activity.Values.TimeEnd - activity.Values.TimeStart;
            }
            grpBox.Controls.Add(pnl);
        }

        #region Component Designer generated code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(components);
            this.lblDate = new Infragistics.Win.Misc.UltraLabel();
            this.lbLCloseDay = new Infragistics.Win.Misc.UltraLabel();
            this.lblTotalTime = new Infragistics.Win.Misc.UltraLabel();
            this.panFooter = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(components);
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.cmdCloseDay = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.tlpMain = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(components);
            this.panHeader.SuspendLayout();
            this.panFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panHeader
            // 
            this.panHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panHeader.Controls.Add(this.lblDate);
            this.panHeader.Controls.Add(this.lbLCloseDay);
            this.panHeader.Controls.Add(this.lblTotalTime);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(550, 63);
            this.panHeader.TabIndex = 0;
            // 
            // lblDate
            // 
            appearance1.TextHAlignAsString = "Left";
            appearance1.TextVAlignAsString = "Middle";
            this.lblDate.Appearance = appearance1;
            this.lblDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDate.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate.Location = new System.Drawing.Point(104, 0);
            this.lblDate.Name = "lblDate";
            this.lblDate.Padding = new System.Drawing.Size(5, 5);
            this.lblDate.Size = new System.Drawing.Size(446, 48);
            this.lblDate.TabIndex = 1;
            this.lblDate.Text = "[date]";
            // 
            // lbLCloseDay
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.lbLCloseDay.Appearance = appearance2;
            this.lbLCloseDay.AutoSize = true;
            this.lbLCloseDay.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbLCloseDay.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLCloseDay.Location = new System.Drawing.Point(0, 0);
            this.lbLCloseDay.Name = "lbLCloseDay";
            this.lbLCloseDay.Padding = new System.Drawing.Size(10, 0);
            this.lbLCloseDay.Size = new System.Drawing.Size(104, 48);
            this.lbLCloseDay.TabIndex = 0;
            this.lbLCloseDay.Text = "Close day:";
            // 
            // lblTotalTime
            // 
            appearance3.TextHAlignAsString = "Center";
            appearance3.TextVAlignAsString = "Middle";
            this.lblTotalTime.Appearance = appearance3;
            this.lblTotalTime.AutoSize = true;
            this.lblTotalTime.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblTotalTime.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalTime.Location = new System.Drawing.Point(0, 48);
            this.lblTotalTime.Name = "lblTotalTime";
            this.lblTotalTime.Padding = new System.Drawing.Size(10, 0);
            this.lblTotalTime.Size = new System.Drawing.Size(550, 15);
            this.lblTotalTime.TabIndex = 2;
            this.lblTotalTime.Text = "Total logged time:";
            // 
            // panFooter
            // 
            this.panFooter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panFooter.Controls.Add(this.btnCancel);
            this.panFooter.Controls.Add(this.cmdCloseDay);
            this.panFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panFooter.Location = new System.Drawing.Point(0, 544);
            this.panFooter.Name = "panFooter";
            this.panFooter.Size = new System.Drawing.Size(550, 43);
            this.panFooter.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.Location = new System.Drawing.Point(400, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 26;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += btnCancel_Click;
            // 
            // cmdCloseDay
            // 
            this.cmdCloseDay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdCloseDay.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCloseDay.Location = new System.Drawing.Point(157, 6);
            this.cmdCloseDay.Name = "cmdCloseDay";
            this.cmdCloseDay.Size = new System.Drawing.Size(175, 30);
            this.cmdCloseDay.TabIndex = 26;
            this.cmdCloseDay.Text = "! Close Day !";
            this.cmdCloseDay.Click += new System.EventHandler(this.cmdCloseDay_Click);
            // 
            // tlpMain
            // 
            this.tlpMain.AutoScroll = true;
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 63);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(0, 0, System.Windows.Forms.SystemInformation.VerticalScrollBarWidth, 0);
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(550, 481);
            this.tlpMain.TabIndex = 3;
            // 
            // CloseDayFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(550, 587);
            this.Controls.Add(this.tlpMain);
            this.Controls.Add(this.panFooter);
            this.Controls.Add(this.panHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "CloseDayFRM";
            this.Text = "CloseDayFRM";
            this.panHeader.ResumeLayout(false);
            this.panHeader.PerformLayout();
            this.panFooter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ImprovedPanelCTRL panHeader;
        private ImprovedPanelCTRL panFooter;
        private UltraLabel lbLCloseDay;
        private UltraLabel lblDate;
        private UltraButton4U cmdCloseDay;
        private System.ComponentModel.IContainer components;
        private UltraButton btnCancel;

        private void InitializeComponents()
        {
            // The caption and then all child controls are localized before styles load; lblDate is
            // repositioned afterwards because localizing can change the width of the autosized
            // caption label.
            Text = LocalizationHelper.Instance.getResString(this, "CloseDay_frmCaption", Text);
            localizeFormControls(this);
            lblDate.Left = lbLCloseDay.Right;
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The form only reports the choice; the caller reads DialogResult to decide whether
            // the day is closed.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cmdCloseDay_Click(object sender, EventArgs e)
        {
            // OK signals confirmation; the form itself closes no day.
            DialogResult = DialogResult.OK;
            Close();
        }

        private UltraLabel lblTotalTime;
        private ImprovedTableLayoutPanelCTRL tlpMain;
        /// <summary>
        /// Sum of the durations of all activities listed by listActivities, shown as hours and
        /// minutes at the end of refreshData.
        /// </summary>
        private TimeSpan timeSpent;
    }
}
