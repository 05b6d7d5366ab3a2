/*
 * Shows a read-only detail card for one institution business object. Assigning Institution stores
 * the object and calls refreshData, which loads it and fills the name, type, address, district,
 * tax and bank identifiers and a SWIFT value looked up from the IBAN. It then places either the
 * entity counters or the activity and warehouse counter groups in tlpBase, depending on a module
 * setting, and binds the grid from DynFldItemBO.listDetailedForOwner. The constructor builds the
 * designer controls first; InitializeComponents then localizes and styles them outside design
 * mode. Clicking the ICO label opens a public registry web address for the institution's ICO.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dalnetix.Core.ServiceLocator;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace TelsaVio.Client.Win.App.Controls.Listers
{

    public class InstitutionListerViewCTRL : AppBaseUserControl
    {
        private ContactInfoViewCTRL continfoMain;
        private UltraLabel lblDistrict;
        private UltraLabel lblInstName;
        private System.ComponentModel.IContainer components;
        private TelsaVio.Client.Win.App.Controls.Activity.ActivityCountsForRefObjDisplayCTRL actCountsDisp;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
        private Infragistics.Win.Misc.UltraLabel lblInstitutionCard;
        private dalnetix.Client.Win.App.Controls.Warehouse.WarehouseCountsForRefObjDisplayCTRL warehouseTransactionCountsForRefObjDisplayCTRL;
        private Infragistics.Win.Misc.UltraGroupBox grpActivityCounter;
        private Infragistics.Win.Misc.UltraGroupBox grpWarehouseCounter;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL tlpBase;
        private Infragistics.Win.Misc.UltraLabel lblParentDistrict;
        private Infragistics.Win.Misc.UltraLabel lblDistrictLabel;
        private Infragistics.Win.Misc.UltraLabel lblIDNO2;
        private Infragistics.Win.Misc.UltraLabel lblICO;
        private Infragistics.Win.Misc.UltraLabel lblDIC;
        private Infragistics.Win.Misc.UltraLabel lblIBAN;
        private Infragistics.Win.Misc.UltraLabel lblParentDistrictLabel;
        private Infragistics.Win.Misc.UltraLabel lblICOLabel;
        private Infragistics.Win.Misc.UltraLabel lblDICLabel;
        private Infragistics.Win.Misc.UltraLabel lblIBANLabel;
        private Infragistics.Win.Misc.UltraLabel lblIDNO2Label;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdSpecialProfiles;
        private Infragistics.Win.Misc.UltraLabel lblSWIFTValue;
        private Infragistics.Win.Misc.UltraLabel lblSWIFT;
        private Infragistics.Win.Misc.UltraLabel lblAddress2;
        private Infragistics.Win.Misc.UltraLabel lblInstType;
        private Infragistics.Win.Misc.UltraLabel lblInstTypeName;
        private EntityCountsDisplayCTRL entityCountsDisplay;

        /// <summary>
        /// Stays null until Institution is assigned; refreshData returns at once while it is null,
        /// so the designer placeholder texts remain.
        /// </summary>
        private InstitutionBO _instBO = null;
        /// <summary>
        /// Hidden from designer serialization. Every assignment runs a full refresh, even when the
        /// same object is assigned again.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InstitutionBO Institution
        {
            set
            {
                _instBO = value;
                refreshData();
            }
            get
            {
                return _instBO;
            }
        }

        /// <summary>
        /// InitializeComponent must run first because InitializeComponents reads and localizes the
        /// controls it creates.
        /// </summary>
        public InstitutionListerViewCTRL()
        {
            this.InitializeComponent();
            this.InitializeComponents();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the designer-created components such as tlpBase, so it is disposed
            // only on an explicit Dispose call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void refreshData()
        {
            if (_instBO == null)
            {
                return;
            }

            // Loads the object before any Values member is read below.
            _instBO.ensureLoaded();

            lblInstName.Text = _instBO.Values.PrintName;

            if (_instBO.Values.Type != null)
            {
                lblInstTypeName.Text = _instBO.Values.Type.DisplayName;
                lblInstTypeName.Visible = lblInstType.Visible = true;
            }
            else
            {
                // Without a type both labels are hidden. A later refresh with a type set shows
                // them again.
                lblInstTypeName.Visible = lblInstType.Visible = false;
            }

            continfoMain.Name = _instBO.Values.CompanyName;
            continfoMain.Address = new AddressBO(_instBO.Values.Address);

            // Visibility follows HasDistrict, but the text is always built, e.g. district name
            // "North" with IdNo1 "07" gives "North (07)".
            lblDistrict.Visible = _instBO.HasDistrict;
            lblDistrict.Text = String.Format("{0} ({1})", _instBO.getDistrictName(), _instBO.Values.Address.GeoUnit.IdNo1);
            // The parent district text is shown only when a parent exists and its display name is
            // not empty.
            if (_instBO.Values.Address.GeoUnit.ParentGeoUnit != null && _instBO.Values.Address.GeoUnit.ParentGeoUnit.DisplayName != string.Empty)
            {
                lblParentDistrict.Visible = true;
                lblParentDistrict.Text = _instBO.Values.Address.GeoUnit.ParentGeoUnit.DisplayName;
            }
            else
            {
                lblParentDistrict.Visible = false;
            }

            // ICO is blanked when it is null or when the module setting hides it; an empty text
            // then hides both the value and its caption.
            lblICO.Text = _instBO.Values.Ico != null && !AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>()
              .HideIcoOnInstitutionDetail
              ? _instBO.Values.Ico
              : "";
            lblICO.Visible = !string.IsNullOrEmpty(lblICO.Text);
            lblICOLabel.Visible = !string.IsNullOrEmpty(lblICO.Text);


            // DIC, IBAN and IDNO2 follow one pattern: null becomes "", and the value and caption
            // labels are shown only for a non-empty value.
            lblDIC.Text = _instBO.Values.Dic != null ? _instBO.Values.Dic : "";
            lblDIC.Visible = !String.IsNullOrEmpty(_instBO.Values.Dic);
            lblDICLabel.Visible = !String.IsNullOrEmpty(_instBO.Values.Dic);

            lblIBAN.Text = (_instBO.Values.IBAN != null ? _instBO.Values.IBAN : "");
            lblIBAN.Visible = !String.IsNullOrEmpty(_instBO.Values.IBAN);
            lblIBANLabel.Visible = !String.IsNullOrEmpty(_instBO.Values.IBAN);

            lblIDNO2.Text = _instBO.Values.IdNo2 != null ? _instBO.Values.IdNo2 : "";
            lblIDNO2.Visible = !String.IsNullOrEmpty(_instBO.Values.IdNo2);
            lblIDNO2Label.Visible = !String.IsNullOrEmpty(_instBO.Values.IdNo2);

            // The lookup key is taken from the trimmed IBAN text only when it is longer than 12
            // characters: characters at index 4 to 7, so "SK3112000000198742637541" gives "1200".
            // Shorter text gives "".
            var ibanSwiftCode = lblIBAN.Text.Trim().Length > 12 ? lblIBAN.Text.Trim().Substring(4, 4) : "";

            // SWIFT appears only when the setting is on, the IBAN text is non-empty and
            // IbanSwiftPair holds the key; any other case hides both labels.
            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowSwiftCalculation && lblIBAN.Text != "" &&
                AppSession.Instance.GetModuleSetting<TO_IbanSwiftModuleSetting>()
                    .IbanSwiftPair.ContainsKey(ibanSwiftCode))
            {
                lblSWIFTValue.Text = AppSession.Instance.GetModuleSetting<TO_IbanSwiftModuleSetting>()
                    .IbanSwiftPair[ibanSwiftCode];

                lblSWIFT.Visible = true;
                lblSWIFTValue.Visible = true;
            }
            else
            {
                lblSWIFT.Visible = false;
                lblSWIFTValue.Visible = false;
            }

            // The counter groups are not placed in tlpBase by InitializeComponent, so this branch
            // decides which counters appear. New counters go to column 0, row 2 and span 6 rows
            // and 2 columns; otherwise the warehouse group goes to (0,7) across 2 columns and the
            // activity group to (4,7).
            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowNewEntityCounters)
            {
                tlpBase.Controls.Add(entityCountsDisplay, 0, 2);
                tlpBase.SetRowSpan(entityCountsDisplay, 6);
                tlpBase.SetColumnSpan(entityCountsDisplay, 2);
                entityCountsDisplay.ReferencedObject = _instBO.Values;
                entityCountsDisplay.refreshData();
            }
            else
            {
                tlpBase.Controls.Add(grpWarehouseCounter, 0, 7);
                tlpBase.Controls.Add(grpActivityCounter, 4, 7);
                tlpBase.SetColumnSpan(grpWarehouseCounter, 2);
                // A failure while binding the activity counters is shown to the user and the
                // refresh goes on to the warehouse counters and the grid.
                try
                {
                    actCountsDisp.ReferencedObject = _instBO.Values;
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex);
                }
                // Warehouse counters are bound only for users with view rights on warehouse
                // transactions, the same check that sets the group's visibility in
                // InitializeComponents.
                if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.WarehouseTransaction, welvolor.dalnetix.Core.Values.ActionType.View))
                {
                    try
                    {
                        warehouseTransactionCountsForRefObjDisplayCTRL.ReferencedObject = _instBO.Values;
                    }
                    catch (Exception ex)
                    {
                        AppSession.showErrorMessage(ex);
                    }
                }
            }

            // Reads through the Institution getter, which returns the same _instBO checked at the
            // top.
            var _specProf = DynFldItemBO.listDetailedForOwner(Institution.Values);
            // The grid is shown only when the result has at least one table and its first table
            // has at least one row; otherwise it is hidden.
            if (_specProf != null && _specProf.Tables != null && _specProf.Tables.Count > 0 &&
                _specProf.Tables[0].Rows.Count > 0)
            {
                grdSpecialProfiles.DataSource = _specProf;
                grdSpecialProfiles.Visible = true;
                // Band settings are applied after binding. They hide the headers and the NAME_0061
                // column and make VALUE_0064 cells non-editable.
                grdSpecialProfiles.DisplayLayout.Bands[0].ColHeadersVisible = false;
                grdSpecialProfiles.DisplayLayout.Bands[0].Columns["NAME_0061"].Hidden = true;
                grdSpecialProfiles.DisplayLayout.Bands[0].Columns["VALUE_0064"].CellActivation =
                    Activation.NoEdit;
            }
            else
            {
                grdSpecialProfiles.Visible = false;
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance lblInstName_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblDistrict_Appearance = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstitutionListerViewCTRL));
            Infragistics.Win.Appearance lblInstitutionCard_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblInstTypeName_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblAddress2_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblInstType_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblSWIFTValue_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblSWIFT_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblICO_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblDIC_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblIBAN_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblIDNO2_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblIDNO2Label_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblIBANLabel_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblDICLabel_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblICOLabel_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblDistrictLabel_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblParentDistrictLabel_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblParentDistrict_Appearance = new Infragistics.Win.Appearance();


            this.continfoMain = new ContactInfoViewCTRL();
            this.lblInstName = new Infragistics.Win.Misc.UltraLabel();
            this.lblDistrict = new Infragistics.Win.Misc.UltraLabel();
            this.actCountsDisp = new TelsaVio.Client.Win.App.Controls.Activity.ActivityCountsForRefObjDisplayCTRL();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.lblInstitutionCard = new Infragistics.Win.Misc.UltraLabel();
            this.warehouseTransactionCountsForRefObjDisplayCTRL = new dalnetix.Client.Win.App.Controls.Warehouse.WarehouseCountsForRefObjDisplayCTRL();
            this.grpActivityCounter = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpWarehouseCounter = new Infragistics.Win.Misc.UltraGroupBox();
            this.tlpBase = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
            this.lblInstTypeName = new Infragistics.Win.Misc.UltraLabel();
            this.lblAddress2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblInstType = new Infragistics.Win.Misc.UltraLabel();
            this.lblSWIFTValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblSWIFT = new Infragistics.Win.Misc.UltraLabel();
            this.lblICO = new Infragistics.Win.Misc.UltraLabel();
            this.lblDIC = new Infragistics.Win.Misc.UltraLabel();
            this.lblIBAN = new Infragistics.Win.Misc.UltraLabel();
            this.lblIDNO2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblIDNO2Label = new Infragistics.Win.Misc.UltraLabel();
            this.lblIBANLabel = new Infragistics.Win.Misc.UltraLabel();
            this.lblDICLabel = new Infragistics.Win.Misc.UltraLabel();
            this.lblICOLabel = new Infragistics.Win.Misc.UltraLabel();
            this.lblDistrictLabel = new Infragistics.Win.Misc.UltraLabel();
            this.lblParentDistrictLabel = new Infragistics.Win.Misc.UltraLabel();
            this.lblParentDistrict = new Infragistics.Win.Misc.UltraLabel();
            this.grdSpecialProfiles = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.entityCountsDisplay = new EntityCountsDisplayCTRL();
            ((System.ComponentModel.ISupportInitialize)(this.grpActivityCounter)).BeginInit();
            this.grpActivityCounter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpWarehouseCounter)).BeginInit();
            this.grpWarehouseCounter.SuspendLayout();
            this.tlpBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSpecialProfiles)).BeginInit();
            this.SuspendLayout();
            // 
            // continfoMain
            // 
            this.continfoMain.Address = null;
            this.continfoMain.AutoScroll = true;
            this.continfoMain.BackColor = System.Drawing.Color.Transparent;
            this.continfoMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.continfoMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.continfoMain.IGStyleSetName = "";
            this.continfoMain.Location = new System.Drawing.Point(360, 113);
            this.continfoMain.Name = "continfoMain";
            this.tlpBase.SetRowSpan(this.continfoMain, 4);
            this.continfoMain.Size = new System.Drawing.Size(183, 120);
            this.continfoMain.TabIndex = 59;
            // 
            // lblInstName
            // 
            lblInstName_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblInstName_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblInstName.Appearance = lblInstName_Appearance;
            this.lblInstName.AutoSize = true;
            this.lblInstName.BackColorInternal = System.Drawing.Color.Transparent;
            this.tlpBase.SetColumnSpan(this.lblInstName, 2);
            this.lblInstName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInstName.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstName.Location = new System.Drawing.Point(248, 3);
            this.lblInstName.Name = "lblInstName";
            this.lblInstName.Size = new System.Drawing.Size(295, 44);
            this.lblInstName.TabIndex = 56;
            this.lblInstName.Text = "[Institution Name]";
            // 
            // lblDistrict
            // 
            lblDistrict_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblDistrict_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblDistrict.Appearance = lblDistrict_Appearance;
            this.lblDistrict.AutoSize = true;
            this.lblDistrict.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDistrict.Font = new System.Drawing.Font("Verdana", 9F);
            this.lblDistrict.Location = new System.Drawing.Point(362, 73);
            this.lblDistrict.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new System.Drawing.Size(60, 14);
            this.lblDistrict.TabIndex = 61;
            this.lblDistrict.Text = "[District]";
            // 
            // actCountsDisp
            // 
            this.actCountsDisp.BackColor = System.Drawing.Color.Transparent;
            this.actCountsDisp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.actCountsDisp.IGStyleSetName = "";
            this.actCountsDisp.Location = new System.Drawing.Point(3, 16);
            this.actCountsDisp.Name = "actCountsDisp";
            this.actCountsDisp.ReferencedObject = null;
            this.actCountsDisp.Size = new System.Drawing.Size(204, 41);
            this.actCountsDisp.TabIndex = 62;
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.AutoSize = true;
            this.ultraPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(20, 20);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Margin = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.tlpBase.SetRowSpan(this.ultraPictureBox1, 2);
            this.ultraPictureBox1.Size = new System.Drawing.Size(64, 64);
            this.ultraPictureBox1.TabIndex = 63;
            // 
            // lblInstitutionCard
            // 
            lblInstitutionCard_Appearance.FontData.SizeInPoints = 14F;
            lblInstitutionCard_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblInstitutionCard.Appearance = lblInstitutionCard_Appearance;
            this.lblInstitutionCard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInstitutionCard.Location = new System.Drawing.Point(88, 28);
            this.lblInstitutionCard.Margin = new System.Windows.Forms.Padding(0, 18, 10, 0);
            this.lblInstitutionCard.Name = "lblInstitutionCard";
            this.tlpBase.SetRowSpan(this.lblInstitutionCard, 2);
            this.lblInstitutionCard.Size = new System.Drawing.Size(142, 64);
            this.lblInstitutionCard.TabIndex = 64;
            this.lblInstitutionCard.Text = "Institution Card";
            // 
            // warehouseTransactionCountsForRefObjDisplayCTRL
            // 
            this.warehouseTransactionCountsForRefObjDisplayCTRL.BackColor = System.Drawing.Color.Transparent;
            this.warehouseTransactionCountsForRefObjDisplayCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warehouseTransactionCountsForRefObjDisplayCTRL.IGStyleSetName = "";
            this.warehouseTransactionCountsForRefObjDisplayCTRL.Location = new System.Drawing.Point(3, 16);
            this.warehouseTransactionCountsForRefObjDisplayCTRL.Name = "warehouseTransactionCountsForRefObjDisplayCTRL";
            this.warehouseTransactionCountsForRefObjDisplayCTRL.ReferencedObject = null;
            this.warehouseTransactionCountsForRefObjDisplayCTRL.Size = new System.Drawing.Size(204, 41);
            this.warehouseTransactionCountsForRefObjDisplayCTRL.TabIndex = 65;
            // 
            // grpActivityCounter
            // 
            this.grpActivityCounter.Controls.Add(this.actCountsDisp);
            this.grpActivityCounter.Location = new System.Drawing.Point(0, 0);
            this.grpActivityCounter.Name = "grpActivityCounter";
            this.grpActivityCounter.Size = new System.Drawing.Size(210, 60);
            this.grpActivityCounter.TabIndex = 66;
            this.grpActivityCounter.Text = "Activity overview";
            // 
            // grpWarehouseCounter
            // 
            this.grpWarehouseCounter.Controls.Add(this.warehouseTransactionCountsForRefObjDisplayCTRL);
            this.grpWarehouseCounter.Location = new System.Drawing.Point(3, 173);
            this.grpWarehouseCounter.Name = "grpWarehouseCounter";
            this.grpWarehouseCounter.Size = new System.Drawing.Size(210, 60);
            this.grpWarehouseCounter.TabIndex = 67;
            this.grpWarehouseCounter.Text = "Warehouse distribution overview";
            // 
            // tlpBase
            // 
            this.tlpBase.BackColor = System.Drawing.Color.Transparent;
            this.tlpBase.ColumnCount = 6;
            this.tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            this.tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBase.Controls.Add(this.lblInstTypeName, 3, 1);
            this.tlpBase.Controls.Add(this.lblAddress2, 2, 4);
            this.tlpBase.Controls.Add(this.lblInstType, 2, 1);
            this.tlpBase.Controls.Add(this.lblSWIFTValue, 5, 5);
            this.tlpBase.Controls.Add(this.lblSWIFT, 4, 5);
            this.tlpBase.Controls.Add(this.ultraPictureBox1, 0, 0);
            this.tlpBase.Controls.Add(this.lblInstitutionCard, 1, 0);
            this.tlpBase.Controls.Add(this.lblInstName, 2, 0);
            this.tlpBase.Controls.Add(this.continfoMain, 3, 4);
            this.tlpBase.Controls.Add(this.lblICO, 5, 2);
            this.tlpBase.Controls.Add(this.lblDIC, 5, 3);
            this.tlpBase.Controls.Add(this.lblIBAN, 5, 4);
            this.tlpBase.Controls.Add(this.lblIDNO2, 5, 6);
            this.tlpBase.Controls.Add(this.lblIDNO2Label, 4, 6);
            this.tlpBase.Controls.Add(this.lblIBANLabel, 4, 4);
            this.tlpBase.Controls.Add(this.lblDICLabel, 4, 3);
            this.tlpBase.Controls.Add(this.lblICOLabel, 4, 2);
            this.tlpBase.Controls.Add(this.lblDistrictLabel, 2, 2);
            this.tlpBase.Controls.Add(this.lblParentDistrictLabel, 2, 3);
            this.tlpBase.Controls.Add(this.lblDistrict, 3, 2);
            this.tlpBase.Controls.Add(this.lblParentDistrict, 3, 3);
            this.tlpBase.Controls.Add(this.grdSpecialProfiles, 4, 0);
            this.tlpBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpBase.Location = new System.Drawing.Point(0, 0);
            this.tlpBase.Name = "tlpBase";
            this.tlpBase.RowCount = 8;
            this.tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBase.Size = new System.Drawing.Size(764, 213);
            this.tlpBase.TabIndex = 68;
            // 
            // lblInstTypeName
            // 
            lblInstTypeName_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblInstTypeName_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblInstTypeName.Appearance = lblInstTypeName_Appearance;
            this.lblInstTypeName.AutoSize = true;
            this.lblInstTypeName.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInstTypeName.Font = new System.Drawing.Font("Verdana", 9F);
            this.lblInstTypeName.Location = new System.Drawing.Point(362, 53);
            this.lblInstTypeName.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.lblInstTypeName.Name = "lblInstTypeName";
            this.lblInstTypeName.Size = new System.Drawing.Size(115, 14);
            this.lblInstTypeName.TabIndex = 84;
            this.lblInstTypeName.Text = "[Inst.Type Name]";
            // 
            // lblAddress2
            // 
            lblAddress2_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblAddress2_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblAddress2.Appearance = lblAddress2_Appearance;
            this.lblAddress2.AutoSize = true;
            this.lblAddress2.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblAddress2.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblAddress2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblAddress2.Location = new System.Drawing.Point(299, 113);
            this.lblAddress2.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.lblAddress2.Name = "lblAddress2";
            this.lblAddress2.Size = new System.Drawing.Size(55, 14);
            this.lblAddress2.TabIndex = 83;
            this.lblAddress2.Text = "Address:";
            // 
            // lblInstType
            // 
            lblInstType_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblInstType_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblInstType.Appearance = lblInstType_Appearance;
            this.lblInstType.AutoSize = true;
            this.lblInstType.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblInstType.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblInstType.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblInstType.Location = new System.Drawing.Point(287, 53);
            this.lblInstType.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.lblInstType.Name = "lblInstType";
            this.lblInstType.Size = new System.Drawing.Size(67, 14);
            this.lblInstType.TabIndex = 82;
            this.lblInstType.Text = "Inst. Type:";
            // 
            // lblSWIFTValue
            // 
            lblSWIFTValue_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblSWIFTValue_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblSWIFTValue.Appearance = lblSWIFTValue_Appearance;
            this.lblSWIFTValue.AutoSize = true;
            this.lblSWIFTValue.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSWIFTValue.Font = new System.Drawing.Font("Verdana", 9F);
            this.lblSWIFTValue.Location = new System.Drawing.Point(620, 133);
            this.lblSWIFTValue.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.lblSWIFTValue.Name = "lblSWIFTValue";
            this.lblSWIFTValue.Size = new System.Drawing.Size(56, 14);
            this.lblSWIFTValue.TabIndex = 81;
            this.lblSWIFTValue.Text = "[SWIFT]";
            // 
            // lblSWIFT
            // 
            lblSWIFT_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblSWIFT_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblSWIFT.Appearance = lblSWIFT_Appearance;
            this.lblSWIFT.AutoSize = true;
            this.lblSWIFT.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblSWIFT.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblSWIFT.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblSWIFT.Location = new System.Drawing.Point(565, 133);
            this.lblSWIFT.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.lblSWIFT.Name = "lblSWIFT";
            this.lblSWIFT.Size = new System.Drawing.Size(47, 14);
            this.lblSWIFT.TabIndex = 80;
            this.lblSWIFT.Text = "SWIFT:";
            // 
            // lblICO
            // 
            lblICO_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblICO_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblICO.Appearance = lblICO_Appearance;
            this.lblICO.AutoSize = true;
            this.lblICO.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblICO.Font = new System.Drawing.Font("Verdana", 9F);
            this.lblICO.Location = new System.Drawing.Point(620, 73);
            this.lblICO.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.lblICO.Name = "lblICO";
            this.lblICO.Size = new System.Drawing.Size(39, 14);
            this.lblICO.TabIndex = 69;
            this.lblICO.Text = "[ICO]";
            this.lblICO.Click += new System.EventHandler(IcoClick);
            // 
            // lblDIC
            // 
            lblDIC_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblDIC_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblDIC.Appearance = lblDIC_Appearance;
            this.lblDIC.AutoSize = true;
            this.lblDIC.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDIC.Font = new System.Drawing.Font("Verdana", 9F);
            this.lblDIC.Location = new System.Drawing.Point(620, 93);
            this.lblDIC.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.lblDIC.Name = "lblDIC";
            this.lblDIC.Size = new System.Drawing.Size(39, 14);
            this.lblDIC.TabIndex = 70;
            this.lblDIC.Text = "[DIC]";
            // 
            // lblIBAN
            // 
            lblIBAN_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblIBAN_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblIBAN.Appearance = lblIBAN_Appearance;
            this.lblIBAN.AutoSize = true;
            this.lblIBAN.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIBAN.Font = new System.Drawing.Font("Verdana", 9F);
            this.lblIBAN.Location = new System.Drawing.Point(620, 113);
            this.lblIBAN.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.lblIBAN.Name = "lblIBAN";
            this.lblIBAN.Size = new System.Drawing.Size(47, 14);
            this.lblIBAN.TabIndex = 71;
            this.lblIBAN.Text = "[IBAN]";
            // 
            // lblIDNO2
            // 
            lblIDNO2_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblIDNO2_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblIDNO2.Appearance = lblIDNO2_Appearance;
            this.lblIDNO2.AutoSize = true;
            this.lblIDNO2.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIDNO2.Font = new System.Drawing.Font("Verdana", 9F);
            this.lblIDNO2.Location = new System.Drawing.Point(620, 153);
            this.lblIDNO2.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.lblIDNO2.Name = "lblIDNO2";
            this.lblIDNO2.Size = new System.Drawing.Size(57, 14);
            this.lblIDNO2.TabIndex = 72;
            this.lblIDNO2.Text = "[IDNO2]";
            // 
            // lblIDNO2Label
            // 
            lblIDNO2Label_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblIDNO2Label_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblIDNO2Label.Appearance = lblIDNO2Label_Appearance;
            this.lblIDNO2Label.AutoSize = true;
            this.lblIDNO2Label.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIDNO2Label.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblIDNO2Label.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblIDNO2Label.Location = new System.Drawing.Point(556, 153);
            this.lblIDNO2Label.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.lblIDNO2Label.Name = "lblIDNO2Label";
            this.lblIDNO2Label.Size = new System.Drawing.Size(56, 14);
            this.lblIDNO2Label.TabIndex = 78;
            this.lblIDNO2Label.Text = "Ext. ID2:";
            // 
            // lblIBANLabel
            // 
            lblIBANLabel_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblIBANLabel_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblIBANLabel.Appearance = lblIBANLabel_Appearance;
            this.lblIBANLabel.AutoSize = true;
            this.lblIBANLabel.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblIBANLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblIBANLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblIBANLabel.Location = new System.Drawing.Point(574, 113);
            this.lblIBANLabel.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.lblIBANLabel.Name = "lblIBANLabel";
            this.lblIBANLabel.Size = new System.Drawing.Size(38, 14);
            this.lblIBANLabel.TabIndex = 77;
            this.lblIBANLabel.Text = "IBAN:";
            // 
            // lblDICLabel
            // 
            lblDICLabel_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblDICLabel_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblDICLabel.Appearance = lblDICLabel_Appearance;
            this.lblDICLabel.AutoSize = true;
            this.lblDICLabel.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDICLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblDICLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblDICLabel.Location = new System.Drawing.Point(581, 93);
            this.lblDICLabel.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.lblDICLabel.Name = "lblDICLabel";
            this.lblDICLabel.Size = new System.Drawing.Size(31, 14);
            this.lblDICLabel.TabIndex = 76;
            this.lblDICLabel.Text = "DIC:";
            // 
            // lblICOLabel
            // 
            lblICOLabel_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblICOLabel_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblICOLabel.Appearance = lblICOLabel_Appearance;
            this.lblICOLabel.AutoSize = true;
            this.lblICOLabel.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblICOLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblICOLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblICOLabel.Location = new System.Drawing.Point(581, 73);
            this.lblICOLabel.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.lblICOLabel.Name = "lblICOLabel";
            this.lblICOLabel.Size = new System.Drawing.Size(31, 14);
            this.lblICOLabel.TabIndex = 75;
            this.lblICOLabel.Text = "ICO:";
            // 
            // lblDistrictLabel
            // 
            lblDistrictLabel_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblDistrictLabel_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblDistrictLabel.Appearance = lblDistrictLabel_Appearance;
            this.lblDistrictLabel.AutoSize = true;
            this.lblDistrictLabel.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblDistrictLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblDistrictLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblDistrictLabel.Location = new System.Drawing.Point(304, 73);
            this.lblDistrictLabel.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.lblDistrictLabel.Name = "lblDistrictLabel";
            this.lblDistrictLabel.Size = new System.Drawing.Size(50, 14);
            this.lblDistrictLabel.TabIndex = 73;
            this.lblDistrictLabel.Text = "District:";
            // 
            // lblParentDistrictLabel
            // 
            lblParentDistrictLabel_Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblParentDistrictLabel_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblParentDistrictLabel.Appearance = lblParentDistrictLabel_Appearance;
            this.lblParentDistrictLabel.AutoSize = true;
            this.lblParentDistrictLabel.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblParentDistrictLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblParentDistrictLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblParentDistrictLabel.Location = new System.Drawing.Point(265, 93);
            this.lblParentDistrictLabel.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.lblParentDistrictLabel.Name = "lblParentDistrictLabel";
            this.lblParentDistrictLabel.Size = new System.Drawing.Size(89, 14);
            this.lblParentDistrictLabel.TabIndex = 74;
            this.lblParentDistrictLabel.Text = "Parent district:";
            // 
            // lblParentDistrict
            // 
            lblParentDistrict_Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            lblParentDistrict_Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblParentDistrict.Appearance = lblParentDistrict_Appearance;
            this.lblParentDistrict.AutoSize = true;
            this.lblParentDistrict.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblParentDistrict.Font = new System.Drawing.Font("Verdana", 9F);
            this.lblParentDistrict.Location = new System.Drawing.Point(362, 93);
            this.lblParentDistrict.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.lblParentDistrict.Name = "lblParentDistrict";
            this.lblParentDistrict.Size = new System.Drawing.Size(100, 14);
            this.lblParentDistrict.TabIndex = 68;
            this.lblParentDistrict.Text = "[ParentDistrict]";
            // 
            // grdSpecialProfiles
            // 
            this.tlpBase.SetColumnSpan(this.grdSpecialProfiles, 2);
            this.grdSpecialProfiles.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.grdSpecialProfiles.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdSpecialProfiles.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.grdSpecialProfiles.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdSpecialProfiles.DisplayLayout.MaxColScrollRegions = 1;
            this.grdSpecialProfiles.DisplayLayout.MaxRowScrollRegions = 1;
            this.grdSpecialProfiles.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdSpecialProfiles.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grdSpecialProfiles.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.grdSpecialProfiles.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdSpecialProfiles.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdSpecialProfiles.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.grdSpecialProfiles.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdSpecialProfiles.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdSpecialProfiles.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdSpecialProfiles.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.grdSpecialProfiles.DisplayLayout.Override.CellPadding = 0;
            this.grdSpecialProfiles.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdSpecialProfiles.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.grdSpecialProfiles.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdSpecialProfiles.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            this.grdSpecialProfiles.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdSpecialProfiles.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdSpecialProfiles.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdSpecialProfiles.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdSpecialProfiles.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdSpecialProfiles.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdSpecialProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSpecialProfiles.Location = new System.Drawing.Point(549, 3);
            this.grdSpecialProfiles.Name = "grdSpecialProfiles";
            this.tlpBase.SetRowSpan(this.grdSpecialProfiles, 2);
            this.grdSpecialProfiles.Size = new System.Drawing.Size(212, 64);
            this.grdSpecialProfiles.TabIndex = 79;
            this.grdSpecialProfiles.Text = "grdSpecialProfiles";
            // 
            // entityCountsDisplay
            // 
            this.entityCountsDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entityCountsDisplay.IGStyleSetName = "";
            this.entityCountsDisplay.Location = new System.Drawing.Point(3, 73);
            this.entityCountsDisplay.Margin = new System.Windows.Forms.Padding(3, 0, 0, 14);
            this.entityCountsDisplay.Name = "entityCountsDisplay";
            this.entityCountsDisplay.ReferencedObject = null;
            this.entityCountsDisplay.Size = new System.Drawing.Size(223, 94);
            this.entityCountsDisplay.TabIndex = 85;
            // 
            // InstitutionListerViewCTRL
            // 
            this.Controls.Add(this.tlpBase);
            this.Name = "InstitutionListerViewCTRL";
            this.Size = new System.Drawing.Size(764, 213);
            ((System.ComponentModel.ISupportInitialize)(this.grpActivityCounter)).EndInit();
            this.grpActivityCounter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpWarehouseCounter)).EndInit();
            this.grpWarehouseCounter.ResumeLayout(false);
            this.tlpBase.ResumeLayout(false);
            this.tlpBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSpecialProfiles)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Attached to lblICO.Click in InitializeComponent. It does nothing when the locator yields
        /// no registry, no institution is set or GetWebUrl returns null; otherwise it passes the
        /// address to CommonGuiServices.OpenFile.
        /// </summary>
        private void IcoClick(object sender, EventArgs e)
        {
            var publicRegistry =
                        Locator.Get<Dalnetix.UpdateRequest.Service.PublicRegistry.PublicRegistryFactory>()
                        .Get();

            if (publicRegistry != null && Institution != null)
            {
                var url = publicRegistry.GetWebUrl(Institution.Values.Ico);


                if (url != null)
                {
                    CommonGuiServices.OpenFile(url);
                }
            }
        }

        /// <summary>
        /// Returns early in design mode, so the designer keeps the raw texts and no session or role
        /// checks run there.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }

            localizeUserControlControls(this);

            // Hides the warehouse group for users without view rights on warehouse transactions,
            // before any refresh places it in the layout.
            grpWarehouseCounter.Visible = AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.WarehouseTransaction, welvolor.dalnetix.Core.Values.ActionType.View);
            // The second argument is the caption used when no localized text exists for the key.
            grpActivityCounter.Text = LocalizeKey("grpActivityCounter", "Activity overview");
            grpWarehouseCounter.Text = LocalizeKey("grpWarehouseCounter", "Warehouse distribution overview");

            welvolor.Common.Utils.WinFormStyleHelper.Instance
                .LoadResources(this);


        }
    }
}
