/*
 * A list box that compares its items against a baseline ArrayList and shows the result in its back
 * color. AddItem and RemoveItem change the items and then call CheckDifference, which recomputes
 * _valueDiffers and paints the control. The comparison ignores order: counts must match and every
 * current item must appear in the baseline. ResetControl empties both the baseline and the items.
 * Changes made directly through Items are not compared until the next AddItem or RemoveItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace TelsaVio.Client.Win.Base.Controls
{
    /// <summary>
    /// This UC extends the capabilities of the simple ListBox.
    /// </summary>
    public class ListBoxExtended : System.Windows.Forms.ListBox, ICustomizable
    {

        private System.ComponentModel.Container components = null;

        #region Private members

        private System.Windows.Forms.Control _companionControl = null;
        /// <summary>
        /// Starts as an empty list in the constructor. The setter stores the caller's list
        /// reference as it is.
        /// </summary>
        private System.Collections.ArrayList _initialValue;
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

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public System.Collections.ArrayList InitialValue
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
        /// Updated only by CheckDifference and ResetControl.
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
        /// Empty means no items at all, whatever is selected; the combo box uses the selection
        /// instead.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (this.Items.Count > 0)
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

        public ListBoxExtended() : base()
        {
            // Required by the Windows Form Designer.
            InitializeComponent();

            // The default back color is captured here so CheckDifference can restore it when the
            // items match the baseline again.
            _initialBackColor = this.BackColor;
            _initialValue = new System.Collections.ArrayList();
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
            components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Compares the current items with the baseline and paints the back color to match.
        /// </summary>
        private void CheckDifference()
        {
            // The flag is cleared first, so only the checks below can set it.
            _valueDiffers = false;

            // A count mismatch decides the result at once, without looking at the items.
            if (this.Items.Count != _initialValue.Count)
                _valueDiffers = true;
            else
            {
                // Membership uses Contains, so items are matched by Equals and order is ignored.
                // Example: baseline [A, B] and items [B, A] count as unchanged. Items [A, A]
                // against [A, B] also count as unchanged, because each A is found in the baseline.
                for (int i = 0; i < this.Items.Count; i++)
                    if (!_initialValue.Contains(this.Items[i]))
                    {
                        _valueDiffers = true;
                        break;
                    }
            }

            // Unlike the other controls, a changed value here is shown through the back color, not
            // the border.
            if (_valueDiffers)
                this.BackColor = _changedValueColor;
            else
                this.BackColor = _initialBackColor;
        }

        public void AddItem(object item)
        {
            this.Items.Add(item);
            CheckDifference();
        }

        /// <summary>
        /// Removing an item that isn't in the list leaves the items as they are, and the comparison
        /// still runs.
        /// </summary>
        public void RemoveItem(object item)
        {
            this.Items.Remove(item);
            CheckDifference();
        }

        public void ResetValue()
        {
        }

        public void ResetControl()
        {
            // A new list is assigned instead of clearing the old one, so a list the caller passed
            // to InitialValue keeps its contents.
            _initialValue = new System.Collections.ArrayList();
            this.Items.Clear();

            _valueDiffers = false;
            UpdateAppearance();
        }

        public void UpdateAppearance()
        {
        }
    }

}
