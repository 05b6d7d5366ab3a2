/*
 * A combo editor that remembers a starting selected index and colors itself by comparing the
 * current selection against it. The back color marks a required field and the border color marks a
 * changed value. The caller fills the list, selects the starting item and calls SetInitialIndex;
 * until then _initialIndex stays at -2 and selection changes are ignored. Each SelectionChanged
 * event compares SelectedIndex with the baseline, stores the result in _valueDiffers and calls
 * UpdateAppearance. ResetControl returns the control to the unrecorded state with nothing
 * selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace TelsaVio.Client.Win.Base.Controls
{
    /// <summary>
    /// This UC extends the capabilities of the simple ComboBox.
    /// </summary>
    public class ComboBoxExtended : Infragistics.Win.UltraWinEditors.UltraComboEditor, ICustomizable
    {
        #region Private members

        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Control _companionControl = null;
        /// <summary>
        /// -2 means no baseline has been recorded yet; -1 can't serve for that because it is a
        /// valid recorded baseline meaning no selection. The handlers return early for anything
        /// below -1.
        /// </summary>
        private int _initialIndex = -2;
        /// <summary>
        /// Back color used whenever the field is not required; the constructor sets it to white.
        /// </summary>
        private System.Drawing.Color _initialBackColor;
        private System.Drawing.Color _changedValueColor = System.Drawing.Color.FromArgb(200, 204, 253);
        private System.Drawing.Color _requiredFieldColor = System.Drawing.Color.FromArgb(255, 192, 192);

        private bool _valueDiffers = false;
        private bool _isRequired = false;
        private bool _automaticAppearanceUpdate = false;

        #endregion

        #region Properties

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public System.Windows.Forms.Control CompanionControl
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

        [DefaultValue(-2)]
        public int InitialIndex
        {
            get
            {
                return _initialIndex;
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

        /// <summary>
        /// Holds the result of the last comparison made by the selection handler or ResetControl;
        /// reading it does not recompute anything.
        /// </summary>
        public bool ValueDiffers
        {
            get
            {
                return _valueDiffers;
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
                _isRequired = value;
                UpdateAppearance();
            }
        }

        /// <summary>
        /// Any negative SelectedIndex, normally -1 for no selection, counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (this.SelectedIndex > -1)
                    return false;
                else
                    return true;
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

        public ComboBoxExtended() : base()
        {
            // Required by the Windows Form Designer.
            this.InitializeComponent();

            // Initialize color of combobox.
            _initialBackColor = System.Drawing.Color.White;

            // This subscription drives all change tracking; without it _valueDiffers would stay
            // false and the border would never change.
            this.SelectionChanged += new System.EventHandler(ComboBoxExtended_SelectionChanged);
            this.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        }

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
            components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Call after the starting item is selected. Example: baseline 2, selecting 0 marks the
        /// value as changed, and selecting 2 again clears the mark. Recording a baseline does not
        /// repaint by itself.
        /// </summary>
        public void SetInitialIndex()
        {
            _initialIndex = this.SelectedIndex;
        }

        public void ResetValue()
        {
        }

        public void ResetControl()
        {
            // The baseline is cleared before the selection is reset, so any selection event raised
            // by the next assignment hits the early return in the handler instead of comparing -1
            // against the old baseline.
            _initialIndex = -2;
            this.SelectedIndex = -1;
            // The flag is cleared and the control repainted explicitly, because the handler
            // skipped the comparison.
            _valueDiffers = false;
            UpdateAppearance();
        }

        /// <summary>
        /// The two states are independent: a required field whose value changed shows both the
        /// required back color and the changed border.
        /// </summary>
        public void UpdateAppearance()
        {
            // Color changed depends on whether this is a required control and if it's value differs
            // from the initial ones.
            if (_isRequired)
                this.Appearance.BackColor = _requiredFieldColor;
            else
                this.Appearance.BackColor = _initialBackColor;

            if (_valueDiffers)
                this.Appearance.BorderColor = _changedValueColor;
            else
                this.Appearance.BorderColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Sets the border color directly rather than through UpdateAppearance, so the back color
        /// is left as it is.
        /// </summary>
        private void ComboBoxExtended_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initialIndex < -1)
                return;

            if (this.SelectedIndex != _initialIndex)
            {
                this.Appearance.BorderColor = _changedValueColor;
                _valueDiffers = true;
            }
            else
            {
                this.Appearance.BorderColor = System.Drawing.Color.Black;
                _valueDiffers = false;
            }
        }

        private void ComboBoxExtended_SelectionChanged(object sender, System.EventArgs e)
        {
            // With no baseline recorded, neither the flag nor the colors change.
            if (_initialIndex < -1)
                return;

            // The comparison uses plain index equality. Changing the items so that the same index
            // points at a different entry still counts as unchanged.
            if (this.SelectedIndex != _initialIndex)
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
    }
}
