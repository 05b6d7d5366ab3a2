/*
 * Provides a search panel with four text boxes whose captions switch between a person layout
 * (first name, last name, title, ZIP) and a location layout (name, street, city, ZIP), depending
 * on Type. Outside design mode, captions are looked up through the shared localization helper, and
 * the current text is passed along with each key. Every text change in any box goes through
 * FireNameSet. That method tracks whether all four boxes are blank and raises NameSet only when
 * that state flips, so a host can enable or disable a search action without handling every
 * keystroke.
 */
#region Using directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reactive.Disposables;

using ReactiveUI;
using Common = Seltevan.Common;
using dalnetix.Client.Win.SharedResources;
#endregion

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    /// <summary>
    /// Summary description for SearchName.
    /// </summary>
    public class SearchNameCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        /// <summary>
        /// The boxes keep their names whatever Type is, so txtLastStreet holds a last name or a
        /// street, and txtTitleCity holds a title or a city.
        /// </summary>
        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private Infragistics.Win.Misc.UltraLabel lblName;
        private Infragistics.Win.Misc.UltraLabel lblLastStreet;
        private Infragistics.Win.Misc.UltraLabel lblTitleCity;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtTitleCity;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtLastStreet;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;

        public delegate void NameSetDlg(object sender, EventArgs e);

        /// <summary>
        /// Raised by FireNameSet only when the four boxes switch between all blank and not all
        /// blank; the argument is a SearchEventArgs built from that blank flag.
        /// </summary>
        public event NameSetDlg NameSet;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Defaults to Person, which matches the person captions set by the designer and by
        /// InitializeComponents; the constructor does not run the Type setter.
        /// </summary>
        private NameTypeEnum _nameType = NameTypeEnum.Person;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtZip;
        private Infragistics.Win.Misc.UltraLabel lblZip;

        public SearchNameCTRL()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();

            // Must follow InitializeComponent, because it reads the captions the designer has just
            // assigned and hands them to the localization lookup.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Returns early under the designer, so design-time captions stay as the literals from
            // InitializeComponent.
            if (IsDesignMode) return;
            // These are the person keys, in line with the Person default of _nameType; the Type
            // setter repeats the same lookups when Type is set to Person.
            grpBox.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "grpBoxPers", grpBox.Text);
            lblName.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblFName", lblName.Text);
            lblLastStreet.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblLName", lblLastStreet.Text);
            lblTitleCity.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblTitle", lblTitleCity.Text);
            lblZip.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblZip", lblZip.Text);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; base.Dispose runs in
            // both cases.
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
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtTitleCity = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblTitleCity = new Infragistics.Win.Misc.UltraLabel();
            this.txtLastStreet = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblLastStreet = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.txtZip = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblZip = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitleCity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastStreet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZip)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Controls.Add(this.txtZip);
            this.grpBox.Controls.Add(this.lblZip);
            this.grpBox.Controls.Add(this.txtTitleCity);
            this.grpBox.Controls.Add(this.lblTitleCity);
            this.grpBox.Controls.Add(this.txtLastStreet);
            this.grpBox.Controls.Add(this.lblLastStreet);
            this.grpBox.Controls.Add(this.txtName);
            this.grpBox.Controls.Add(this.lblName);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(218, 111);
            this.grpBox.TabIndex = 2;
            this.grpBox.Text = "Name";
            // 
            // txtTitleCity
            // 
            this.txtTitleCity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitleCity.Location = new System.Drawing.Point(108, 62);
            this.txtTitleCity.Name = "txtTitleCity";
            this.txtTitleCity.Size = new System.Drawing.Size(104, 21);
            this.txtTitleCity.TabIndex = 2;
            this.txtTitleCity.TextChanged += new System.EventHandler(this.txtTitleCity_TextChanged);
            // 
            // lblTitleCity
            // 
            this.lblTitleCity.Location = new System.Drawing.Point(9, 66);
            this.lblTitleCity.Name = "lblTitleCity";
            this.lblTitleCity.Size = new System.Drawing.Size(99, 15);
            this.lblTitleCity.TabIndex = 4;
            this.lblTitleCity.Text = "Title:";
            // 
            // txtLastStreet
            // 
            this.txtLastStreet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLastStreet.Location = new System.Drawing.Point(108, 38);
            this.txtLastStreet.Name = "txtLastStreet";
            this.txtLastStreet.Size = new System.Drawing.Size(104, 21);
            this.txtLastStreet.TabIndex = 1;
            this.txtLastStreet.TextChanged += new System.EventHandler(this.txtLastStreet_TextChanged);
            // 
            // lblLastStreet
            // 
            this.lblLastStreet.Location = new System.Drawing.Point(9, 42);
            this.lblLastStreet.Name = "lblLastStreet";
            this.lblLastStreet.Size = new System.Drawing.Size(99, 15);
            this.lblLastStreet.TabIndex = 2;
            this.lblLastStreet.Text = "Last Name:";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(108, 14);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(104, 21);
            this.txtName.TabIndex = 0;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(9, 18);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(99, 15);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "First Name:";
            // 
            // txtZip
            // 
            this.txtZip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtZip.Location = new System.Drawing.Point(108, 86);
            this.txtZip.Name = "txtZip";
            this.txtZip.Size = new System.Drawing.Size(104, 21);
            this.txtZip.TabIndex = 5;
            this.txtZip.TextChanged += new System.EventHandler(this.txtZip_TextChanged);
            // 
            // lblZip
            // 
            this.lblZip.Location = new System.Drawing.Point(9, 90);
            this.lblZip.Name = "lblZip";
            this.lblZip.Size = new System.Drawing.Size(99, 15);
            this.lblZip.TabIndex = 6;
            this.lblZip.Text = "ZIP:";
            // 
            // SearchNameCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchNameCTRL";
            this.Size = new System.Drawing.Size(218, 114);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.grpBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitleCity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastStreet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZip)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Each assignment goes through TextChanged into FireNameSet, so clearing a filled panel
        /// raises NameSet at most once, with the blank flag true, when the last non-blank box is
        /// emptied.
        /// </summary>
        public void Reset()
        {
            txtName.Text = String.Empty;
            txtLastStreet.Text = String.Empty;
            txtTitleCity.Text = String.Empty;
            txtZip.Text = String.Empty;
        }

        #region Properties

        /// <summary>
        /// Hidden keeps the designer from writing these runtime values into generated code; the
        /// same applies to the other properties below.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FirstName
        {
            get
            {
                return txtName.Text;
            }
            set
            {
                txtName.Text = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LastStreet
        {
            get
            {
                return txtLastStreet.Text;
            }
            set
            {
                txtLastStreet.Text = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TitleCity
        {
            get
            {
                return txtTitleCity.Text;
            }
            set
            {
                txtTitleCity.Text = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Zip
        {
            get
            {
                return txtZip.Text;
            }
            set
            {
                txtZip.Text = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NameTypeEnum Type
        {
            get
            {
                return _nameType;
            }
            set
            {
                // The value is stored before any caption changes, so SetFocus sees the new type
                // even when caption lookup runs.
                _nameType = value;
                // Any value other than Person falls through to the location captions.
                if(_nameType == NameTypeEnum.Person)
                {
                    // Design-time captions use fixed English literals instead of the localization
                    // helper.
                    if (DesignMode)
                    {
                        grpBox.Text = "Name";
                        lblName.Text = "First Name:";
                        lblLastStreet.Text = "Last Name:";
                        lblTitleCity.Text = "Title:";
                        lblZip.Text = "Zip:";
                    }
                    else
                    {
                        grpBox.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "grpBoxPers", grpBox.Text);
                        lblName.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblFName", lblName.Text);
                        lblLastStreet.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblLName", lblLastStreet.Text);
                        lblTitleCity.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblTitle", lblTitleCity.Text);
                        lblZip.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblZip", lblZip.Text);
                    }

                }
                else
                {
                    if (DesignMode)
                    {
                        grpBox.Text = "Name and Location";
                        lblName.Text = "Inst. Name:";
                        lblLastStreet.Text = "Street:";
                        lblTitleCity.Text = "City:";
                        lblZip.Text = "Zip:";
                    }
                    else
                    {
                        // The ZIP label uses the same key in both layouts; only the other three
                        // captions and the group title change.
                        grpBox.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "grpBoxInst", grpBox.Text);
                        lblName.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblInst", lblName.Text);
                        lblLastStreet.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblStreet", lblLastStreet.Text);
                        lblTitleCity.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblCity", lblTitleCity.Text);
                        lblZip.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "lblZip", lblZip.Text);
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTitleStreetVisible
        {
            get
            {
                // Only the text box is read; the setter keeps the label in step, so the two agree
                // unless something else changes one of them.
                return txtTitleCity.Visible;
            }
            set
            {
                txtTitleCity.Visible = value;
                lblTitleCity.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsZipVisible
        {
            get
            {
                return txtZip.Visible;
            }
            set
            {
                txtZip.Visible = value;
                lblZip.Visible = value;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Starts true to match the empty boxes after construction, so the first character typed
        /// anywhere raises NameSet with false.
        /// </summary>
        private bool _isEmpty = true;

        private void FireNameSet()
        {
            // The nested checks set the flag only when all four boxes have length zero; one
            // character in any box keeps it false.
            bool _empty = false;
            if (txtName.Text.Length.Equals(0))
                if (txtLastStreet.Text.Length.Equals(0))
                    if (txtTitleCity.Text.Length.Equals(0))
                        if (txtZip.Text.Length.Equals(0))
                            _empty = true;

            // Example: typing "A" into an empty panel gives blank false against _isEmpty true, so
            // the state flips and NameSet fires; typing "B" next finds both false and raises
            // nothing.
            if (_empty != _isEmpty)
            {
                _isEmpty = _empty;
                // The state is updated even with no subscriber, so a handler attached later still
                // sees only future flips.
                if (NameSet != null)
                {
                    SearchEventArgs seva = new SearchEventArgs(_empty);
                    NameSet(this, seva);
                }
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// All four handlers route to the same check, because the blank state depends on every box,
        /// not just the one that changed.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }

        private void txtLastStreet_TextChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }

        private void txtTitleCity_TextChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }

        private void txtZip_TextChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }

        #endregion

        // Methods
        public void setLasNameFocus()
        {
            // Focuses the last-name/street box whatever Type is, unlike SetFocus.
            txtLastStreet.Focus();
        }

        public void SetFocus()
        {
            // Person puts the cursor on the last-name box; any other type puts it on the city box.
            if (_nameType == NameTypeEnum.Person)
                txtLastStreet.Focus();
            else
                txtTitleCity.Focus();
        }
    }
}
