/*
 * Shows one user's details as label and value pairs in a four-column table, with the user's photo
 * beside them. refreshData empties the table, then loadUserInfo loads the user and person records,
 * sets the photo and adds the user rows, and loadPublicUserProfiles appends one row per profile
 * value. Each getInfoRow call adds two controls to tlpDetails, which fill its cells in order, so
 * two pairs share each table row. Email values become links that open a mailto address when
 * clicked.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Values;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinToolTip;
using welvolor.Common.Utils;
using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls.Listers {
  public class UserListerViewCTRL : AppBaseUserControl {
    public UserListerViewCTRL() {
      this.InitializeComponent();
      // Runs after the designer setup so that localized texts and styles replace the designer
      // defaults.
      this.InitializeComponents();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UserBO User {
      get { return this._userBO; }
      set { this._userBO = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<UserProfileValueVO> PublicUPVlist { get; set; }
    private ArrayList _wpList = new ArrayList();
    /// <summary>
    /// Starts as an empty UserBO, so the null check in loadUserInfo is reached only when User has
    /// been set to null.
    /// </summary>
    private UserBO _userBO = new UserBO();

    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Changes only the RowStyles already in the collection, which the designer sets up as five, to
    /// a fixed height of 23.
    /// </summary>
    public void resizeUserListerViewCTRL() {
      tlpDetails.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      tlpDetails.AutoSize = true;

      foreach (RowStyle style in this.tlpDetails.RowStyles) {
        style.SizeType = SizeType.Absolute;
        style.Height = 23f;
      }
    }
    /// <summary>
    /// Adds rows in a fixed order, full name first; the table must already be empty, which
    /// refreshData ensures.
    /// </summary>
    private void loadUserInfo() {
      if (this._userBO == null) {
        return;
      }

      this._userBO.ensureLoaded(true, true);
      PersonBO personBO = new PersonBO(this._userBO.Values.Person);
      personBO.ensureLoadedDeactivated();

      // The image is replaced when photo bytes exist. A user without a photo gets an empty image.
      if (this._userBO.Values.Details?.Photo?.Data?.Length > 0) {
        using (MemoryStream memoryStream = new MemoryStream(this._userBO.Values.Details.Photo.Data)) {
          this.picBoxUserPhoto.Image = new Bitmap(memoryStream);
        }
      } else {
        this.picBoxUserPhoto.Image = null;
      }

      // The full name row is added before the setting check, so it is shown even when every later
      // row is skipped.
      this.getInfoRow(this.LocalizeKey("txtFullName", "Full name"), personBO.Values.PrintName);

      // A missing setting yields null, which is not "1", so only the full name row and photo are
      // shown.
      if (!(SystemInfoBO.findValue("SHOW_ORIGINAL_USER_DETAILS")?.Value == "1")) {
        return;
      }

      this.getInfoRow(this.LocalizeKey("txtLoginName", "Login name"), this._userBO.Values.LoginName);
      if (AppSession.Instance.SystemInfo.Values.ORG_STRUCT_ShowPersonType) {
        // Falls back to an empty value when the person or its type is missing.
        this.getInfoRow(this.LocalizeKey("txtUserType", "User type"),
          ((this._userBO.Values.Person == null) || (this._userBO.Values.Person.Type == null)) ? "" :
            this._userBO.Values.Person.Type.DisplayName);
      }
      this.getInfoRow(this.LocalizeKey("txtOrgUnit", "Org unit"), personBO.Values.OrgUnits_DisplayName);
      // Passing true asks for a link; an empty or null email still gets a plain label.
      this.getInfoRow(this.LocalizeKey("txtEmail", "Email"), this._userBO.Values.Email, true);
      this.getInfoRow(this.LocalizeKey("txtCreatedTime", "Created time"), personBO.Values.CreatedDate.ToShortDateString());

      // Car licence and personal number both need Details; car licence is also gated by its own
      // setting.
      if (this._userBO.Values.Details != null) {
        if (AppSession.Instance.SystemInfo.Values.ORG_STRUCT_ShowCarLicence) {
          this.getInfoRow(this.LocalizeKey("txtCarLicenceNumber", "Car licence number"),
              this._userBO.Values.Details.CarLicenceNo);
        }
        this.getInfoRow(this.LocalizeKey("txtPersonNumber", "Personal number"), this._userBO.Values.Details.PersonalNo);
      }
      this.getInfoRow(this.LocalizeKey("txtPhoneNo", "Phone No"), this._userBO.Values.Phone);

      this.tlpDetails.ResumeDrawing();
      this.tlpDetails.PerformLayout();
    }
    private void getInfoRow(string pLabel, string pValue) {
      this.getInfoRow(pLabel, pValue, false);
    }
    /// <summary>
    /// The bold label is docked right, so it sits against its value cell; the value control goes
    /// into the next cell.
    /// </summary>
    private void getInfoRow(string pLabel, string pValue, bool linkLabel) {
      UltraLabel lblInfoLabel = new UltraLabel();
      lblInfoLabel.AutoSize = true;
      lblInfoLabel.Text = pLabel + " : ";
      Font lblUserNameFont = new Font(lblInfoLabel.Font.FontFamily, 10, FontStyle.Bold);
      lblInfoLabel.Font = lblUserNameFont;
      lblInfoLabel.Dock = DockStyle.Right;
      lblInfoLabel.StyleSetName = grpPropertyGridDockArea.StyleSetName;
      tlpDetails.Controls.Add(lblInfoLabel);

      // Only a non-empty value becomes a link, so empty emails never get a click handler.
      if (linkLabel && ((pValue != null) && (pValue.Length > 0))) {
        UltraFormattedLinkLabel lblInfoLinkValue = new UltraFormattedLinkLabel();
        lblInfoLinkValue.Dock = DockStyle.Fill;
        lblInfoLinkValue.AutoSize = true;
        lblInfoLinkValue.StyleSetName = grpPropertyGridDockArea.StyleSetName;
        // The raw value fills the title, href and text of the markup; Tag keeps it unformatted for
        // the click handler.
        lblInfoLinkValue.Value = "<a" + " title=\"" + pValue + "\" href=\"" + pValue + "\">" + pValue + "</a>";
        lblInfoLinkValue.Tag = pValue;
        lblInfoLinkValue.LinkClicked += this.lblInfoLinkValue_LinkClicked;

        tlpDetails.Controls.Add(lblInfoLinkValue);
      } else {
        UltraLabel lblInfoValue = new UltraLabel();
        lblInfoValue.Size = new System.Drawing.Size(200, 17);

        Font valueFont = new Font(lblInfoLabel.Font.FontFamily, 10, FontStyle.Regular);
        lblInfoValue.Font = valueFont;
        lblInfoValue.Text = pValue != null ? pValue : "";
        lblInfoValue.StyleSetName = this.grpPropertyGridDockArea.StyleSetName;
        tlpDetails.Controls.Add(lblInfoValue);

        // Dividing the measured width by the 200-pixel label width with integers gives the number
        // of extra lines needed.
        SizeF controlSize = TextRenderer.MeasureText(pValue != null ? pValue : "", valueFont, lblInfoValue.Size);
        // Example: text measuring 450 pixels gives 450 / 200 = 2, so the height is 17 + 2 * 15 =
        // 47; the largest height here is 17 + 3 * 15 = 62.
        if (((int)controlSize.Width / lblInfoValue.Size.Width) <= 3) {
          lblInfoValue.Height = 17 + (((int)controlSize.Width / lblInfoValue.Size.Width) * 15);
        } else {
          // Text measuring 800 pixels or more is capped at the same 62 pixels, and the full value
          // is put in a tooltip instead.
          lblInfoValue.Height = 62;
          ttManager.SetUltraToolTip(lblInfoValue, new UltraToolTipInfo(pValue != null ? pValue : "",
            Infragistics.Win.ToolTipImage.Info, "", Infragistics.Win.DefaultableBoolean.True));
        }
      }
    }

    /// <summary>
    /// Clearing first keeps repeated refreshes from piling up rows; any failure is shown through
    /// AppSession.showErrorMessage rather than thrown to the caller.
    /// </summary>
    public void refreshData() {
      try {
        tlpDetails.Controls.Clear();

        loadUserInfo();
        loadPublicUserProfiles();
      } catch (Exception ex) {
        AppSession.showErrorMessage(ex);
      }
    }
    private bool isPersonInArray(PersonBO pPerson) {
      return (!this.getPersonArrayIndex(pPerson).Equals(-1));
    }
    /// <summary>
    /// Linear search for a workplace whose person ID matches and whose own ID matches the person's
    /// workplace; a person without a workplace always gives -1.
    /// </summary>
    private int getPersonArrayIndex(PersonBO pPerson) {
      foreach (WorkplaceVO tempwpVO in this._wpList) {
        if (tempwpVO.Person.IsIdEqual(pPerson.Values) && (pPerson.Workplace != null) && tempwpVO.IsIdEqual(pPerson.Workplace.Values)) {
          return this._wpList.IndexOf(tempwpVO);
        }
      }
      return -1;
    }
    /// <summary>
    /// A null or empty list adds nothing; otherwise each item name and display value becomes a
    /// plain row after the user rows.
    /// </summary>
    private void loadPublicUserProfiles() {
      if (this.PublicUPVlist == null || this.PublicUPVlist.Count == 0) {
        return;
      }
      foreach (UserProfileValueVO tempvo in this.PublicUPVlist) {
        this.getInfoRow(tempvo.UPItem.Name, tempvo.DisplayValue);
      }

    }

    #region Event Arguments
    public class WorkplaceChangeRequestedEventArgs : EventArgs {
      private WorkplaceVO _workplace;
      public WorkplaceVO Workplace { get { return this._workplace; } }

      public WorkplaceChangeRequestedEventArgs(WorkplaceVO pWorkplace) {
        this._workplace = pWorkplace;
      }
    }
    #endregion Event Arguments

    #region Message handlers
    public delegate void WorkplaceChangeRequestedEventHandler(object sender, WorkplaceChangeRequestedEventArgs e);

    public event WorkplaceChangeRequestedEventHandler OnWorkplaceChangeRequestedMessageHandler;

    /// <summary>
    /// Raises the event only when at least one handler is attached.
    /// </summary>
    protected void OnWorkplaceChangeRequested(WorkplaceChangeRequestedEventArgs e) {
      if (this.OnWorkplaceChangeRequestedMessageHandler != null) {
        this.OnWorkplaceChangeRequestedMessageHandler(this, e);
      }
    }
    #endregion Message handlers

    #region component initialization

    private System.ComponentModel.IContainer components;
    private UltraLabel lblUserCard;
    private UltraGroupBox grpPropertyGridDockArea;
    private DataTable dtBaseInfo;
    private DataColumn dataColumn1;
    private DataColumn dataColumn2;
    private DataColumn dataColumn3;
    private DataColumn dataColumn4;
    private DataTable dtEnhanceInfo;
    private DataColumn dataColumn5;
    private DataColumn dataColumn6;
    private DataSet dsUserInfo;
    private DataColumn dataColumn7;
    private DataColumn dataColumn8;
    private DataColumn dataColumn9;
    private DataColumn dataColumn10;
    private DataColumn dataColumn11;
    private System.Windows.Forms.PictureBox picBoxUserPhoto;
    private UltraGroupBox grpPhoto;
    private ImprovedTableLayoutPanelCTRL tlpDetails;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panUPdetails;
    private welvolor.dalnetix.Client.Win.App.Controls.Profiles.UserProfilesItemListCTRL userProfilesItemListCTRL1;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox picBoxBasic;
    private ImprovedPanelCTRL panRight;
    private UltraToolTipManager ttManager;
    #endregion component initialization

    /// <summary>
    /// Places the title label and image at the left, the details table inside
    /// grpPropertyGridDockArea, which is capped at 850 by 180, and the photo group docked to the
    /// right.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserListerViewCTRL));
      this.ttManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
      this.lblUserCard = new Infragistics.Win.Misc.UltraLabel();
      this.grpPropertyGridDockArea = new Infragistics.Win.Misc.UltraGroupBox();
      this.tlpDetails = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL();
      this.panRight = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
      this.grpPhoto = new Infragistics.Win.Misc.UltraGroupBox();
      this.picBoxUserPhoto = new System.Windows.Forms.PictureBox();
      this.dsUserInfo = new System.Data.DataSet();
      this.dtBaseInfo = new System.Data.DataTable();
      this.dataColumn1 = new System.Data.DataColumn();
      this.dataColumn2 = new System.Data.DataColumn();
      this.dataColumn3 = new System.Data.DataColumn();
      this.dataColumn4 = new System.Data.DataColumn();
      this.dataColumn7 = new System.Data.DataColumn();
      this.dataColumn8 = new System.Data.DataColumn();
      this.dataColumn9 = new System.Data.DataColumn();
      this.dataColumn10 = new System.Data.DataColumn();
      this.dataColumn11 = new System.Data.DataColumn();
      this.dtEnhanceInfo = new System.Data.DataTable();
      this.dataColumn5 = new System.Data.DataColumn();
      this.dataColumn6 = new System.Data.DataColumn();
      this.panUPdetails = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
      this.picBoxBasic = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.grpPropertyGridDockArea)).BeginInit();
      this.grpPropertyGridDockArea.SuspendLayout();
      this.panRight.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grpPhoto)).BeginInit();
      this.grpPhoto.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picBoxUserPhoto)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dsUserInfo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtBaseInfo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtEnhanceInfo)).BeginInit();
      this.SuspendLayout();
      // 
      // lblUserCard
      // 
      appearance5.FontData.SizeInPoints = 14F;
      this.lblUserCard.Appearance = appearance5;
      this.lblUserCard.Location = new System.Drawing.Point(70, 29);
      this.lblUserCard.Name = "lblUserCard";
      this.lblUserCard.Size = new System.Drawing.Size(165, 64);
      this.lblUserCard.TabIndex = 58;
      this.lblUserCard.Text = "User card";
      // 
      // grpPropertyGridDockArea
      // 
      this.grpPropertyGridDockArea.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      appearance1.BackColor = System.Drawing.Color.Transparent;
      this.grpPropertyGridDockArea.Appearance = appearance1;
      this.grpPropertyGridDockArea.Controls.Add(this.tlpDetails);
      this.grpPropertyGridDockArea.Location = new System.Drawing.Point(221, 0);
      this.grpPropertyGridDockArea.MaximumSize = new System.Drawing.Size(850, 180);
      this.grpPropertyGridDockArea.Name = "grpPropertyGridDockArea";
      this.grpPropertyGridDockArea.Size = new System.Drawing.Size(548, 180);
      this.grpPropertyGridDockArea.TabIndex = 59;
      // 
      // tlpDetails
      // 
      this.tlpDetails.AutoScroll = true;
      this.tlpDetails.ColumnCount = 4;
      this.tlpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpDetails.Location = new System.Drawing.Point(3, 0);
      this.tlpDetails.Margin = new System.Windows.Forms.Padding(10, 10, 10, 10);
      this.tlpDetails.Name = "tlpDetails";
      this.tlpDetails.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
      this.tlpDetails.RowCount = 5;
      this.tlpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpDetails.Size = new System.Drawing.Size(542, 177);
      this.tlpDetails.TabIndex = 3;
      // 
      // panRight
      // 
      this.panRight.BackColor = System.Drawing.Color.Transparent;
      this.panRight.Controls.Add(this.grpPhoto);
      this.panRight.Dock = System.Windows.Forms.DockStyle.Right;
      this.panRight.Location = new System.Drawing.Point(772, 0);
      this.panRight.Name = "panRight";
      this.panRight.Size = new System.Drawing.Size(133, 182);
      this.panRight.TabIndex = 4;
      // 
      // grpPhoto
      // 
      appearance2.BackColor = System.Drawing.Color.Transparent;
      this.grpPhoto.Appearance = appearance2;
      this.grpPhoto.Controls.Add(this.picBoxUserPhoto);
      this.grpPhoto.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpPhoto.Location = new System.Drawing.Point(0, 0);
      this.grpPhoto.Name = "grpPhoto";
      this.grpPhoto.Size = new System.Drawing.Size(133, 149);
      this.grpPhoto.TabIndex = 1;
      this.grpPhoto.Text = "Photo";
      // 
      // picBoxUserPhoto
      // 
      this.picBoxUserPhoto.Dock = System.Windows.Forms.DockStyle.Fill;
      this.picBoxUserPhoto.Location = new System.Drawing.Point(3, 16);
      this.picBoxUserPhoto.Name = "picBoxUserPhoto";
      this.picBoxUserPhoto.Size = new System.Drawing.Size(127, 130);
      this.picBoxUserPhoto.TabIndex = 0;
      this.picBoxUserPhoto.TabStop = false;
      // 
      // dsUserInfo
      // 
      this.dsUserInfo.DataSetName = "NewDataSet";
      this.dsUserInfo.Locale = new System.Globalization.CultureInfo("cs-CZ");
      this.dsUserInfo.Relations.AddRange(new System.Data.DataRelation[] {
            new System.Data.DataRelation("Relation1", "dtBaseInfo", "dtEnhanceInfo", new string[] {
                        "Login"}, new string[] {
                        "Login"}, false)});
      this.dsUserInfo.Tables.AddRange(new System.Data.DataTable[] {
            this.dtBaseInfo,
            this.dtEnhanceInfo});
      // 
      // dtBaseInfo
      // 
      this.dtBaseInfo.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4,
            this.dataColumn7,
            this.dataColumn8,
            this.dataColumn9,
            this.dataColumn10,
            this.dataColumn11});
      this.dtBaseInfo.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                            "Login"}, false)});
      this.dtBaseInfo.TableName = "dtBaseInfo";
      // 
      // dataColumn1
      // 
      this.dataColumn1.ColumnName = "Login";
      // 
      // dataColumn2
      // 
      this.dataColumn2.ColumnName = "Name";
      // 
      // dataColumn3
      // 
      this.dataColumn3.ColumnName = "Gender";
      // 
      // dataColumn4
      // 
      this.dataColumn4.ColumnName = "OrgUnit";
      // 
      // dataColumn7
      // 
      this.dataColumn7.ColumnName = "Email";
      // 
      // dataColumn8
      // 
      this.dataColumn8.ColumnName = "UserType";
      // 
      // dataColumn9
      // 
      this.dataColumn9.ColumnName = "CostCentre";
      // 
      // dataColumn10
      // 
      this.dataColumn10.ColumnName = "CardNumberPlate";
      // 
      // dataColumn11
      // 
      this.dataColumn11.ColumnName = "PersonalNumber";
      // 
      // dtEnhanceInfo
      // 
      this.dtEnhanceInfo.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn5,
            this.dataColumn6});
      this.dtEnhanceInfo.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.ForeignKeyConstraint("Relation1", "dtBaseInfo", new string[] {
                            "Login"}, new string[] {
                            "Login"}, System.Data.AcceptRejectRule.None, System.Data.Rule.Cascade, System.Data.Rule.Cascade)});
      this.dtEnhanceInfo.TableName = "dtEnhanceInfo";
      // 
      // dataColumn5
      // 
      this.dataColumn5.ColumnName = "Login";
      // 
      // dataColumn6
      // 
      this.dataColumn6.ColumnName = "CostCentreNumber";
      // 
      // panUPdetails
      // 
      this.panUPdetails.Location = new System.Drawing.Point(0, 0);
      this.panUPdetails.Name = "panUPdetails";
      this.panUPdetails.Size = new System.Drawing.Size(200, 100);
      this.panUPdetails.TabIndex = 0;
      // 
      // picBoxBasic
      // 
      this.picBoxBasic.AutoSize = true;
      this.picBoxBasic.BackColor = System.Drawing.Color.Transparent;
      this.picBoxBasic.BorderShadowColor = System.Drawing.Color.Empty;
      this.picBoxBasic.Image = ((object)(resources.GetObject("picBoxBasic.Image")));
      this.picBoxBasic.Location = new System.Drawing.Point(20, 20);
      this.picBoxBasic.Name = "picBoxBasic";
      this.picBoxBasic.Size = new System.Drawing.Size(73, 86);
      this.picBoxBasic.TabIndex = 60;
      // 
      // ttManager
      // 
      this.ttManager.ContainingControl = this;
      // 
      // UserListerViewCTRL
      // 
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.Controls.Add(this.lblUserCard);
      this.Controls.Add(this.picBoxBasic);
      this.Controls.Add(this.panRight);
      this.Controls.Add(this.grpPropertyGridDockArea);
      this.Name = "UserListerViewCTRL";
      this.Size = new System.Drawing.Size(905, 182);
      ((System.ComponentModel.ISupportInitialize)(this.grpPropertyGridDockArea)).EndInit();
      this.grpPropertyGridDockArea.ResumeLayout(false);
      this.panRight.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.grpPhoto)).EndInit();
      this.grpPhoto.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.picBoxUserPhoto)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dsUserInfo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtBaseInfo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtEnhanceInfo)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #region Localization

    /// <summary>
    /// Returns early in design mode, so localization and style loading run only at run time.
    /// </summary>
    private void InitializeComponents() {
      if (base.IsDesignMode) {
        return;
      }
      this.lblUserCard.Text = this.LocalizeKey("lblUserCard", this.lblUserCard.Text);
      this.localizeUserControlControls(this);
      welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
    }
    #endregion Localization

    #region Menu event handlers

    /// <summary>
    /// Any property change rebuilds every row through refreshData.
    /// </summary>
    private void igUserInfoInfo_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
      this.refreshData();
    }

    #endregion Menu event handlers

    private void lblInfoLinkValue_LinkClicked(object sender, Infragistics.Win.FormattedLinkLabel.LinkClickedEventArgs e) {
      // Turning off the label's own link handling leaves the mail client call below as the only
      // action.
      e.OpenLink = false;
      // The Tag value becomes a mailto address with an empty subject.
      CommonGuiServices.OpenFile("mailto:" + ((Control)sender).Tag?.ToString() + "?Subject=");
    }
  }
}
