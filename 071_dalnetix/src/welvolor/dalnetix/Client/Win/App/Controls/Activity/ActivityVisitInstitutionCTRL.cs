/*
 * Picks the institution for a visit activity and shows it in an embedded detail view. Typing the
 * first letter in the combo loads matching institutions for the data owner, the activity's start
 * date and the session tag filter. Selecting a row puts a new InstitutionBO built from the row's
 * Inst_Id into the detail view; with no row selected, the view shows the institution stored on the
 * activity. Setting Activity or calling updateFromActivity refreshes the view. updateToActivity
 * writes the shown institution back only when there is one and it is not new.
 */
using System.Data;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using welvolor.Common.Utils;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    /// <summary>
    /// Detail of an institution visit: the institution is picked by typing its first letter
    /// (or browsed for) and shown below; saving writes it into the activity.
    /// </summary>
    public class ActivityVisitInstitutionCTRL : ActivityTypeBaseCTRL
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox grpInstitutionDetail;
        private Infragistics.Win.Misc.UltraGroupBox grpSelectInstitution;
        private Infragistics.Win.UltraWinGrid.UltraCombo cmbInstitution;
        private Infragistics.Win.Misc.UltraButton cmdInstitution;
        private TelsaVio.Client.Win.App.Controls.InstitutionViewWideCTRL institutionDetail;

        public ActivityVisitInstitutionCTRL()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it configures the combo, button and detail
            // view created there.
            initializeComponents();
        }

        public override ActivityBO Activity
        {
            get
            {
                return _activity;
            }
            set
            {
                _activity = value;
                // Assigning null leaves the detail view showing whatever it showed before.
                updateInstitutionDetail();
            }
        }

        private void initializeComponents()
        {
            // In the designer the session, resources and localization are not available, so setup
            // stops here.
            if (IsDesignMode)
            {
                return;
            }

            this.localizeUserControlControls(this);

            // Placeholder table so the combo has a band before the first lookup.
            DataSet ds = new DataSet();
            // The column names match the designer's ValueMember (Inst_Id) and DisplayMember
            // (Inst_Name), so the Inst_Id column hidden below exists before any lookup.
            ds.Tables.Add("Main");
            ds.Tables[0].Columns.Add("Inst_Id", typeof(System.Guid));
            ds.Tables[0].Columns.Add("Inst_Name", typeof(string));
            cmbInstitution.DataSource = ds;
            cmbInstitution.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
            CommonGuiServices.localizeCombo(this, cmbInstitution, cmbInstitution.DisplayLayout.Bands[0]);
            cmbInstitution.DisplayLayout.Bands[0].Columns["Inst_Id"].Hidden = true;

            cmdInstitution.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("add_blueback.png");

            WinFormStyleHelper.Instance.LoadResources(this);

            grpNote.SendToBack();

            institutionDetail.AutoScroll = true;
        }

        private void updateInstitutionDetail()
        {
            if (_activity == null)
            {
                return;
            }

            // A picked row wins over the institution stored on the activity.
            if (this.cmbInstitution.SelectedRow != null)
            {
                // The cast expects Inst_Id to hold a non-null Guid; the combo's rows always come
                // from the lookup or the empty placeholder table.
                institutionDetail.Institution = new InstitutionBO((System.Guid)this.cmbInstitution.SelectedRow.Cells["Inst_Id"].Value);
            }
            else
            {
                institutionDetail.Institution = _activity.getInstitutionValues();
            }
            // The view is refreshed after either assignment so it shows the institution just set.
            institutionDetail.refreshData();
        }

        public override void updateFromActivity()
        {
            base.updateFromActivity();

            updateInstitutionDetail();
        }

        public override bool updateToActivity()
        {
            // Base validation runs first, so its failure returns false before the institution is
            // checked.
            if (!base.updateToActivity())
                return false;

            // Without a saved institution the visit can't be stored.
            if (institutionDetail.Institution == null || institutionDetail.Institution.IsNew)
            {
                return false;
            }

            // Reached only with a saved institution, which is then copied into the activity before
            // the targets are reset.
            this._activity.updateActivityValues(institutionDetail.Institution);
            this._activity.ResetTargets();
            return true;
        }

        private void cmbInstitution_TextChanged(object sender, System.EventArgs e)
        {
            // The lookup runs on the first typed letter; further letters filter the loaded rows.
            if (cmbInstitution.Text.Length == 1)
            {
                // Example: typing "S" loads the institutions starting with S, and typing "St" then
                // only filters those rows. Deleting back to one letter runs the lookup again. The
                // query reads Activity.Values.DateFrom, so the activity must be assigned before
                // the user types.
                DataSet ds = InstitutionBO.listByFirstNamesLetterDS(cmbInstitution.Text, AppSession.Instance.DataOwnerUser.Values.Person.Id,
                    AppSession.Instance.DataOwnerUser.Values.Id, false, this.Activity.Values.DateFrom, AppSession.Instance.FilterByTag);
                // Keying the table on Inst_Id lets rows be found by the ValueMember.
                ds.Tables[0].PrimaryKey = new DataColumn[] { ds.Tables[0].Columns["Inst_Id"] };
                cmbInstitution.DataSource = ds;
                CommonGuiServices.localizeCombo(this, cmbInstitution, cmbInstitution.DisplayLayout.Bands[0]);
                // The returned table's columns come from the lookup, unlike the placeholder table,
                // so the column is hidden only if it is present.
                if (cmbInstitution.DisplayLayout.Bands[0].Columns.Exists("Inst_Id"))
                    cmbInstitution.DisplayLayout.Bands[0].Columns["Inst_Id"].Hidden = true;
            }
        }

        private void cmbInstitution_RowSelected(object sender, Infragistics.Win.UltraWinGrid.RowSelectedEventArgs e)
        {
            // A picked row takes precedence, so every new selection replaces what the detail view
            // shows.
            updateInstitutionDetail();
        }

        private void cmdInstitution_Click(object sender, System.EventArgs e)
        {
            institutionDetail.browseInstitution();
        }

        private void cmbInstitution_Click(object sender, System.EventArgs e)
        {
            // With all text selected, the next keystroke replaces it and leaves one character,
            // which starts a fresh lookup.
            cmbInstitution.Textbox.SelectAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.grpInstitutionDetail = new Infragistics.Win.Misc.UltraGroupBox();
            this.institutionDetail = new TelsaVio.Client.Win.App.Controls.InstitutionViewWideCTRL();
            this.grpSelectInstitution = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmdInstitution = new Infragistics.Win.Misc.UltraButton();
            this.cmbInstitution = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.panBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpInstitutionDetail)).BeginInit();
            this.grpInstitutionDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectInstitution)).BeginInit();
            this.grpSelectInstitution.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbInstitution)).BeginInit();
            this.SuspendLayout();
            // 
            // panBase
            // 
            this.panBase.Controls.Add(this.grpInstitutionDetail);
            this.panBase.Controls.Add(this.grpSelectInstitution);
            this.panBase.Size = new System.Drawing.Size(734, 405);
            this.panBase.Controls.SetChildIndex(this.grpSelectInstitution, 0);
            this.panBase.Controls.SetChildIndex(this.grpInstitutionDetail, 0);
            // 
            // grpInstitutionDetail
            // 
            this.grpInstitutionDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpInstitutionDetail.Controls.Add(this.institutionDetail);
            this.grpInstitutionDetail.Location = new System.Drawing.Point(231, 66);
            this.grpInstitutionDetail.Name = "grpInstitutionDetail";
            this.grpInstitutionDetail.Size = new System.Drawing.Size(500, 133);
            this.grpInstitutionDetail.TabIndex = 8;
            this.grpInstitutionDetail.Text = "Institution detail";
            // 
            // institutionDetail
            // 
            this.institutionDetail.AutoScroll = true;
            this.institutionDetail.DisplayChangeButton = false;
            this.institutionDetail.DisplayRemoveButton = false;
            this.institutionDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.institutionDetail.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.institutionDetail.Location = new System.Drawing.Point(3, 16);
            this.institutionDetail.Name = "institutionDetail";
            this.institutionDetail.Size = new System.Drawing.Size(494, 114);
            this.institutionDetail.TabIndex = 0;
            // 
            // grpSelectInstitution
            // 
            this.grpSelectInstitution.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSelectInstitution.Controls.Add(this.cmdInstitution);
            this.grpSelectInstitution.Controls.Add(this.cmbInstitution);
            this.grpSelectInstitution.Location = new System.Drawing.Point(231, 3);
            this.grpSelectInstitution.Name = "grpSelectInstitution";
            this.grpSelectInstitution.Size = new System.Drawing.Size(500, 57);
            this.grpSelectInstitution.TabIndex = 0;
            this.grpSelectInstitution.Text = "Select institution";
            // 
            // cmdInstitution
            // 
            this.cmdInstitution.Anchor = System.Windows.Forms.AnchorStyles.Right;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdInstitution.Appearance = appearance1;
            this.cmdInstitution.Location = new System.Drawing.Point(392, 18);
            this.cmdInstitution.Name = "cmdInstitution";
            this.cmdInstitution.Padding = new System.Drawing.Size(5, 0);
            this.cmdInstitution.Size = new System.Drawing.Size(102, 26);
            this.cmdInstitution.TabIndex = 1;
            this.cmdInstitution.Text = "Institution";
            this.cmdInstitution.Click += new System.EventHandler(this.cmdInstitution_Click);
            // 
            // cmbInstitution
            // 
            this.cmbInstitution.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInstitution.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.cmbInstitution.DisplayMember = "Inst_Name";
            this.cmbInstitution.Location = new System.Drawing.Point(7, 20);
            this.cmbInstitution.Name = "cmbInstitution";
            this.cmbInstitution.Size = new System.Drawing.Size(379, 26);
            this.cmbInstitution.TabIndex = 0;
            this.cmbInstitution.ValueMember = "Inst_Id";
            this.cmbInstitution.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.cmbInstitution_RowSelected);
            this.cmbInstitution.Click += new System.EventHandler(this.cmbInstitution_Click);
            this.cmbInstitution.TextChanged += new System.EventHandler(this.cmbInstitution_TextChanged);
            // 
            // ActivityVisitInstitutionCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ActivityVisitInstitutionCTRL";
            this.Size = new System.Drawing.Size(734, 405);
            this.panBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpInstitutionDetail)).EndInit();
            this.grpInstitutionDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectInstitution)).EndInit();
            this.grpSelectInstitution.ResumeLayout(false);
            this.grpSelectInstitution.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbInstitution)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
