/*
 * Shows summary counts for an attached MultiEditEntries list and offers a button that saves its
 * changed values and closes the hosting form. Setting EntriesList moves the Changed subscription
 * from the old list to the new one, and each Changed event re-runs RefreshData. The shared handler
 * delegate is created in InitializeComponents, which the constructor runs before any caller can
 * assign a list. SaveAll asks for confirmation, saves the changes, clears the list, closes the
 * parent form and reloads the dynamic profiles. Failures are shown through
 * AppSession.showErrorMessage rather than thrown.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.ProfilesManager;
using Infragistics.Win.Misc;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;


namespace TelsaVio.Client.Win.App.Controls.Profiles
{
    public class MultiEditTaskBarCTRL : AppBaseUserControl
    {

        #region private variables
        private UltraLabel valNoOfRecs;
        private UltraLabel valNoOfProfiles;
        private UltraLabel lblNoOfProfiles;
        private UltraLabel lblNoOfRecs;
        private UltraLabel valTotal;
        private UltraLabel lblTotalChanges;
        private IContainer components;
        private MultiEditEntries _list;
        private UltraButton cmdSaveClose;
        private UltraLabel lblStatistics;
        private UltraLabel lblInfo;
        private UltraLabel ultraLabel2;
        private UltraLabel lblOriginal;
        private UltraLabel ultraLabel1;
        private UltraLabel lblNewValues;
        private UltraLabel ultraLabel3;
        private UltraLabel lblClickInfo;
        /// <summary>
        /// Stored once so that the -= in the setter and in Dispose removes the same delegate that
        /// += added. It stays null in design mode, so adding and removing it then does nothing.
        /// </summary>
        private MultiEditEntries.ChangedEventHandler _listChangeEH;

        #endregion private variables


        #region Public Members
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MultiEditEntries EntriesList
        {
            get
            {
                return _list;
            }
            set
            {
                // Detach from the previous list first, so that list no longer refreshes this panel
                // after it is replaced.
                if (_list != null)
                    _list.Changed -= _listChangeEH;

                _list = value;
                // Refreshes before subscribing. With a null value RefreshData returns early, so
                // the labels keep their previous numbers.
                RefreshData();
                if (_list != null)
                    _list.Changed += _listChangeEH;
            }
        }
        #endregion Public Members

        #region CTOR

        public MultiEditTaskBarCTRL()
        {
            InitializeComponent();


            #region InitializeComponents
            InitializeComponents();
            #endregion
        }
        #endregion CTOR

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching here keeps the list from calling RefreshData on a disposed control.
                if (_list != null)
                    _list.Changed -= _listChangeEH;

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion IDisposable Members

        #region Public Methods
        public void RefreshData()
        {
            try
            {
                if (_list == null) return;
                valNoOfRecs.Text = _list.Count.ToString();
                // Each value label is placed 20 pixels right of its caption, because localized
                // caption widths vary. For example, a caption at Left 18 with width 86 puts the
                // value at 124.
                valNoOfRecs.Left = lblNoOfRecs.Left + lblNoOfRecs.Width + 20;

                valNoOfProfiles.Text = _list.ProfilesCount.ToString();
                valNoOfProfiles.Left = lblNoOfProfiles.Left + lblNoOfProfiles.Width + 20;

                valTotal.Text = _list.ChangedValuesCount.ToString();
                valTotal.Left = lblTotalChanges.Left + lblTotalChanges.Width + 20;

                // Saving only makes sense with at least one changed value, and SaveAll also
                // refuses when there are none.
                cmdSaveClose.Enabled = (_list.ChangedValuesCount > 0);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        public bool SaveAll()
        {
            try
            {

                // Returns false without a prompt when nothing changed. A null list throws here and
                // ends up in the catch, which also returns false.
                if (_list.ChangedValuesCount == 0)
                    return false;

                // Answering No returns false and leaves the list and its changes untouched.
                if (AppMessageBox.Show(
                    string.Format(LocalizeKey("msgConfirmSave", "Do you really want to ({0}) new profiles?"),
                    _list.ChangedValuesCount), "Confirmation",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                    return false;


                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                // The busy indicator wraps the save, which uses the current user's values and
                // impersonation state.
                _list.SaveChangedItems(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);

                // The list is emptied only after a successful save, so the counts reset.
                _list.Clear();

                // Requires the control to be hosted on a form; ParentForm is used without a null
                // check.
                ParentForm.Close();

                AppSession.Instance.RefreshDynamicProfiles();

                return true;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return false;
            }
        }
        #endregion Public Methods

        #region Accessory Methods
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager bookManagerResources = new System.ComponentModel.ComponentResourceManager(typeof(MultiEditTaskBarCTRL));
            this.valNoOfRecs = new Infragistics.Win.Misc.UltraLabel();
            this.valNoOfProfiles = new Infragistics.Win.Misc.UltraLabel();
            this.lblNoOfProfiles = new Infragistics.Win.Misc.UltraLabel();
            this.lblNoOfRecs = new Infragistics.Win.Misc.UltraLabel();
            this.valTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblTotalChanges = new Infragistics.Win.Misc.UltraLabel();
            this.cmdSaveClose = new Infragistics.Win.Misc.UltraButton();
            this.lblStatistics = new Infragistics.Win.Misc.UltraLabel();
            this.lblInfo = new Infragistics.Win.Misc.UltraLabel();
            this.lblOriginal = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.lblNewValues = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.lblClickInfo = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // valNoOfRecs
            this.valNoOfRecs.AutoSize = true;
            this.valNoOfRecs.Location = new System.Drawing.Point(159, 254);
            this.valNoOfRecs.Name = "valNoOfRecs";
            this.valNoOfRecs.Size = new System.Drawing.Size(11, 15);
            this.valNoOfRecs.TabIndex = 9;
            this.valNoOfRecs.Text = "0";
            // valNoOfProfiles
            this.valNoOfProfiles.AutoSize = true;
            this.valNoOfProfiles.Location = new System.Drawing.Point(159, 278);
            this.valNoOfProfiles.Name = "valNoOfProfiles";
            this.valNoOfProfiles.Size = new System.Drawing.Size(11, 15);
            this.valNoOfProfiles.TabIndex = 11;
            this.valNoOfProfiles.Text = "0";
            // lblNoOfProfiles
            this.lblNoOfProfiles.AutoSize = true;
            this.lblNoOfProfiles.Location = new System.Drawing.Point(18, 278);
            this.lblNoOfProfiles.Name = "lblNoOfProfiles";
            this.lblNoOfProfiles.Size = new System.Drawing.Size(85, 15);
            this.lblNoOfProfiles.TabIndex = 10;
            this.lblNoOfProfiles.Text = "No of profiles:";
            // lblNoOfRecs
            this.lblNoOfRecs.AutoSize = true;
            this.lblNoOfRecs.Location = new System.Drawing.Point(18, 254);
            this.lblNoOfRecs.Name = "lblNoOfRecs";
            this.lblNoOfRecs.Size = new System.Drawing.Size(86, 15);
            this.lblNoOfRecs.TabIndex = 12;
            this.lblNoOfRecs.Text = "No of records:";
            // valTotal
            this.valTotal.AutoSize = true;
            this.valTotal.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.valTotal.Location = new System.Drawing.Point(157, 310);
            this.valTotal.Name = "valTotal";
            this.valTotal.Size = new System.Drawing.Size(13, 17);
            this.valTotal.TabIndex = 14;
            this.valTotal.Text = "0";
            // lblTotalChanges
            this.lblTotalChanges.AutoSize = true;
            this.lblTotalChanges.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblTotalChanges.Location = new System.Drawing.Point(18, 310);
            this.lblTotalChanges.Name = "lblTotalChanges";
            this.lblTotalChanges.Size = new System.Drawing.Size(106, 17);
            this.lblTotalChanges.TabIndex = 13;
            this.lblTotalChanges.Text = "Total changes:";
            // cmdSaveClose
            this.cmdSaveClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSaveClose.Location = new System.Drawing.Point(18, 347);
            this.cmdSaveClose.Name = "cmdSaveClose";
            this.cmdSaveClose.Size = new System.Drawing.Size(152, 32);
            this.cmdSaveClose.TabIndex = 18;
            this.cmdSaveClose.Text = "&Save && Close";
            this.cmdSaveClose.Click += new System.EventHandler(this.cmdSave_Click);
            // lblStatistics
            this.lblStatistics.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblStatistics.Location = new System.Drawing.Point(0, 213);
            this.lblStatistics.Name = "lblStatistics";
            this.lblStatistics.Padding = new System.Drawing.Size(10, 5);
            this.lblStatistics.Size = new System.Drawing.Size(192, 32);
            this.lblStatistics.TabIndex = 19;
            this.lblStatistics.Text = "Overview:";
            // lblInfo
            this.lblInfo.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Padding = new System.Drawing.Size(10, 5);
            this.lblInfo.Size = new System.Drawing.Size(192, 32);
            this.lblInfo.TabIndex = 20;
            this.lblInfo.Text = "Information";
            // lblOriginal
            this.lblOriginal.AutoSize = true;
            this.lblOriginal.Location = new System.Drawing.Point(46, 44);
            this.lblOriginal.Name = "lblOriginal";
            this.lblOriginal.Size = new System.Drawing.Size(104, 15);
            this.lblOriginal.TabIndex = 21;
            this.lblOriginal.Text = " = original values";
            // ultraLabel2
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(164)))), ((int)(((byte)(164)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(44)))), ((int)(((byte)(44)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance5.ForeColor = System.Drawing.Color.Blue;
            this.ultraLabel2.Appearance = appearance5;
            this.ultraLabel2.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel2.Location = new System.Drawing.Point(16, 40);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(24, 24);
            this.ultraLabel2.TabIndex = 22;
            this.ultraLabel2.UseAppStyling = false;
            // ultraLabel1
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(162)))), ((int)(((byte)(232)))), ((int)(((byte)(122)))));
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(193)))), ((int)(((byte)(6)))));
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.ForeColor = System.Drawing.Color.Blue;
            this.ultraLabel1.Appearance = appearance7;
            this.ultraLabel1.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel1.Location = new System.Drawing.Point(16, 72);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(24, 24);
            this.ultraLabel1.TabIndex = 24;
            this.ultraLabel1.UseAppStyling = false;
            // lblNewValues
            this.lblNewValues.AutoSize = true;
            this.lblNewValues.Location = new System.Drawing.Point(46, 76);
            this.lblNewValues.Name = "lblNewValues";
            this.lblNewValues.Size = new System.Drawing.Size(85, 15);
            this.lblNewValues.TabIndex = 25;
            this.lblNewValues.Text = " = new values";
            // ultraLabel3
            this.ultraLabel3.Location = new System.Drawing.Point(4, 303);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(184, 35);
            this.ultraLabel3.TabIndex = 26;
            // lblClickInfo
            this.lblClickInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance8.Image = ((object)(bookManagerResources.GetObject("appearance9.Image")));
            appearance8.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.lblClickInfo.Appearance = appearance8;
            this.lblClickInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblClickInfo.Location = new System.Drawing.Point(4, 107);
            this.lblClickInfo.Name = "lblClickInfo";
            this.lblClickInfo.Size = new System.Drawing.Size(179, 95);
            this.lblClickInfo.TabIndex = 27;
            this.lblClickInfo.Text = "clicking on the column title will sort. To remove individual profile, click on th" +
    "e column title and then \'Remove\'";
            // MultiEditTaskBarCTRL
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.lblClickInfo);
            this.Controls.Add(this.lblNewValues);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.lblOriginal);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblStatistics);
            this.Controls.Add(this.cmdSaveClose);
            this.Controls.Add(this.valTotal);
            this.Controls.Add(this.lblTotalChanges);
            this.Controls.Add(this.lblNoOfRecs);
            this.Controls.Add(this.valNoOfProfiles);
            this.Controls.Add(this.lblNoOfProfiles);
            this.Controls.Add(this.valNoOfRecs);
            this.Controls.Add(this.ultraLabel3);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Name = "MultiEditTaskBarCTRL";
            this.Size = new System.Drawing.Size(192, 399);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private void InitializeComponents()
        {
            // In the designer the English default texts stay in place and no handler is created.
            if (IsDesignMode) return;
            try
            {
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                BackColor = System.Drawing.Color.Transparent;
                // The current designer text is passed as the fallback for the localization key.
                lblClickInfo.Text = LocalizeKey("lblClickInfo", lblClickInfo.Text);
                lblInfo.Text = LocalizeKey("lblInfo", lblInfo.Text);

                lblNewValues.Text = (LocalizeKey("lblNewValues", lblNewValues.Text));
                lblNoOfProfiles.Text = (LocalizeKey("lblNoOfProfiles", lblNoOfProfiles.Text));
                lblNoOfRecs.Text = (LocalizeKey("lblNoOfRecs", lblNoOfRecs.Text));
                lblOriginal.Text = (LocalizeKey("lblOriginal", lblOriginal.Text));
                lblStatistics.Text = (LocalizeKey("lblStatistics", lblStatistics.Text));
                lblTotalChanges.Text = (LocalizeKey("lblTotalChanges", lblTotalChanges.Text));
                cmdSaveClose.Text = (LocalizeKey("cmdSaveClose", cmdSaveClose.Text));


                _listChangeEH = new MultiEditEntries.ChangedEventHandler(list_Changed);

                welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        #endregion Accessory Methods

        #region EventHandlers
        private void cmdSave_Click(object sender, EventArgs e)
        {
            // The boolean result is discarded; the outcome is reported through dialogs inside
            // SaveAll.
            SaveAll();
        }
        private void list_Changed(object sender, EventArgs e)
        {
            // Keeps the counts and the button state in step with every change to the list.
            RefreshData();
        }
        #endregion EventHandlers
    }
}
