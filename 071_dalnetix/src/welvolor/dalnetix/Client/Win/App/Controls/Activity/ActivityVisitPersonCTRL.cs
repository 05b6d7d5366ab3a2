/*
 * A form control for a visit activity that lets the user pick a person from a type-ahead combo and
 * shows that person in a detail panel. Typing the first character runs a person query that
 * replaces the combo's data source. Selecting a row, or assigning Activity, rebuilds the panel's
 * PersonBO from the row's Pers_Id and Workpl_Id, or falls back to the activity's own person
 * values. updateToActivity copies the shown person back into the activity, and fails if there is
 * no person or it is new.
 */
using System.Data;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.App.Forms;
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
    public class ActivityVisitPersonCTRL : ActivityTypeBaseCTRL
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox grpPersonDetail;
        private Infragistics.Win.Misc.UltraGroupBox grpSelectPerson;
        private Infragistics.Win.UltraWinGrid.UltraCombo cmbPerson;
        private Infragistics.Win.Misc.UltraButton cmdPerson;
        private TelsaVio.Client.Win.App.Controls.PersonViewWideCTRL personDetail;

        public ActivityVisitPersonCTRL()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it reconfigures the combo, button and
            // detail panel created there.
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
                // Stored before refreshing, since updatePersonDetail returns early while _activity
                // is null.
                _activity = value;

                updatePersonDetail();
            }
        }

        private void initializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }

            this.localizeUserControlControls(this);

            // An empty placeholder schema lets localizeCombo style band 0 and lets the hidden
            // display column exist before any search runs. The placeholder lacks Pers_Id and
            // Workpl_Id; those arrive with the query result.
            DataSet ds = new DataSet();
            ds.Tables.Add("Main");
            ds.Tables[0].Columns.Add("Pers_SortName", typeof(string));
            ds.Tables[0].Columns.Add("Distr_Name", typeof(string));
            ds.Tables[0].Columns.Add("Inst_Name", typeof(string));
            ds.Tables[0].Columns.Add("Spec1_Name", typeof(string));
            ds.Tables[0].Columns.Add("Addr_SortName", typeof(string));
            ds.Tables[0].Columns.Add("Person_Institution_Address", typeof(string));
            cmbPerson.DataSource = ds;
            cmbPerson.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
            CommonGuiServices.localizeCombo(this, cmbPerson, cmbPerson.DisplayLayout.Bands[0]);
            cmbPerson.DisplayLayout.Bands[0].Columns["Person_Institution_Address"].Hidden = true;

            cmdPerson.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("add_blueback.png");

            // stylove
            WinFormStyleHelper.Instance.LoadResources(this);

            grpNote.SendToBack();

            personDetail.AutoScroll = true;
        }

        private void updatePersonDetail()
        {
            if (_activity == null)
            {
                return;
            }

            // A selected row takes priority over the activity's stored person. The casts expect
            // the result rows to carry non-null Guid values in both id columns.
            if (this.cmbPerson.SelectedRow != null)
            {
                personDetail.Person = new PersonBO((System.Guid)this.cmbPerson.SelectedRow.Cells["Pers_Id"].Value, (System.Guid)this.cmbPerson.SelectedRow.Cells["Workpl_Id"].Value);
            }
            else
            {
                personDetail.Person = _activity.getPersonValues();
            }
            personDetail.refreshData();
        }

        public override void updateFromActivity()
        {
            base.updateFromActivity();

            updatePersonDetail();
        }

        public override bool updateToActivity()
        {
            // If base validation fails, the person is never written.
            if (!base.updateToActivity())
                return false;

            // A missing or still-new person cannot be saved as the visit target.
            if (personDetail.Person == null || personDetail.Person.IsNew)
            {
                return false;
            }

            this._activity.updateActivityValues(personDetail.Person);
            // Targets are reset after the person values change, so they are rebuilt for the new
            // person.
            this._activity.ResetTargets();
            return true;
        }

        private void cmbPerson_TextChanged(object sender, System.EventArgs e)
        {
            // Only the first character triggers a query; later characters narrow the loaded rows
            // through SuggestAppend. For example, typing "N" loads every match for N, and "No"
            // does not query again. Erasing back to one character queries afresh.
            if (cmbPerson.Text.ToString().Length == 1)
            {
                bool filterPrivate = false;
                // Private persons are filtered only when the user has this setting and its value
                // is "1".
                if (AppSession.Instance.DataOwnerUser.UserSetting(UserSettingVO.KeyEnum.FilterPrivatePersonByTypedText))
                {
                    filterPrivate = AppSession.Instance.DataOwnerUser.GetUserSetting(UserSettingVO.KeyEnum.FilterPrivatePersonByTypedText).Value == "1";
                }

                //Make a call to the service and populate the combo here.
                System.String queryLetter = cmbPerson.Text.ToString();
                System.Data.DataSet ds = new System.Data.DataSet("Persons");
                ds = PersonBO.listByFirstLastNamesLetterDS(queryLetter, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, filterPrivate, this.Activity.Values.DateFrom, AppSession.Instance.FilterByTag);
                // Keying on Workpl_Id lets a person appear once per workplace.
                ds.Tables[0].PrimaryKey = new System.Data.DataColumn[] { ds.Tables[0].Columns["Workpl_Id"] };
                cmbPerson.DataSource = ds;
                // Re-run because the new data source rebuilds the band's columns.
                CommonGuiServices.localizeCombo(this, cmbPerson, cmbPerson.DisplayLayout.Bands[0]);
            }
        }

        private void cmbPerson_RowSelected(object sender, Infragistics.Win.UltraWinGrid.RowSelectedEventArgs e)
        {
            updatePersonDetail();
        }

        private void cmdDoctor_Click(object sender, System.EventArgs e)
        {
            personDetail.browsePerson();
        }

        private void cmbPerson_Click(object sender, System.EventArgs e)
        {
            // Selecting the whole text means the next keystroke replaces it and starts a new
            // one-letter query.
            cmbPerson.Textbox.SelectAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The combo displays Person_Institution_Address and yields Pers_Id as its value. Pers_Id
        /// and Workpl_Id are hidden columns.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(welvolor.dalnetix.Client.Win.App.Controls.Activity.ActivityVisitPersonCTRL));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_SortName", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_Id", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Distr_Name", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Name", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Spec1_Name", 4);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Workpl_Id", 5);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_SortName", 6);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Person_Institution_Address", 7);
            this.grpPersonDetail = new Infragistics.Win.Misc.UltraGroupBox();
            this.personDetail = new TelsaVio.Client.Win.App.Controls.PersonViewWideCTRL();
            this.grpSelectPerson = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmdPerson = new Infragistics.Win.Misc.UltraButton();
            this.cmbPerson = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.panBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPersonDetail)).BeginInit();
            this.grpPersonDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectPerson)).BeginInit();
            this.grpSelectPerson.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPerson)).BeginInit();
            this.SuspendLayout();
            // 
            // panBase
            // 
            this.panBase.Controls.Add(this.grpPersonDetail);
            this.panBase.Controls.Add(this.grpSelectPerson);
            this.panBase.Size = new System.Drawing.Size(734, 405);
            this.panBase.Controls.SetChildIndex(this.grpSelectPerson, 0);
            this.panBase.Controls.SetChildIndex(this.grpPersonDetail, 0);
            // 
            // ActivityTiming
            // 
            this.ActivityTiming.Size = new System.Drawing.Size(213, 177);
            // 
            // txtPlannedNote
            // 
            this.txtPlannedNote.Size = new System.Drawing.Size(722, 76);
            // 
            // rtfNote
            // 
            this.rtfNote.Size = new System.Drawing.Size(722, 77);
            // 
            // grpPersonDetail
            // 
            this.grpPersonDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPersonDetail.Controls.Add(this.personDetail);
            this.grpPersonDetail.Location = new System.Drawing.Point(231, 66);
            this.grpPersonDetail.Name = "grpPersonDetail";
            this.grpPersonDetail.Size = new System.Drawing.Size(500, 133);
            this.grpPersonDetail.TabIndex = 8;
            this.grpPersonDetail.Text = "Person detail";
            // 
            // personDetail
            // 
            this.personDetail.AutoScroll = true;
            this.personDetail.DisplayChangeButton = false;
            this.personDetail.DisplayRemoveButton = false;
            this.personDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personDetail.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.personDetail.IGStyleSetName = "";
            this.personDetail.Location = new System.Drawing.Point(3, 16);
            this.personDetail.Name = "personDetail";
            this.personDetail.Person = null;
            this.personDetail.Size = new System.Drawing.Size(494, 114);
            this.personDetail.TabIndex = 0;
            // 
            // grpSelectPerson
            //
            this.grpSelectPerson.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSelectPerson.Controls.Add(this.cmdPerson);
            this.grpSelectPerson.Controls.Add(this.cmbPerson);
            this.grpSelectPerson.Location = new System.Drawing.Point(231, 3);
            this.grpSelectPerson.Name = "grpSelectPerson";
            this.grpSelectPerson.Size = new System.Drawing.Size(500, 57);
            this.grpSelectPerson.TabIndex = 0;
            this.grpSelectPerson.Text = "Select person";
            // 
            // cmdPerson
            // 
            this.cmdPerson.Anchor = System.Windows.Forms.AnchorStyles.Right;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdPerson.Appearance = appearance1;
            this.cmdPerson.Location = new System.Drawing.Point(392, 18);
            this.cmdPerson.Name = "cmdPerson";
            this.cmdPerson.Padding = new System.Drawing.Size(5, 0);
            this.cmdPerson.Size = new System.Drawing.Size(102, 26);
            this.cmdPerson.TabIndex = 1;
            this.cmdPerson.Text = "Person";
            this.cmdPerson.Click += new System.EventHandler(this.cmdDoctor_Click);
            // 
            // cmbPerson
            // 
            this.cmbPerson.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPerson.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Hidden = true;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8});
            this.cmbPerson.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.cmbPerson.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbPerson.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.cmbPerson.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbPerson.DisplayLayout.MaxColScrollRegions = 1;
            this.cmbPerson.DisplayLayout.MaxRowScrollRegions = 1;
            this.cmbPerson.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbPerson.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbPerson.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.cmbPerson.DisplayLayout.Override.CellPadding = 0;
            this.cmbPerson.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.cmbPerson.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.cmbPerson.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.cmbPerson.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.cmbPerson.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.cmbPerson.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.cmbPerson.DisplayMember = "Person_Institution_Address";
            this.cmbPerson.Location = new System.Drawing.Point(7, 20);
            this.cmbPerson.Name = "cmbPerson";
            this.cmbPerson.Size = new System.Drawing.Size(379, 26);
            this.cmbPerson.TabIndex = 0;
            this.cmbPerson.ValueMember = "Pers_Id";
            this.cmbPerson.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.cmbPerson_RowSelected);
            this.cmbPerson.Click += new System.EventHandler(this.cmbPerson_Click);
            this.cmbPerson.TextChanged += new System.EventHandler(this.cmbPerson_TextChanged);
            // 
            // ActivityVisitPersonCTRL
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ActivityVisitPersonCTRL";
            this.Size = new System.Drawing.Size(734, 405);
            this.panBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPersonDetail)).EndInit();
            this.grpPersonDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectPerson)).EndInit();
            this.grpSelectPerson.ResumeLayout(false);
            this.grpSelectPerson.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPerson)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
