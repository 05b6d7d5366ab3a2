/*
 * A search panel that groups four text editors for an institution's name, street, city and ZIP
 * code, with labels whose text is localized after the designer has built the controls. Callers
 * read and write the editor text through string properties, clear it with Reset and focus it with
 * SetFocus. Each editor's ValueChanged handler calls FireNameSet. FireNameSet tracks whether all
 * four fields are blank and raises NameSet only when that state flips, passing a SearchEventArgs
 * that carries the new flag.
 */
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    public class SearchInstNameStreetCityZipCTRL : AppBaseUserControl
    {
        private UltraGroupBox grpBox;
        private UltraLabel lblName;
        private UltraLabel lblStreet;
        private UltraLabel lblCity;
        private UltraTextEditor txtCity;
        private UltraTextEditor txtStreet;
        private UltraTextEditor txtName;
        private Container components = null;
        private UltraTextEditor txtZip;
        private UltraLabel lblZip;

        /// <summary>
        /// Starts true because the editors start blank, so the first character typed into any field
        /// raises NameSet once, and further typing does not raise it again.
        /// </summary>
        bool _isEmpty = true;
        public event NameSetDlg NameSet;
        public delegate void NameSetDlg(object sender, EventArgs e);

        public SearchInstNameStreetCityZipCTRL()
        {
            InitializeComponent();
            // Must run after InitializeComponent, since the group box and labels it relabels are
            // created there and would still be null before it.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBoxInst", grpBox.Text);
            lblName.Text = LocalizationHelper.Instance.getResString(this, "lblInst", lblName.Text);
            lblStreet.Text = LocalizationHelper.Instance.getResString(this, "lblStreet", lblStreet.Text);
            lblCity.Text = LocalizationHelper.Instance.getResString(this, "lblCity", lblCity.Text);
            lblZip.Text = LocalizationHelper.Instance.getResString(this, "lblZip", lblZip.Text);
        }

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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            grpBox = new UltraGroupBox();
            txtZip = new UltraTextEditor();
            lblZip = new UltraLabel();
            txtCity = new UltraTextEditor();
            lblCity = new UltraLabel();
            txtStreet = new UltraTextEditor();
            lblStreet = new UltraLabel();
            txtName = new UltraTextEditor();
            lblName = new UltraLabel();
            ((ISupportInitialize)grpBox).BeginInit();
            ((Control)grpBox).SuspendLayout();
            ((ISupportInitialize)txtZip).BeginInit();
            ((ISupportInitialize)txtCity).BeginInit();
            ((ISupportInitialize)txtStreet).BeginInit();
            ((ISupportInitialize)txtName).BeginInit();
            SuspendLayout();

            ((Control)grpBox).Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ((Control)grpBox).Controls.Add((Control)txtZip);
            ((Control)grpBox).Controls.Add((Control)lblZip);
            ((Control)grpBox).Controls.Add((Control)txtCity);
            ((Control)grpBox).Controls.Add((Control)lblCity);
            ((Control)grpBox).Controls.Add((Control)txtStreet);
            ((Control)grpBox).Controls.Add((Control)lblStreet);
            ((Control)grpBox).Controls.Add((Control)txtName);
            ((Control)grpBox).Controls.Add((Control)lblName);
            ((Control)grpBox).Location = new System.Drawing.Point(0, 0);
            ((Control)grpBox).Name = "grpBox";
            ((Control)grpBox).Size = new System.Drawing.Size(291, 111);
            grpBox.TabIndex = 2;
            ((Control)grpBox).Text = "Name and Location";
            ((Control)txtZip).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ((Control)txtZip).Location = new System.Drawing.Point(108, 87);
            ((Control)txtZip).Name = "txtZip";
            ((Control)txtZip).Size = new System.Drawing.Size(104, 24);
            txtZip.TabIndex = 7;
            ((TextEditorControlBase)txtZip).ValueChanged += new EventHandler(txtZip_ValueChanged);
            ((Control)lblZip).Location = new System.Drawing.Point(9, 90);
            ((Control)lblZip).Name = "lblZip";
            ((Control)lblZip).Size = new System.Drawing.Size(99, 15);
            lblZip.TabIndex = 6;
            ((Control)lblZip).Text = "ZIP:";
            ((Control)txtCity).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ((Control)txtCity).Location = new System.Drawing.Point(108, 63);
            ((Control)txtCity).Name = "txtCity";
            ((Control)txtCity).Size = new System.Drawing.Size(104, 24);
            txtCity.TabIndex = 5;
            ((TextEditorControlBase)txtCity).ValueChanged += new EventHandler(txtCity_ValueChanged);
            ((Control)lblCity).Location = new System.Drawing.Point(9, 66);
            ((Control)lblCity).Name = "lblCity";
            ((Control)lblCity).Size = new System.Drawing.Size(99, 15);
            lblCity.TabIndex = 4;
            ((Control)lblCity).Text = "City:";
            ((Control)txtStreet).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ((Control)txtStreet).Location = new System.Drawing.Point(108, 39);
            ((Control)txtStreet).Name = "txtStreet";
            ((Control)txtStreet).Size = new System.Drawing.Size(104, 24);
            txtStreet.TabIndex = 3;
            ((TextEditorControlBase)txtStreet).ValueChanged += new EventHandler(txtStreet_ValueChanged);
            ((Control)lblStreet).Location = new System.Drawing.Point(9, 42);
            ((Control)lblStreet).Name = "lblStreet";
            ((Control)lblStreet).Size = new System.Drawing.Size(99, 15);
            lblStreet.TabIndex = 2;
            ((Control)lblStreet).Text = "Street:";
            ((Control)txtName).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ((Control)txtName).Location = new System.Drawing.Point(108, 14);
            ((Control)txtName).Name = "txtName";
            ((Control)txtName).Size = new System.Drawing.Size(104, 24);
            txtName.TabIndex = 1;
            ((TextEditorControlBase)txtName).ValueChanged += new EventHandler(txtName_ValueChanged);
            ((Control)lblName).Location = new System.Drawing.Point(9, 18);
            ((Control)lblName).Name = "lblName";
            ((Control)lblName).Size = new System.Drawing.Size(99, 15);
            lblName.TabIndex = 0;
            ((Control)lblName).Text = "Inst. Name:";
            Controls.Add((Control)grpBox);
            base.Name = "SearchInstNameStreetCityZipCTRL";
            base.Size = new System.Drawing.Size(218, 111);
            ((ISupportInitialize)grpBox).EndInit();
            ((Control)grpBox).ResumeLayout(false);
            ((Control)grpBox).PerformLayout();
            ((ISupportInitialize)txtZip).EndInit();
            ((ISupportInitialize)txtCity).EndInit();
            ((ISupportInitialize)txtStreet).EndInit();
            ((ISupportInitialize)txtName).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clearing goes through the editors' ValueChanged handlers, so NameSet fires at most once
        /// here: when the last non-blank field is cleared, with the empty flag true.
        /// </summary>
        public void Reset()
        {
            txtName.Text = string.Empty;
            txtStreet.Text = string.Empty;
            txtCity.Text = string.Empty;
            txtZip.Text = string.Empty;
        }

        #endregion

        #region Public Properties

        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string InstitutionName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }

        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string Street
        {
            get { return txtStreet.Text; }
            set { txtStreet.Text = value; }
        }

        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string City
        {
            get { return txtCity.Text; }
            set { txtCity.Text = value; }
        }

        /// <summary>
        /// The designer places all four editors at X 108 with width 104 and all four labels at X 9,
        /// so the ZIP row's geometry stands for every row.
        /// </summary>
        public int TextBoxLocationX
        {
            get { return txtZip.Location.X; }
        }

        public int LabelLocationX
        {
            get { return lblZip.Location.X; }
        }

        public int TextBoxWidth
        {
            get { return txtZip.Width; }
        }

        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string Zip
        {
            get { return txtZip.Text; }
            set { txtZip.Text = value; }
        }
        #endregion

        /// <summary>
        /// The name editor has TabIndex 1, the first editor in tab order.
        /// </summary>
        public void SetFocus()
        {
            txtName.Focus();
        }


        private void FireNameSet()
        {
            // Only zero length counts as blank, so a field holding just spaces makes the group
            // non-empty.
            bool newIsEmpty = false;
            if (txtName.Text.Length == 0 &&
                txtCity.Text.Length == 0 &&
                txtZip.Text.Length == 0 &&
                txtStreet.Text.Length == 0)
            {
                newIsEmpty = true;
            }

            // Example: with Name "A" and the rest blank, _isEmpty is false; typing into City keeps
            // newIsEmpty false, so nothing fires; deleting "A" then flips the state to true and
            // raises NameSet.
            if (newIsEmpty != _isEmpty)
            {
                _isEmpty = newIsEmpty;
                if (NameSet != null)
                {
                    // The delegate's parameter is typed EventArgs, so handlers must cast to
                    // SearchEventArgs to read the empty flag.
                    var args = new SearchEventArgs(newIsEmpty);
                    NameSet(this, args);
                }
            }
        }

        private void txtName_ValueChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }

        private void txtStreet_ValueChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }

        private void txtCity_ValueChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }

        private void txtZip_ValueChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }

    }
}
