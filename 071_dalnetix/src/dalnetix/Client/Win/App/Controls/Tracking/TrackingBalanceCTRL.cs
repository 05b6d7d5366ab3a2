/*
 * Shows and edits four balance values of a tracking diary and writes each edit straight back to
 * the diary. The host sets Diary and ChangeUser, then calls RefreshData, which fills the editors
 * while _isLoading is set so the ValueChanged handlers don't save the loaded values again. Each
 * handler converts its editor's value and passes it, with ChangeUser, to the matching diary update
 * method inside save. save raises OnDataChanged only when that update succeeds and shows an error
 * otherwise.
 */
using System;
using System.ComponentModel;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using dalnetix.Core.Objects.Tracking;

namespace dalnetix.Client.Win.App.Controls.Tracking
{
    /// <summary>
    /// Balance values of a tracking diary: start kilometres, tank volume at the start and at the
    /// end, and kilometre bonus. A changed value is saved to the diary at once and OnDataChanged
    /// is raised.
    /// </summary>
    public partial class TrackingBalanceCTRL : AppBaseUserControl
    {
        private TrackingDiaryBO _diary;
        /// <summary>
        /// The handlers return early while this is set, so values that RefreshData assigns are not
        /// written back to the diary.
        /// </summary>
        private bool _isLoading;

        public event EventHandler OnDataChanged;

        public TrackingBalanceCTRL()
        {
            InitializeComponent();
            if (!IsDesignMode)
            {
                localizeUserControlControls(this);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TrackingDiaryBO Diary
        {
            get { return _diary; }
            // Setting the diary doesn't update the editors; RefreshData has to be called
            // afterwards.
            set { _diary = value; }
        }

        /// <summary>
        /// The user recorded as the one who changed the balances.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserVO ChangeUser { get; set; }

        public bool EnableSTARTKM
        {
            get { return valStartKm.Enabled; }
            set { valStartKm.Enabled = value; }
        }

        public bool EnableSTARTTANKVOLUME
        {
            get { return valStartTankVolume.Enabled; }
            set { valStartTankVolume.Enabled = value; }
        }

        public bool EnableENDTANKVOLUME
        {
            get { return valEndTankVolume.Enabled; }
            set { valEndTankVolume.Enabled = value; }
        }

        public bool EnableKMBONUS
        {
            get { return valKmBonus.Enabled; }
            set { valKmBonus.Enabled = value; }
        }

        /// <summary>
        /// Shows the diary's balances; without a diary the editors are emptied and locked.
        /// </summary>
        public void RefreshData()
        {
            _isLoading = true;
            try
            {
                bool hasDiary = _diary != null && _diary.Values != null;
                // Disabling the table locks every editor at once, whatever the Enable properties
                // say.
                tlpMain.Enabled = hasDiary;
                if (!hasDiary)
                {
                    valStartKm.Value = null;
                    valStartTankVolume.Value = null;
                    valEndTankVolume.Value = null;
                    valKmBonus.Value = null;
                    return;
                }
                valStartKm.Value = _diary.Values.StartKm;
                valStartTankVolume.Value = _diary.Values.StartTankVolume;
                valEndTankVolume.Value = _diary.Values.EndTankVolume;
                valKmBonus.Value = _diary.Values.KilometerBonus;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                // Resetting the flag in finally also covers the early return and any exception, so
                // later user edits are still saved.
                _isLoading = false;
            }
        }

        private static double? toDouble(object value)
        {
            if (value == null || value == DBNull.Value) return null;
            return Convert.ToDouble(value);
        }

        private void valStartKm_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading || _diary == null) return;
            // Start km is stored as an integer: an emptied editor saves 0, not null, and
            // Math.Round rounds halves to even (12.5 saves 12, 13.5 saves 14).
            save(() => _diary.updateStartKm((int)Math.Round(toDouble(valStartKm.Value) ?? 0), ChangeUser));
        }

        private void valStartTankVolume_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading || _diary == null) return;
            save(() => _diary.updateStartTankVolume(toDouble(valStartTankVolume.Value), ChangeUser));
        }

        private void valEndTankVolume_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading || _diary == null) return;
            save(() => _diary.updateEndTankVolume(toDouble(valEndTankVolume.Value), ChangeUser));
        }

        private void valKmBonus_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading || _diary == null) return;
            save(() => _diary.updateKilometerBonus(toDouble(valKmBonus.Value), ChangeUser));
        }

        /// <summary>
        /// If update throws, the error is shown and OnDataChanged is not raised.
        /// </summary>
        private void save(Action update)
        {
            try
            {
                update();
                OnDataChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
