/*
 * Dialog that records an odometer reading together with the date and time it was checked.
 * Initialize takes an optional bool, where false hides Cancel and blocks closing until a save
 * succeeds, and an optional previous TachometerVO. Without one, it loads the user's last reading
 * to prefill kilometres and bound the calendar. Submit reuses the record for the chosen month when
 * one exists, saves it along with the TrackingSystemShowKilometersOnNewRecords setting as "0", and
 * closes with true. Hour and minute boxes take digits only and step, clamped, by buttons, arrow
 * keys or the wheel.
 */
namespace dalnetix.Client.Win.App.Forms.TrackingSystem
{
    using TelsaVio.Client.Win.Base.Services;
    using TelsaVio.Core.Objects;
    using TelsaVio.Core.Values;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using welvolor.dalnetix.Client.Win.App.Themes;
    using dalnetix.Core.Objects.Tracking;
    using dalnetix.Core.Values.Tracking;
    using dalnetix.Client.Presentation.Shared;
    using System;

    public partial class TrackingSystemFRM : DialogWindowBase, IBaseControl
    {
        private bool _cannotClose = false;
        private TachometerVO _previousTachometer;

        public TrackingSystemFRM()
        {
            this.InitializeComponent();

            var today = DateTime.Today;
            // The latest selectable day is the first of this month plus one month minus one day,
            // so mid-February in a leap year gives the 29th.
            this.DteCheckDate.DisplayDateEnd = new DateTime(today.Year, today.Month, 1).AddMonths(1).AddDays(-1);
            this.DteCheckDate.SelectedDate = today;

            this.TxtHours.Text = DateTime.Now.Hour.ToString();
            this.TxtMinutes.Text = DateTime.Now.Minute.ToString();
        }

        public void Initialize(params object[] parameters)
        {
            foreach (var parameter in parameters)
            {
                if (parameter is bool b)
                {
                    // False sets _cannotClose, which Window_Closing uses to cancel every close
                    // until Submit clears it.
                    this._cannotClose = !b;
                    this.BtnCancel.Visibility = (_cannotClose) ? Visibility.Collapsed : Visibility.Visible;
                }

                if (parameter is TachometerVO t)
                {
                    this._previousTachometer = t;
                }
            }

            if (this._previousTachometer == null)
            {
                _previousTachometer = TachometerBO.FindLastForUser(AppSession.Instance.DataOwnerUser.Values);
            }

            if (this._previousTachometer != null)
            {
                this.TxtKilometers.Text = this._previousTachometer.Kilometers.ToString("N0");
                // The earliest selectable day is the first of the previous reading's month.
                this.DteCheckDate.DisplayDateStart = new DateTime(this._previousTachometer.CheckDate.Year, this._previousTachometer.CheckDate.Month, 1);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            DateTime checkDate = (this.DteCheckDate.SelectedDate ?? DateTime.Today).Date;

            if (this._previousTachometer == null)
            {
                _previousTachometer = new TachometerVO { Owner = AppSession.Instance.DataOwnerUser.Values };
            }
            else if (!_previousTachometer.IsSameMonth(checkDate))
            {
                var t = TachometerBO.FindAllForUser(AppSession.Instance.DataOwnerUser.Values).FirstOrDefault(t => t.IsSameMonth(checkDate));
                if (t == null)
                {
                    _previousTachometer.Id = Guid.NewGuid();
                }
                else
                {
                    _previousTachometer = t;
                }
            }

            // Unparsable time text counts as 0 and values are clamped, so hours "7" and minutes
            // "75" give 07:59 on the chosen day.
            this._previousTachometer.CheckDate = checkDate.AddHours(ParseTime(TxtHours, 23)).AddMinutes(ParseTime(TxtMinutes, 59));

            this._previousTachometer.Kilometers = this.ParseKilometers();

            var setting = new SettingVO
            {
                Value = "0",
                Key = SettingVO.KeyEnum.TrackingSystemShowKilometersOnNewRecords,
                OwnerId = AppSession.Instance.DataOwnerUser.Values.Id
            };

            try
            {
                // A failed save shows the error and keeps the dialog open without setting
                // DialogResult.
                new TachometerBO(_previousTachometer).Save(AppSession.Instance.CurrentUser.Values);
                new SettingBO().saveSettingUnique(setting, AppSession.Instance.CurrentUser.Values.LoginName);
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
                return;
            }

            // Cleared first, otherwise Window_Closing would cancel the close that setting
            // DialogResult starts.
            this._cannotClose = false;
            this.DialogResult = true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = _cannotClose;
        }

        private int ParseKilometers()
        {
            // Keeps only digits, so the group separators of the N0 display are ignored. Empty text
            // or a value above int.MaxValue yields 0.
            return int.TryParse(new string(TxtKilometers.Text.Where(char.IsDigit).ToArray()), out int k) ? k : 0;
        }

        private void Kilometers_GotFocus(object sender, RoutedEventArgs e)
        {
            this.TxtKilometers.Text = this.ParseKilometers().ToString();
            this.TxtKilometers.SelectAll();
        }

        private void Kilometers_LostFocus(object sender, RoutedEventArgs e)
        {
            this.TxtKilometers.Text = this.ParseKilometers().ToString("N0");
        }

        private void Digits_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(char.IsDigit);
        }

