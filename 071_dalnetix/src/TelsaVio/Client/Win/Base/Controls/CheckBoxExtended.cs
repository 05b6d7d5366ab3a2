/*
 * A flat, borderless Infragistics check editor that shows edits visually. The constructor records
 * the starting back colour and hooks CheckedChanged. On every change the control compares Checked
 * with InitialValue, stores the result in _valueDiffers and calls UpdateAppearance.
 * UpdateAppearance is the one place that paints: the background turns RequiredFieldColor when
 * IsRequired is set, and the border turns ChangedValueColor while the value differs. Setting
 * IsRequired or either colour repaints at once, and ResetValue and ResetControl restore the value
 * and then repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;


namespace TelsaVio.Client.Win.Base.Controls
{
    public class CheckBoxExtended : UltraCheckEditor, ICustomizable
    {
        #region Private fields definition

        private Control _companionControl;

        /// <summary>
        /// Baseline that decides whether the user has changed the value. Setting InitialValue does
        /// not recompute _valueDiffers; that only happens on the next CheckedChanged.
        /// </summary>
        private bool _initialValue;
        /// <summary>
        /// Back colour captured in the constructor and restored by UpdateAppearance when the field
        /// is not required. BackColor changes made after construction are not picked up.
        /// </summary>
        private Color _initialBackColor;
        private bool _valueDiffers;

        private bool _isRequired;
        private bool _automaticAppearanceUpdate;

        #endregion Private fields

        #region Public fields/props definition

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control CompanionControl
        {
            get
            {
                return _companionControl;
            }
            set
            {
                _companionControl = value;
            }
        }

        /// <summary>
        /// This properties holds the original checked value. if the value has changed by the user
        /// the border will get a differen color.
        /// </summary>
        [DefaultValueAttribute(false)]
        public bool InitialValue
        {
            get
            {
                return _initialValue;
            }
            set
            {
                _initialValue = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ChangedValueColor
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
        private Color _changedValueColor = Color.FromArgb(200, 204, 253);

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color RequiredFieldColor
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
        private Color _requiredFieldColor = Color.FromArgb(255, 192, 192);


        /// <summary>
        /// Tells whether the checked value differs from InitialValue.
        /// </summary>
        public bool ValueDiffers
        {
            get
            {
                return _valueDiffers;
            }
        }

        [DefaultValueAttribute(false)]
        public bool IsRequired
        {
            get
            {
                return _isRequired;
            }
            set
            {
                _isRequired = value;
                UpdateAppearance();
            }
        }

        public bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        [DefaultValueAttribute(false)]
        public bool AutomaticAppearanceUpdate
        {
            get { return _automaticAppearanceUpdate; }
            set { _automaticAppearanceUpdate = value; }
        }

        #endregion Public fields/props definition

        #region Default constructor/destructor

        public CheckBoxExtended()
        {
            InitializeComponent();
            _initialBackColor = this.BackColor;

            CheckedChanged += new EventHandler(CheckBoxExtended_CheckedChanged);
            FlatMode = true;
            ButtonStyle = UIElementButtonStyle.FlatBorderless;
        }

        #endregion Default constructor/destructor

        #region Dispose implementation

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dispose implementation

        #region Designer generated code

        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion Designer generated code

        #region Public meths

        /// <summary>
        /// Puts Checked back to InitialValue. If that changes the value, the CheckedChanged handler
        /// clears ValueDiffers, and the explicit UpdateAppearance call repaints either way.
        /// </summary>
        public void ResetValue()
        {
            Checked = _initialValue;
            UpdateAppearance();
        }

        public void ResetControl()
        {
            // Makes false the new baseline as well as the value, so afterwards the control counts
            // as unchanged.
            _initialValue = false;
            Checked = false;
            // Cleared directly so the flag is reset even if no change event is raised because
            // Checked was already false.
            _valueDiffers = false;
            UpdateAppearance();
        }

        public void UpdateAppearance()
        {
            // The background shows only the required state and the border shows only the changed
            // state, so both can be visible at once.
            if (_isRequired)
                Appearance.BackColor = _requiredFieldColor;
            else
                Appearance.BackColor = _initialBackColor;

            if (_valueDiffers)
            {
                // Both appearances get the border colour, so it stays coloured whether the box is
                // checked or not.
                Appearance.BorderColor = _changedValueColor;
                CheckedAppearance.BorderColor = _changedValueColor;
            }
            else
            {
                Appearance.BorderColor = Color.Black;
                CheckedAppearance.BorderColor = Color.Black;
            }
        }
        #endregion Public meths

        #region Events Definitions


        /// <summary>
        /// Example: with InitialValue false, checking the box makes ValueDiffers true and the
        /// border ChangedValueColor. Unchecking it again clears the flag, and the border returns to
        /// black.
        /// </summary>
        private void CheckBoxExtended_CheckedChanged(object sender, EventArgs e)
        {
            if (InitialValue != Checked)
            {
                _valueDiffers = true;
                UpdateAppearance();
            }
            else
            {
                _valueDiffers = false;
                UpdateAppearance();
            }
        }

        
        #endregion events definition

    }
}
