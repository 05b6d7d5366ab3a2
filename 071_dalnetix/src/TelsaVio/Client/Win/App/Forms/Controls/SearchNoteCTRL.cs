/*
 * Provides a note panel with a multiline text box, a clear button and two check boxes, Show notes
 * and Search notes, whose state and captions the host reads and sets through properties. The group
 * title follows Type: visit, person or institution notes. Outside design mode, the title comes
 * from the localization helper. Changes to the note text go through FireNoteSet, which raises
 * NoteSet only when the text switches between blank and non-blank; typing, the clear button, Reset
 * and the NoteText setter all feed that one check.
 */
#region Using directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reactive.Disposables;
using Infragistics.Win;

using ReactiveUI;
using Common = Seltevan.Common;
using dalnetix.Client.Win.SharedResources;
#endregion

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    /// <summary>
    /// Summary description for SearchNote.
    /// </summary>
    public class SearchNoteCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        private Infragistics.Win.Misc.UltraButton cmdClear;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowNote;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSearch;
        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtNote;

        public delegate void NoteSetDlg(object sender, EventArgs e);

        /// <summary>
        /// The argument is a SearchEventArgs built from whether the note is blank; the check boxes
        /// never raise this event.
        /// </summary>
        public event NoteSetDlg NoteSet;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Defaults to Visit, which matches the visit-notes key used in InitializeComponents,
        /// although the designer title reads "Person notes".
        /// </summary>
        private NoteTypeEnum _noteType = NoteTypeEnum.Visit;

        public SearchNoteCTRL()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent so that the controls exist and their designer
            // captions can be passed to the localization lookup.
            InitializeComponents();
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.grpBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkShowNote = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkSearch = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdClear = new Infragistics.Win.Misc.UltraButton();
            this.txtNote = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNote)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Controls.Add(this.chkShowNote);
            this.grpBox.Controls.Add(this.chkSearch);
            this.grpBox.Controls.Add(this.cmdClear);
            this.grpBox.Controls.Add(this.txtNote);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(221, 107);
            this.grpBox.TabIndex = 1;
            this.grpBox.Text = "Person notes";
            // 
            // chkShowNote
            // 
            this.chkShowNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowNote.Location = new System.Drawing.Point(7, 67);
            this.chkShowNote.Name = "chkShowNote";
            this.chkShowNote.Size = new System.Drawing.Size(211, 16);
            this.chkShowNote.TabIndex = 4;
            this.chkShowNote.Text = "Show notes";
            // 
            // chkSearch
            // 
            this.chkSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkSearch.Location = new System.Drawing.Point(7, 86);
            this.chkSearch.Name = "chkSearch";
            this.chkSearch.Size = new System.Drawing.Size(211, 16);
            this.chkSearch.TabIndex = 5;
            this.chkSearch.Text = "Search notes";
            // 
            // cmdClear
            // 
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdClear.Appearance = appearance1;
            this.cmdClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClear.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdClear.Location = new System.Drawing.Point(191, 16);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(22, 22);
            this.cmdClear.TabIndex = 3;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // txtNote
            // 
            this.txtNote.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNote.Location = new System.Drawing.Point(7, 17);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.Size = new System.Drawing.Size(180, 83);
            this.txtNote.TabIndex = 2;
            this.txtNote.TextChanged += new System.EventHandler(this.txtNote_TextChanged);
            // 
            // SearchNoteCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchNoteCTRL";
            this.Size = new System.Drawing.Size(222, 108);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.grpBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNote)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Event handlers

        private void txtNote_TextChanged(object sender, EventArgs e)
        {
            FireNoteSet();
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            // Clearing goes through Reset, so the button and the host share one path to an empty
            // note.
            Reset();
        }


        #endregion

        public void Reset()
        {
            // Any resulting text change goes through txtNote_TextChanged into FireNoteSet, so a
            // cleared non-blank note raises NoteSet with true.
            txtNote.Clear();
        }

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string NoteText
        {
            get
            {
                return txtNote.Text;
            }
            set
            {
                txtNote.Text = value;
                // The explicit call cannot raise twice: if TextChanged already ran FireNoteSet,
                // _isEmpty is up to date and this call finds no change.
                FireNoteSet();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SearchText
        {
            get
            {
                // This is the caption of the Search notes check box, not a search string.
                return chkSearch.Text;
            }
            set
            {
                chkSearch.Text = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NoteTypeEnum Type
        {
            get
            {
                return _noteType;
            }
            set
            {
                _noteType = value;
                // Visit and PersProfile get their own titles; any other value gets the institution
                // title.
                if(_noteType == NoteTypeEnum.Visit)
                {
                    // Design-time titles are fixed English literals; at run time, each branch uses
                    // its own resource key.
                    if (DesignMode)
                        grpBox.Text = "Visit notes";
                    else
                        grpBox.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "grpBoxVisitNote", grpBox.Text);
                }
                else
                    if(_noteType == NoteTypeEnum.PersProfile)
                {
                    if (DesignMode)
                        grpBox.Text = "Person notes";
                    else
                        grpBox.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "grpBoxPersProf", grpBox.Text);
                }
                else
                {
                    if (DesignMode)
                        grpBox.Text = "Institution notes";
                    else
                        grpBox.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "grpBoxInstProf", grpBox.Text);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SearchVisible
        {
            get
            {
                // Hides only the check box; SearchChecked still reads and writes its checked state
                // while it is hidden.
                return chkSearch.Visible;
            }
            set
            {
                chkSearch.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SearchChecked
        {
            get
            {
                return chkSearch.Checked;
            }
            set
            {
                chkSearch.Checked = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowChecked
        {
            get
            {
                return chkShowNote.Checked;
            }
            set
            {
                chkShowNote.Checked = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowVisible
        {
            get
            {
                return chkShowNote.Visible;
            }
            set
            {
                chkShowNote.Visible = value;
            }
        }

        #endregion

        #region Private methods

        private void InitializeComponents()
        {
            // Returns early under the designer, so the clear button shows no image there and
            // captions stay as designed.
            if (IsDesignMode) return;
            grpBox.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "grpBoxVisitNote", grpBox.Text);
            chkShowNote.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "chkShowNote", chkShowNote.Text);
            chkSearch.Text = Common.Utils.LocalizationHelper.Instance.getResString(this, "chkSearch", chkSearch.Text);
            // The clear button has no text, so this image is its only visible content at run time.
            cmdClear.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
        }

        /// <summary>
        /// Starts true to match the empty note box, so the first character typed raises NoteSet
        /// with false.
        /// </summary>
        private bool _isEmpty = true;

        private void FireNoteSet()
        {
            // Only the note text counts; the two check boxes do not affect the blank flag.
            bool _empty = txtNote.Text.Length.Equals(0);
            // Example: typing "x" into an empty note flips false against true and raises NoteSet;
            // deleting that one character flips back and raises it with true.
            if (_empty != _isEmpty)
            {
                _isEmpty = _empty;
                if (NoteSet != null)
                {
                    SearchEventArgs seva = new SearchEventArgs(_empty);
                    NoteSet(this, seva);
                }
            }
        }
        #endregion
    }
}