        private static int ParseTime(System.Windows.Controls.TextBox box, int max) =>
            int.TryParse(box.Text, out int v) ? Math.Clamp(v, 0, max) : 0;

        /// <summary>
        /// Steps don't wrap: 23 plus 1 stays 23, and 0 minus 1 stays 0.
        /// </summary>
        private static void Step(System.Windows.Controls.TextBox box, int delta, int max) =>
            box.Text = Math.Clamp(ParseTime(box, max) + delta, 0, max).ToString();

        /// <summary>
        /// The step comes from the button's Tag, which must be an integer string, or int.Parse
        /// throws.
        /// </summary>
        private static int DeltaOf(object sender) => int.Parse((string)((FrameworkElement)sender).Tag);

        private static int KeyDelta(System.Windows.Input.KeyEventArgs e) => e.Key switch
        {
            Key.Up => 1,
            Key.Down => -1,
            _ => 0
        };

        private void HoursSpin_Click(object sender, RoutedEventArgs e) => Step(this.TxtHours, DeltaOf(sender), 23);

        private void MinutesSpin_Click(object sender, RoutedEventArgs e) => Step(this.TxtMinutes, DeltaOf(sender), 59);

        /// <summary>
        /// Only Up and Down are consumed; other keys reach the text box.
        /// </summary>
        private void Hours_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            int d = KeyDelta(e);
            if (d == 0)
            {
                return;
            }

            Step(this.TxtHours, d, 23);
            e.Handled = true;
        }

        private void Minutes_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            int d = KeyDelta(e);
            if (d == 0)
            {
                return;
            }

            Step(this.TxtMinutes, d, 59);
            e.Handled = true;
        }

        /// <summary>
        /// Only the wheel direction counts, so each event moves the value by one.
        /// </summary>
        private void Hours_MouseWheel(object sender, MouseWheelEventArgs e) => Step(this.TxtHours, Math.Sign(e.Delta), 23);

        private void Minutes_MouseWheel(object sender, MouseWheelEventArgs e) => Step(this.TxtMinutes, Math.Sign(e.Delta), 59);

        /// <summary>
        /// Stepping by zero rewrites the text in range, so "99" becomes "23" and empty text becomes
        /// "0".
        /// </summary>
        private void Hours_LostFocus(object sender, RoutedEventArgs e) => Step(this.TxtHours, 0, 23);

        private void Minutes_LostFocus(object sender, RoutedEventArgs e) => Step(this.TxtMinutes, 0, 59);
    }
}
