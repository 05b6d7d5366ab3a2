/*
 * A user control that wraps a single calendar combo, docked to fill it, and colors that inner
 * control by comparing its value with a starting date. Value passes straight through to the inner
 * control. Whenever the inner value changes, the ValueChanged handler computes ValueDiffers and
 * hands it to UpdateAppearance(bool). That overload stores the result and repaints the border, and
 * the back color marks a required field. An InitialValue of DateTime.MinValue stands for no
 * starting date.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace TelsaVio.Client.Win.Base.Controls
{
    /// <summary>
    /// Extended case of DateTimePicker.
    /// </summary>
    public class DateTimePickerExtended : System.Windows.Forms.UserControl, ICustomizable
    {
        #region Private members

        /// <summary>
        /// MinValue together with a null Value counts as unchanged; see ValueDiffers.
        /// </summary>
        private DateTime _initialValue = DateTime.MinValue;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dateTimePicker1;
        private System.Drawing.Color _changedValueColor = System.Drawing.Color.Red;
        private System.Drawing.Color _requiredFieldColor = System.Drawing.Color.FromArgb(255, 192, 192);
        private System.ComponentModel.Container components = null;

        private bool _isRequired = false;
        private bool _automaticAppearanceUpdate = false;
        private bool _valueDiffers = false;
        /// <summary>
        /// Captured from the inner control after it is built, so that a field that stops being
        /// required can return to the original color.
        /// </summary>
        private System.Drawing.Color _initialBackColor;
        #endregion

        #region Properties

        /// <summary>
        /// Typed as object because the inner control's value can be null when no date is set.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object Value
        {
            get
            {
                return dateTimePicker1.Value;
            }
            set
            {
                dateTimePicker1.Value = value;
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public DateTime InitialValue
        {
            get
            {
                return _initialValue;
            }
            // Storing a new baseline does not repaint; the border updates on the next value
            // change.
            set
            {
                _initialValue = value;
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public System.Drawing.Color ChangedValueColor
        {
            get
            {
                return _changedValueColor;
            }
            set
            {
                _changedValueColor = value;
                UpdateAppearance();
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public System.Drawing.Color RequiredFieldColor
        {
            get
            {
                return _requiredFieldColor;
            }
            set
            {
                _requiredFieldColor = value;
                UpdateAppearance();
            }
        }

        public bool ValueDiffers
        {
            get
            {
                // Worked cases: Value null with InitialValue MinValue gives false; Value null with
                // any other baseline gives true, because DateTime.Equals(object) returns false for
                // null. A Value holding the same date at a different time of day also counts as a
                // difference, since Equals compares the full ticks.
                if ((this.Value == null) && (this.InitialValue == DateTime.MinValue))
                    return false;
                else
                    return !this.InitialValue.Equals(this.Value);
            }
        }

        [DefaultValue(false)]
        public bool IsRequired
        {
            get
            {
                return _isRequired;
            }
            set
            {
                // Only the field is stored; the back color changes at the next UpdateAppearance
                // call, for example after a value change or when a color property is set.
                _isRequired = value;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return (this.Value == null);
            }
        }

        [DefaultValue(false)]
        public bool AutomaticAppearanceUpdate
        {
            get
            {
                return _automaticAppearanceUpdate;
            }
            set
            {
                _automaticAppearanceUpdate = value;
            }
        }
        #endregion

        #region constructors & destructors

        public DateTimePickerExtended() : base()
        {
            // Required by the Windows Form Designer.
            InitializeComponent();

            // Must follow InitializeComponent, because that call creates dateTimePicker1.
            _initialBackColor = dateTimePicker1.Appearance.BackColor;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            this.dateTimePicker1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimePicker1)).BeginInit();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.BackColor = System.Drawing.SystemColors.Window;
            this.dateTimePicker1.DateButtons.Add(dateButton1);
            this.dateTimePicker1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateTimePicker1.Location = new System.Drawing.Point(0, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.NonAutoSizeHeight = 20;
            this.dateTimePicker1.Size = new System.Drawing.Size(104, 21);
            this.dateTimePicker1.TabIndex = 1;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            this.AutoSize = true;
            this.Controls.Add(this.dateTimePicker1);
            this.MinimumSize = new System.Drawing.Size(104, 21);
            this.Name = "DateTimePickerExtended";
            this.Size = new System.Drawing.Size(104, 21);
            ((System.ComponentModel.ISupportInitialize)(this.dateTimePicker1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public void ResetValue()
        {
        }

        public void ResetControl()
        {
        }

        public void UpdateAppearance()
        {
            // Color changed depends on whether this is a required control and if it's value differs
            // from the initial ones.
            if (_isRequired)
                dateTimePicker1.Appearance.BackColor = _requiredFieldColor;
            else
                dateTimePicker1.Appearance.BackColor = _initialBackColor;

            // Reads the stored flag rather than the ValueDiffers property, so the color setters
            // repaint using the result of the last value change.
            if (_valueDiffers)
                dateTimePicker1.Appearance.BorderColor = _changedValueColor;
            else
                dateTimePicker1.Appearance.BorderColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Lets the value-change handler pass in a freshly computed result and repaint in one call.
        /// </summary>
        public void UpdateAppearance(bool pValueDiffers)
        {
            _valueDiffers = pValueDiffers;
            UpdateAppearance();
        }

        private void dateTimePicker1_ValueChanged(object sender, System.EventArgs e)
        {
            // The comparison is recomputed on every change, so setting the value back to the
            // baseline clears the changed border.
            this.UpdateAppearance(this.ValueDiffers);
        }
    }
}
