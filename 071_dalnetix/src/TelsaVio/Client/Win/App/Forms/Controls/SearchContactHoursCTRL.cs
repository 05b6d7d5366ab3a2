using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    /// <summary>
    /// Contact hours criterion of the search forms: for each day of the week (Monday first) any
    /// time, the morning (4:30 to 12:00), the afternoon (12:00 to 23:00) or the whole day (4:30 to
    /// 23:00). Days left on "any time" restrict nothing and are not part of the selection.
    /// </summary>
    public partial class SearchContactHoursCTRL : AppBaseUserControl
    {
        public delegate void HoursSetDlg(object sender, SearchEventArgs e);

        /// <summary>Raised when the control switches between no day restricted and some day
        /// restricted.</summary>
        public event HoursSetDlg HoursSet;

        private enum Choice { Any, Morning, Afternoon, Day }

        // Only the time of day matters; 1900-01-01 is the fixed base date of the stored times.
        private static readonly DateTime MorningStart = new DateTime(1900, 1, 1, 4, 30, 0);
        private static readonly DateTime Noon = new DateTime(1900, 1, 1, 12, 0, 0);
        private static readonly DateTime EveningEnd = new DateTime(1900, 1, 1, 23, 0, 0);

        private readonly List<(int DayNo, ComboBox Combo)> _days = new();
        private bool _isEmpty = true;
        private int _updating;

        public SearchContactHoursCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>The restricted days; setting null leaves every day on "any time".</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ContactHoursDayDetailsVO> SelectedContactHours
        {
            get
            {
                return _days.Where(d => (Choice)d.Combo.SelectedIndex != Choice.Any).Select(d =>
                    new ContactHoursDayDetailsVO
                    {
                        DayNo = d.DayNo,
                        TimeFrom = (Choice)d.Combo.SelectedIndex == Choice.Afternoon ? Noon : MorningStart,
                        TimeTo = (Choice)d.Combo.SelectedIndex == Choice.Morning ? Noon : EveningEnd
                    }).ToList();
            }
            set
            {
                _updating++;
                try
                {
                    foreach (var day in _days)
                        day.Combo.SelectedIndex = (int)Choice.Any;
                    foreach (var hours in value ?? new List<ContactHoursDayDetailsVO>())
                    {
                        var day = _days.FirstOrDefault(d => d.DayNo == hours.DayNo);
                        if (day.Combo == null) continue;
                        // A start before noon with an end after noon is the whole day, a start
                        // before noon alone the morning, anything else the afternoon.
                        bool from = hours.TimeFrom.TimeOfDay < Noon.TimeOfDay;
                        bool to = hours.TimeTo.TimeOfDay > Noon.TimeOfDay;
                        day.Combo.SelectedIndex = (int)(from && to ? Choice.Day : from ? Choice.Morning : Choice.Afternoon);
                    }
                }
                finally
                {
                    _updating--;
                }

                FireHoursSet();
            }
        }

        /// <summary>Every day back to "any time".</summary>
        public void Reset()
        {
            SelectedContactHours = null;
        }

        private void InitializeComponents()
        {
            var texts = new[]
            {
                IsDesignMode ? "Any time" : LocalizationHelper.Instance.getResString(this, "Any", "Any time"),
                IsDesignMode ? "Morning" : LocalizationHelper.Instance.getResString(this, "Morning", "Morning"),
                IsDesignMode ? "Afternoon" : LocalizationHelper.Instance.getResString(this, "Afternoon", "Afternoon"),
                IsDesignMode ? "Whole day" : LocalizationHelper.Instance.getResString(this, "Day", "Whole day")
            };
            if (!IsDesignMode)
                grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBox", grpBox.Text);

            var names = CultureInfo.CurrentUICulture.DateTimeFormat.DayNames;
            tlpDays.SuspendLayout();
            // Monday to Sunday: 1..6 then 0, the DayOfWeek numbers stored as DayNo.
            foreach (var dayNo in Enumerable.Range(1, 7).Select(i => i % 7))
            {
                var label = new Label { Text = names[dayNo], AutoSize = true, Anchor = AnchorStyles.Left };
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
                combo.Items.AddRange(texts);
                combo.SelectedIndex = (int)Choice.Any;
                combo.SelectedIndexChanged += (_, _) =>
                {
                    if (_updating == 0) FireHoursSet();
                };
                tlpDays.Controls.Add(label);
                tlpDays.Controls.Add(combo);
                _days.Add((dayNo, combo));
            }

            tlpDays.ResumeLayout();
        }

        private void FireHoursSet()
        {
            bool newIsEmpty = _days.All(d => (Choice)d.Combo.SelectedIndex == Choice.Any);
            if (newIsEmpty == _isEmpty) return;
            _isEmpty = newIsEmpty;
            HoursSet?.Invoke(this, new SearchEventArgs(newIsEmpty));
        }
    }
}
