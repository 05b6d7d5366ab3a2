/*
 * A composite entry control for a date, an optional end date, a start and end time and an optional
 * percentage duration. The four range buttons and the TimeRange properties both go through
 * updateTimeDisplay: Custom enables the time editors, while morning, afternoon and day disable
 * them and fill the times from the shared _timeRange. The time value is read and written through
 * whichever editor pair matches _timeEntryStyle: the masked editors for Manual, or the combos for
 * DropDown. initializeDropDowns shows or hides the duration and end-date rows from an activity
 * type, so setValues has to call it after setting TimeRange, because selectTimeRange calls it with
 * null and hides those rows again. Date choices are passed to OnDateSelected subscribers, and
 * these can cancel a selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using welvolor.Common.Utils;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Controls
{
    public partial class DateTimeAdvEntryCTRL : AppBaseUserControl
    {
        #region Events

        #region TypeSelected

        /// <summary>
        /// Carries no data; it only marks that a type was selected.
        /// </summary>
        public class TypeSelectedEventArgs : EventArgs
        {
            public TypeSelectedEventArgs()
            {
            }
        }

        public delegate void TypeSelectedEventHandler(object sender, TypeSelectedEventArgs e);

        public event TypeSelectedEventHandler OnTypeSelectedMessageHandler;

        /// <summary>
        /// Raises the event only when a handler is attached, so a call with no subscribers does
        /// nothing.
        /// </summary>
        protected void OnTypeSelected(TypeSelectedEventArgs e)
        {
            if (OnTypeSelectedMessageHandler != null)
                OnTypeSelectedMessageHandler(this, e);
        }
        #endregion

        #region DateSelectedEvent

        /// <summary>
        /// The bool return lets a subscriber veto a date selection; see dtDate_BeforePerformAction.
        /// </summary>
        public delegate bool DateSelectedEventHandler(object sender, DateTime e);

        public event DateSelectedEventHandler OnDateSelectedMessageHandler;

        /// <summary>
        /// Returns true when nobody subscribes. With several subscribers, a multicast delegate call
        /// returns only the last handler's result, so earlier vetoes are lost.
        /// </summary>
        protected bool OnDateSelected(DateTime e)
        {
            bool retVal = true;
            if (OnDateSelectedMessageHandler != null)
            {
                retVal = OnDateSelectedMessageHandler(this, e);
            }
            return retVal;
        }
        #endregion
        #endregion

        #region Members

        /// <summary>
        /// Holds the current range type and supplies the start and end times for the preset
        /// buttons; updateTimeDisplay replaces it with a fresh instance when Custom is chosen.
        /// </summary>
        private TimeRangeBO _timeRange = new TimeRangeBO();
        
        public enum TimeEntryStyleType : byte
        {
            Manual = 0,
            DropDown = 1,
        };
        /// <summary>
        /// DropDown makes the combos the live time editors; Manual switches every read and write to
        /// the masked date-time editors instead.
        /// </summary>
        private TimeEntryStyleType _timeEntryStyle = TimeEntryStyleType.DropDown;
        private bool _showDate = true;
        private bool _readOnly;
        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because InitializeComponents reads and restyles the
        /// controls it creates.
        /// </summary>
        public DateTimeAdvEntryCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }
		#endregion
        #region Properties

        /// <summary>
        /// Hidden keeps this runtime-only value out of designer-generated code, as on the other
        /// properties marked this way.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Date
        {
            set { dtDate.Value = value; }
            get { return dtDate.Value; }
        }


        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DateTo
        {
            set { dtDateTo.Value = value; }
            get { return dtDateTo.Value; }
        }

        /// <summary>
        /// Null clears the combo. Any other value selects the item whose decimal equals it, or
        /// appends a new item when none matches.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public decimal? PercentageDuration
        {
            set
            {
                if (value == null)
                {
                    cboDuration.Value = null;
                }
                else
                {
                    foreach (ValueListItem item in cboDuration.Items)
                    {
                        // Compares as decimals, so 50 and 50.0 count as equal even though their
                        // text differs.
                        if (((decimal)item.DataValue).Equals(value))
                        {
                            cboDuration.SelectedItem = item;
                            return;
                        }
                    }
                    // The caption uses the decimal's own formatting: 37.5 becomes "37.5%", and
                    // 50.00 would show as "50.00%".
                    ValueListItem itemNew = new ValueListItem(value.Value, value.Value.ToString() + "%");
                    cboDuration.Items.Add(itemNew);
                    cboDuration.SelectedItem = itemNew;
                }
            }
            // Returns null when nothing is selected; a selected item's DataValue must be a decimal
            // or the cast throws.
            get { return (decimal?)cboDuration.SelectedItem?.DataValue; }
        }


        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object TimeStart
        {
            set
            {
                // In Manual mode the value goes straight into the masked editor; null or
                // DateTime.MinValue clears it.
                if (_timeEntryStyle.Equals(TimeEntryStyleType.Manual))
                {
                    if (value == null || value == (object)DateTime.MinValue || (value.GetType().Equals(typeof(DateTime)) && ((DateTime)value).Equals(DateTime.MinValue)))
                        this.dtTimeStart.Value = null;
                    else
                        this.dtTimeStart.Value = value;
                }
                else
                {
                    // In drop-down mode any non-null value other than MinValue is cast to
                    // DateTime, so it must be a DateTime.
                    if (value == null || value == (object)DateTime.MinValue || (value.GetType().Equals(typeof(DateTime)) && ((DateTime)value).Equals(DateTime.MinValue)))
                        this.cboTimeStart.Value = null;
                    else
                    {
                        foreach (ValueListItem item in cboTimeStart.Items)
                        {
                            // Only the time of day is compared, so a stored value with any date
                            // part still matches the list entry for the same hour and minute.
                            if (((DateTime)item.DataValue).TimeOfDay.Equals(((DateTime)value).TimeOfDay))
                            {
                                cboTimeStart.SelectedItem = item;
                                return;
                            }
                        }
                        // Unmatched times become a new item with a zero-padded "HH:mm" caption:
                        // 9:05 gives "09:05" and 13:30 gives "13:30".
                        ValueListItem itemNew = new ValueListItem((DateTime)value, ((DateTime)value).Hour.ToString().PadLeft(2, '0') + ":" + ((DateTime)value).Minute.ToString().PadLeft(2, '0'));
                        cboTimeStart.Items.Add(itemNew);
                        cboTimeStart.SelectedItem = itemNew;
                    }
                }
            }
            get
            {
                if (_timeEntryStyle.Equals(TimeEntryStyleType.Manual))
                {
                    if (this.dtTimeStart.Value == null || this.dtTimeStart.Value == DBNull.Value)
                        return DateTime.MinValue;
                    else
                        return this.dtTimeStart.Value;
                }
                else
                {
                    // Null and DBNull both come back as DateTime.MinValue, which is the value the
                    // setter treats as empty.
                    if (this.cboTimeStart.Value == null || this.cboTimeStart.Value == DBNull.Value)
                        return DateTime.MinValue;
                    else if (this.cboTimeStart.Value.GetType().Equals(typeof(string)))
                    {
                        DateTime date;
                        if (DateTime.TryParse(this.cboTimeStart.Value.ToString(), out date))
                            return date;
                        else
                            return DateTime.Now;
                    }
                    else
                        return this.cboTimeStart.Value;
                }
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object TimeEnd
        {
            set
            {
                if (_timeEntryStyle.Equals(TimeEntryStyleType.Manual))
                {
                    if (value == null || value == (object)DateTime.MinValue || (value.GetType().Equals(typeof(DateTime)) && ((DateTime)value).Equals(DateTime.MinValue)))
                        this.dtTimeEnd.Value = null;
                    else
                        this.dtTimeEnd.Value = value;
                }
                else
                {
                    // Follows the same rules as TimeStart's setter, applied to the end-time
                    // editors.
                    if (value == null || value == (object)DateTime.MinValue || (value.GetType().Equals(typeof(DateTime)) && ((DateTime)value).Equals(DateTime.MinValue)))
                        this.cboTimeEnd.Value = null;
                    else
                    {
                        foreach (ValueListItem item in cboTimeEnd.Items)
                        {
                            if (((DateTime)item.DataValue).TimeOfDay.Equals(((DateTime)value).TimeOfDay))
                            {
                                cboTimeEnd.SelectedItem = item;
                                return;
                            }
                        }
                        ValueListItem itemNew = new ValueListItem((DateTime)value, ((DateTime)value).Hour.ToString().PadLeft(2, '0') + ":" + ((DateTime)value).Minute.ToString().PadLeft(2, '0'));
                        cboTimeEnd.Items.Add(itemNew);
                        cboTimeEnd.SelectedItem = itemNew;
                    }
                }
            }
            get
            {
                if (_timeEntryStyle.Equals(TimeEntryStyleType.Manual))
                {
                    if (this.dtTimeEnd.Value == null || this.dtTimeEnd.Value == DBNull.Value)
                        return DateTime.MinValue;
                    else
                        return this.dtTimeEnd.Value;
                }
                else
                {
                    // Unlike TimeStart, a typed string is returned as is and is not parsed.
                    if (this.cboTimeEnd.Value == null || this.cboTimeEnd.Value == DBNull.Value)
                        return DateTime.MinValue;
                    else
                        return this.cboTimeEnd.Value;
                }
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeRangeBO.TimeRangeType TimeRange
        {
            // Setting the type re-runs selectTimeRange, which resets the drop-downs with no
            // activity type and overwrites the start and end times for the preset ranges.
            set
            {
                this._timeRange.Type = value;
                this.selectTimeRange();
            }
            get
            {
                return this._timeRange.Type;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActivityVO.ActivityTimeRangeType ActivityTimeRange
        {
            set
            {
                // Converts the activity-level enum to the TimeRangeBO enum, then applies it in the
                // same way as TimeRange.
                this._timeRange.Type = TimeRangeBO.mapActivityTimeRange(value);
                this.selectTimeRange();
            }
            get
            {
                return TimeRangeBO.getActivityTimeRange(this._timeRange.Type);
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowNoEntry
        {
            set;
            get;
        }

        public bool IsDateSelected
        {
            // True only when the date combo holds a real value, not null and not DBNull.
            get { return Date != null && (Date != DBNull.Value); }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReadOnly
        {
            get { return this._readOnly; }
            // Re-applies the enabled states at once; see updateReadOnly.
            set
            {
                this._readOnly = value;
                this.updateReadOnly();
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowDate
        {
            get
            {
                return _showDate;
            }
            set
            {
                // Hiding the date also re-runs updateTimeEntryStyle, which shows whichever time
                // editor pair is active.
                _showDate = value;
                updateDateShow();
            }
        }

        /// <summary>
        /// Must be set before CalendarInfo, because only the CalendarInfo setter reads it.
        /// </summary>
        private bool _showActiveDayInCombo = false;

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowActiveDayInCombo
        {
            set
            {
                _showActiveDayInCombo = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Infragistics.Win.UltraWinSchedule.UltraCalendarInfo CalendarInfo
        {
            // The AfterActiveDayChanged handler is attached only when ShowActiveDayInCombo is
            // already true, and each assignment attaches it to the new calendar info.
            set
            {
                this.dtDate.CalendarInfo = value;
                if (_showActiveDayInCombo)
                {
                    this.dtDate.CalendarInfo.AfterActiveDayChanged += new Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventHandler(CalendarInfo_AfterActiveDayChanged);
                }
            }
            get
            {
                return this.dtDate.CalendarInfo;
            }
        }

        /// <summary>
        /// Keeps the combo in step with the calendar's active day; this only happens when
        /// ShowActiveDayInCombo was set first.
        /// </summary>
        private void CalendarInfo_AfterActiveDayChanged(object sender, Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventArgs e)
        {
            dtDate.Value = this.dtDate.CalendarInfo.ActiveDay.Date;
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ClassicStyle
        {
            set;
            get;
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HighlightedStyle
        {
            set;
            get;
        }
        /// <summary>
        /// Picks the editor that matches the current entry style, so callers need not check
        /// _timeEntryStyle themselves.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.EditorButtonControlBase TimeStartControl
        {
            get
            {
                if (_timeEntryStyle.Equals(DateTimeAdvEntryCTRL.TimeEntryStyleType.Manual))
                    return this.dtTimeStart;
                else
                    return this.cboTimeStart;
            }
        }
        private Infragistics.Win.UltraWinEditors.EditorButtonControlBase TimeEndControl
        {
            get
            {
                if (_timeEntryStyle.Equals(DateTimeAdvEntryCTRL.TimeEntryStyleType.Manual))
                    return this.dtTimeEnd;
                else
                    return this.cboTimeEnd;
            }
        }
        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// Clears the date and both sets of time editors, refills the time lists, then applies the
        /// system's default range if it is one of the values up to 3.
        /// </summary>
        public void setBlankValues()
        {
            this.Date = null;
            this.dtTimeStart.Value = null;
            this.dtTimeEnd.Value = null;
            this.cboTimeStart.Value = null;
            this.cboTimeEnd.Value = null;
            // Passing null also hides the duration and end-date rows and clears the percentage.
            this.initializeDropDowns(null);
            if (AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange <= 3)
            {
                var timeRange = new TimeRangeBO((TimeRangeBO.TimeRangeType)(byte)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange);
                this.TimeStart = timeRange.TimeStart;
                this.TimeEnd = timeRange.TimeEnd;
                // The range is applied after the times. For a preset range, updateTimeDisplay then
                // overwrites the times again from _timeRange.
                this.TimeRange = TimeRangeBO.mapActivityTimeRange((ActivityVO.ActivityTimeRangeType)(byte)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange);
            }
        }
        /// <summary>
        /// Loads an activity into the control. New activities take the system default range; all
        /// others take their stored times and range.
        /// </summary>
        public void setValues(ActivityBO pActivity)
        {
            // This 100 is used only when the type shows a percentage but neither the activity nor
            // a valid type default supplies one.
            int durationToSet = 100;

            this.Date = pActivity.Values.DateFrom;
            this.DateTo = pActivity.Values.DateTo;
            if (pActivity.Values.IsNew && AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange <= 3)
            {
                var timeRange = new TimeRangeBO((TimeRangeBO.TimeRangeType)(byte)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange);
                this.TimeStart = timeRange.TimeStart;
                this.TimeEnd = timeRange.TimeEnd;
                this.TimeRange = TimeRangeBO.mapActivityTimeRange((ActivityVO.ActivityTimeRangeType)(byte)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange);
            }
            else
            {
                this.TimeStart = pActivity.Values.TimeStart;
                this.TimeEnd = pActivity.Values.TimeEnd;
                this.TimeRange = TimeRangeBO.mapActivityTimeRange(pActivity.Values.TimeRange);
            }
            // Must follow the TimeRange assignment above, whose selectTimeRange call hides the
            // duration and end-date rows with a null type.
            this.initializeDropDowns(pActivity.Values.Type);
            if (pActivity.Values.Type != null && pActivity.Values.Type.ActivityDetail != null)
            {
                // Order of preference: the activity's own percentage, then the type's default if
                // it is in the type's list, then 100 when the type shows percentages.
                if (pActivity.Values.PercentageDuration != null)
                {
                    this.PercentageDuration = pActivity.Values.PercentageDuration;
                }
                else if (pActivity.Values.Type.ActivityDetail.DefaultPercentageDuration != null &&
                    pActivity.Values.Type.ActivityDetail.PercentageDurationList.Contains(pActivity.Values.Type.ActivityDetail.DefaultPercentageDuration.Value))
                {
                    this.PercentageDuration = pActivity.Values.Type.ActivityDetail.DefaultPercentageDuration;
                }
                else if (pActivity.Values.Type.ActivityDetail.ShowPercentageDuration)
                {
                    this.PercentageDuration = durationToSet;
                }
            }
        }

        /// <summary>
        /// Null and DBNull map to DateTime.MinValue; any other value must be a DateTime for the
        /// cast to succeed.
        /// </summary>
        public DateTime getDate()
        {
            if (this.Date == null || this.Date == DBNull.Value)
                return DateTime.MinValue;
            else
                return (DateTime)this.Date;
        }
        /// <summary>
        /// Any non-DateTime value, such as text, maps to MinValue.
        /// </summary>
        public DateTime getTimeStart()
        {
            if (this.TimeStart == null || (!(this.TimeStart is DateTime)))
                return DateTime.MinValue;
            else
                return (DateTime)this.TimeStart;
        }
        public DateTime getTimeEnd()
        {
            if (this.TimeEnd == null)
                return DateTime.MinValue;
            else
                return (DateTime)this.TimeEnd;
        }

        #region Initializations
        /// <summary>
        /// Skipped in design mode so the designer never reaches session, localization or image
        /// services.
        /// </summary>
        private void InitializeComponents()
        {
            if (this.IsDesignMode)
                return;
            updateTimeEntryStyle();
            // The general localization runs first; the four button captions are then replaced with
            // specific keys, using the designer text as the fallback.
            this.localizeUserControlControls(this);
            this.btnCustom.Text = LocalizeKey("tabCustom", this.btnCustom.Text);
            this.btnAM.Text = LocalizeKey("tabMorning", this.btnAM.Text);
            this.btnPM.Text = LocalizeKey("tabAfternoon", this.btnPM.Text);
            this.btnDay.Text = LocalizeKey("tabDay", this.btnDay.Text);

            this.btnCustom.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Clock_unknown.png");
            this.btnAM.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Clock_AM.png");
            this.btnPM.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Clock_PM.png");
            this.btnDay.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Clock_whole.png");
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        #endregion
        #endregion

        #region Private

        /// <summary>
        /// All four range buttons share this handler; the sender decides which range applies.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            this.updateTimeDisplay(sender);
        }

        /// <summary>
        /// Refills the time lists with no activity type, then simulates a click on the button for
        /// the current type. A type matching none of the four leaves the buttons as they were.
        /// </summary>
        private void selectTimeRange()
        {
            this.initializeDropDowns(null);
            if (_timeRange.Type.Equals(TimeRangeBO.TimeRangeType.Custom))
            {
                this.updateTimeDisplay(this.btnCustom);
            }
            else if (_timeRange.Type.Equals(TimeRangeBO.TimeRangeType.Day))
            {
                this.updateTimeDisplay(this.btnDay);
            }
            else if (_timeRange.Type.Equals(TimeRangeBO.TimeRangeType.Morning))
            {
                this.updateTimeDisplay(this.btnAM);
            }
            else if (_timeRange.Type.Equals(TimeRangeBO.TimeRangeType.Afternoon))
            {
                this.updateTimeDisplay(this.btnPM);
            }
            // Read-only is applied last, so a preset range cannot re-enable editors on a read-only
            // control.
            this.updateReadOnly();
        }

        private void updateTimeDisplay(object sender)
        {
            // Anything that is not an UltraButton is ignored and changes nothing.
            Infragistics.Win.Misc.UltraButton btn = sender as Infragistics.Win.Misc.UltraButton;
            if (btn == null)
                return;

            if (btn == this.btnCustom)
            {
                this.lblTimeStart.Enabled = true;
                this.lblTimeEnd.Enabled = true;
                this.dtTimeStart.Enabled = true;
                this.dtTimeEnd.Enabled = true;
                this.cboTimeStart.Enabled = true;
                this.cboTimeEnd.Enabled = true;
                // Choosing Custom resets the range object to a new default instance and leaves the
                // current times in place for the user to edit.
                _timeRange = new TimeRangeBO();
            }
            else
            {
                this.lblTimeStart.Enabled = false;
                this.lblTimeEnd.Enabled = false;
                this.dtTimeStart.Enabled = false;
                this.dtTimeEnd.Enabled = false;
                this.cboTimeStart.Enabled = false;
                this.cboTimeEnd.Enabled = false;

                // Each preset sets the type first, so that _timeRange.TimeStart and TimeEnd return
                // that range's times before they are written through the properties.
                if (btn == this.btnAM)
                {
                    this._timeRange.Type = TimeRangeBO.TimeRangeType.Morning;
                    this.TimeStart = this._timeRange.TimeStart;
					this.TimeEnd = this._timeRange.TimeEnd;
                }
                else if (btn == this.btnPM)
                {
                    this._timeRange.Type = TimeRangeBO.TimeRangeType.Afternoon;
                    this.TimeStart = this._timeRange.TimeStart;
                    this.TimeEnd = this._timeRange.TimeEnd;
                }
                else if (btn == this.btnDay)
                {
                    this._timeRange.Type = TimeRangeBO.TimeRangeType.Day;
                    this.TimeStart = this._timeRange.TimeStart;
                    this.TimeEnd = this._timeRange.TimeEnd;
                }
            }
            // The highlight runs for every button, Custom included, so exactly one button carries
            // the highlighted style.
            this.highlightSelectedButton(btn);
        }

        private void updateReadOnly()
        {
            // The date editor and range buttons follow IsReadOnly directly; each time editor stays
            // enabled only if it was enabled and the control is not read-only, so its enabling is
            // restored only through updateTimeDisplay or initializeDropDowns.
            this.dtDate.Enabled = !_readOnly;
            this.dtTimeStart.Enabled = !_readOnly && this.dtTimeStart.Enabled;
            this.dtTimeEnd.Enabled = !_readOnly && this.dtTimeEnd.Enabled;
            this.cboTimeStart.Enabled = !_readOnly && this.cboTimeStart.Enabled;
            this.cboTimeEnd.Enabled = !_readOnly && this.cboTimeEnd.Enabled;
            this.tlpTimeRange.Enabled = !_readOnly;
        }

        /// <summary>
        /// Only one pair of time editors is visible at a time; the hidden pair keeps its value but
        /// the TimeStart and TimeEnd getters ignore it.
        /// </summary>
        private void updateTimeEntryStyle()
        {
            if (_timeEntryStyle.Equals(DateTimeAdvEntryCTRL.TimeEntryStyleType.Manual))
            {
                this.dtTimeStart.Visible = true;
                this.dtTimeEnd.Visible = true;
                this.cboTimeStart.Visible = false;
                this.cboTimeEnd.Visible = false;
            }
            else // Drop Down
            {
                // Copies the masked editors' position and size so the combos occupy the same slot
                // in the panel.
                this.cboTimeStart.Location = this.dtTimeStart.Location;
                this.cboTimeStart.Size = this.dtTimeStart.Size;
                this.cboTimeEnd.Location = this.dtTimeEnd.Location;
                this.cboTimeEnd.Size = this.dtTimeEnd.Size;
                this.dtTimeStart.Visible = false;
                this.dtTimeEnd.Visible = false;
                this.cboTimeStart.Visible = true;
                this.cboTimeEnd.Visible = true; 
            }
        }

        private void updateDateShow()
        {
            this.lblDate.Visible = _showDate;
            this.dtDate.Visible = _showDate;
            this.updateTimeEntryStyle();
        }

        /// <summary>
        /// The time lists are filled only while cboTimeStart is empty. Both combos are filled
        /// together, so later calls keep any items added from typed or stored times.
        /// </summary>
        private void initializeDropDowns(ActivityTypeVO actType)
        {
            if (this.cboTimeStart.Items.Count == 0)
            {
                foreach(TimeRangeBO.TimeEntry te in new TimeRangeBO().TimeList(false))
                {
                    this.cboTimeStart.Items.Add(te.TimeValue, te.Caption);
                    this.cboTimeEnd.Items.Add(te.TimeValue, te.Caption);
                }
            }
            if (actType != null && actType.ActivityDetail != null && actType.ActivityDetail.ShowPercentageDuration)
            {
                this.lblDuration.Visible = true;
                this.cboDuration.Visible = true;
                // Adds 100 to the activity type's own list, so that object is changed and later
                // calls find 100 already present. A list of 25 and 50 becomes 25, 50 and 100,
                // shown as "25%", "50%" and "100%".
                if (!actType.ActivityDetail.PercentageDurationList.Contains(new decimal(100)))
                {
                    actType.ActivityDetail.PercentageDurationList.Add(new decimal(100));
                }
                // The items are rebuilt on each call, which drops the previous selection;
                // setValues selects the percentage afterwards.
                this.cboDuration.Items.Clear();
                this.cboDuration.Items.AddRange(actType.ActivityDetail.PercentageDurationList.Select(x => new ValueListItem(x, x.ToString() + "%")).ToArray());
            }
            else
            {
                this.cboDuration.Items.Clear();
                // With no item left, the PercentageDuration setter takes its null branch and
                // clears the value.
                this.PercentageDuration = null;
            }

            // The end-date row is shown and enabled only for types that allow multi-day entries;
            // in every other case it is hidden and disabled.
            if (actType != null && actType.ActivityDetail != null && actType.ActivityDetail.AllowMultiday)
            {
                this.dtDateTo.Visible = true;
                this.lblDateTo.Visible = true;
                this.dtDateTo.Enabled = true;
                this.lblDateTo.Enabled = true;
            }
            else
            {
                this.dtDateTo.Visible = false;
                this.lblDateTo.Visible = false;
                this.dtDateTo.Enabled = false;
                this.lblDateTo.Enabled = false;
            }

        }

        /// <summary>
        /// All four buttons are reset to ClassicStyle before the chosen one is set to
        /// HighlightedStyle, so the previous highlight never stays.
        /// </summary>
        private void highlightSelectedButton(Infragistics.Win.Misc.UltraButton btn)
        {
            this.btnAM.StyleSetName = this.ClassicStyle;
            this.btnPM.StyleSetName = this.ClassicStyle;
            this.btnCustom.StyleSetName = this.ClassicStyle;
            this.btnDay.StyleSetName = this.ClassicStyle;
            btn.StyleSetName = this.HighlightedStyle;
        }

		#endregion

        #endregion

        /// <summary>
        /// Leaving the combo with a date moves the calendar's active day to it; GetDay is called
        /// with true to obtain that day object.
        /// </summary>
        private void dtDate_Leave(object sender, EventArgs e)
        {
            if (dtDate.Value != null && !(dtDate.Value is DBNull) )
            {
                this.CalendarInfo.ActiveDay = this.CalendarInfo.GetDay((DateTime)dtDate.Value, true);
            }
        }

        private void dtDate_BeforePerformAction(object sender, Infragistics.Win.UltraWinSchedule.BeforeCalendarComboPerformActionEventArgs e)
        {
            if (e.Action == Infragistics.Win.UltraWinSchedule.CalendarCombo.CalendarComboAction.SelectDate)
            {
                // Cancelling the date selection is left to OnDateSelected subscribers; with none,
                // selection always proceeds. Subscribers are not asked if the combo holds no date
                // at that moment.
                if (dtDate.Value is DateTime && !OnDateSelected((DateTime)dtDate.Value))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Reports the calendar's active day, not the combo value, and ignores the handlers' return
        /// value, so this notification cannot cancel anything.
        /// </summary>
        private void dtDate_ValueChanged(object sender, EventArgs e)
        {
            if (dtDate.Value != null && this.CalendarInfo.ActiveDay != null)
            {
                OnDateSelected(this.CalendarInfo.ActiveDay.Date);
            }
        }

        /// <summary>
        /// Typed text is split on ':' and turned into a new selected item dated 1 January 2000:
        /// "14:30" gives 14:30. Text like "7" (no minute part), "ab:cd" or "25:00" throws, so
        /// leaving edit mode is cancelled and the user stays in the field.
        /// </summary>
        private void cboTimeStart_BeforeExitEditMode(object sender, Infragistics.Win.BeforeExitEditModeEventArgs e)
        {
            if(this.cboTimeStart.Value != null && this.cboTimeStart.Value.GetType().Equals(typeof(String)))
            {
                string[] vals = this.cboTimeStart.Value.ToString().Split(':');
                try
                {
                    // Only the first two parts are used, so "10:15:40" becomes 10:15 and the
                    // seconds are dropped.
                    ValueListItem itemNew = new ValueListItem(new DateTime(2000, 1, 1, Int32.Parse(vals[0]), Int32.Parse(vals[1]), 0), this.cboTimeStart.Value.ToString());
                    this.cboTimeStart.Items.Add(itemNew);
                    this.cboTimeStart.SelectedItem = itemNew;
                }
                catch
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Applies the same parsing and cancel rule as cboTimeStart_BeforeExitEditMode to the
        /// end-time combo.
        /// </summary>
        private void cboTimeEnd_BeforeExitEditMode(object sender, Infragistics.Win.BeforeExitEditModeEventArgs e)
        {
            if (this.cboTimeEnd.Value != null && this.cboTimeEnd.Value.GetType().Equals(typeof(String)))
            {
                string[] vals = this.cboTimeEnd.Value.ToString().Split(':');
                try
                {
                    ValueListItem itemNew = new ValueListItem(new DateTime(2000, 1, 1, Int32.Parse(vals[0]), Int32.Parse(vals[1]), 0), this.cboTimeEnd.Value.ToString());
                    this.cboTimeEnd.Items.Add(itemNew);
                    this.cboTimeEnd.SelectedItem = itemNew;
                }
                catch
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
