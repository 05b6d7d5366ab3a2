/*
 * Shows one person at one of their workplaces: name, institution, unit, position, contact and
 * address, district, specializations, a primary flag, a profile picture, and activity and
 * warehouse counters. Assigning Person runs refreshData. That method fills the labels from the
 * person's current Workplace, rebuilds the workplace list behind the scrollbar when needed,
 * repositions the counters and starts loading the picture. Moving the scrollbar does not switch
 * the workplace shown. It only raises OnWorkplaceChangeRequestedMessageHandler with the chosen
 * WorkplaceVO, and the display changes only when Person is assigned again. The constructor builds
 * the designer controls first and then applies runtime setup, which is skipped in design mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using System.Windows.Forms.Integration;
using Dalnetix.Social.Views;

namespace TelsaVio.Client.Win.App.Controls.Listers
{
	public class PersonListerViewCTRL : AppBaseUserControl
	{
		private Infragistics.Win.Misc.UltraLabel lblInstUnitName;
		private Infragistics.Win.Misc.UltraLabel lblInstName;
		private Infragistics.Win.Misc.UltraLabel lblPersonName;
		private System.ComponentModel.IContainer components;

		public PersonListerViewCTRL()
		{

			InitializeComponent();
            // Must follow InitializeComponent because it sets text and visibility on controls that
            // InitializeComponent creates.
            InitializeComponents();
        }

		#region Public Members
		/// <summary>
		/// Workplaces offered by the address selector. The scrollbar value is an index into this
		/// list, so its order must stay stable while the same person is shown.
		/// </summary>
		private List<WorkplaceVO> _wpList = new List<WorkplaceVO>();
		/// <summary>
		/// Starts as an empty PersonBO, so Person returns null only after null has been assigned
		/// explicitly.
		/// </summary>
		private PersonBO _personBO = new PersonBO();
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panAddressSelector;
        private Infragistics.Win.Misc.UltraLabel lblAddressSelector;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar scrollbarAddressSelector;
        private ContactInfoViewCTRL continfoMain;
        private Infragistics.Win.Misc.UltraLabel lblDistrict;
        private Infragistics.Win.Misc.UltraLabel lblSpec1;
        private Infragistics.Win.Misc.UltraLabel lblSpec2;
        private Infragistics.Win.Misc.UltraLabel lblSpec3;
		private ProfilePictureView pictureView;
        private TelsaVio.Client.Win.App.Controls.Activity.ActivityCountsForRefObjDisplayCTRL actCountsDisp;
        private Infragistics.Win.Misc.UltraLabel lblPosition;
        private Infragistics.Win.Misc.UltraLabel lblPersonCard;
        private Infragistics.Win.Misc.UltraLabel lblPrimaryLabel;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
        private dalnetix.Client.Win.App.Controls.Warehouse.WarehouseCountsForRefObjDisplayCTRL warehouseTransactionCountsForRefObjDisplayCTRL;
        private Infragistics.Win.Misc.UltraGroupBox grpActivityCounter;
        private Infragistics.Win.Misc.UltraGroupBox grpWarehouseCounter;
		private Infragistics.Win.Misc.UltraLabel lblParentDistrict;
		private System.Windows.Forms.Integration.ElementHost pictureHost;
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL tlpMain;
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panPic;
        /// <summary>
        /// Set once in InitializeComponents from the user's view right on warehouse transactions.
        /// It stays false in design mode because that setup is skipped there.
        /// </summary>
        private bool _whTransactionCounterVisibility;


		/// <summary>
		/// Hidden from designer serialization, so the person is only ever set at runtime.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PersonBO Person
		{
			set 
			{ 
				_personBO = value;
				// Every assignment, even of the same object, redraws the whole control.
				refreshData();
			}
			get
			{
				return _personBO; 
			}
		}

		public void refreshData()
		{
			try 
			{
                // A null person leaves whatever was displayed before on screen.
                if (Person == null)
                {
                    return;
                }

				bool hasInstUnit = _personBO.Workplace.HasInstitutionUnit;
				bool hasPosition = false;
				if (_personBO.Workplace != null && _personBO.Workplace.Values.Position != null)
				{
                    // A position with an empty name counts as no position, and its label stays
                    // hidden.
                    hasPosition = !_personBO.Workplace.Values.Position.PositionName.Equals("");
				}

                this.lblPersonName.Text = _personBO.getCompletePrintName();

                this.lblInstName.Text = _personBO.Workplace.Values.Institution.PrintName
                    + " (" + base.LocalizeKey(TypeBO.createLocalisationKey(_personBO.Workplace.Values.Institution.Type), _personBO.Workplace.Values.Institution.Type.TypeName) + ")";

                this.lblInstUnitName.Visible = hasInstUnit;
                if (hasInstUnit)
                {
                    this.lblInstUnitName.Text = _personBO.Workplace.Values.InstitutionUnit.InstUnitName
                      + " (" + base.LocalizeKey(TypeBO.createLocalisationKey(_personBO.Workplace.Values.InstitutionUnit.Type), _personBO.Workplace.Values.InstitutionUnit.Type.TypeName) + ")";
                }

                this.lblPosition.Visible = hasPosition;
                if (hasPosition)
                {
                    // Places the position to the right of the unit name with a 10-pixel gap. For
                    // example, with the unit label at Left 219 and Width 116, the position starts
                    // at 345. With no unit, it starts at 219.
                    this.lblPosition.Left = this.lblInstUnitName.Left + (hasInstUnit ? this.lblInstUnitName.Width + 10 : 0);

                    this.lblPosition.Text = _personBO.Workplace.Values.Position.PositionName;
                }
                // When neither unit nor position is shown, the contact block moves up into the
                // unit row so no empty line is left.
                this.continfoMain.Top = hasInstUnit | hasPosition ? this.lblInstUnitName.Bottom + 5 : this.lblInstUnitName.Top;

                this.continfoMain.Name = _personBO.Workplace.Values.Institution?.DisplayName;
                this.continfoMain.Address = new AddressBO(_personBO.Workplace.Values.Address);

                this.lblDistrict.Visible = _personBO.Workplace.HasDistrict;
                // Text is filled even when the label is hidden. It reads as the district name
                // followed by IdNo1 in parentheses.
                this.lblDistrict.Text = string.Format("{0} ({1})", _personBO.Workplace.getDistrictName(), _personBO.Workplace.Values.Address.GeoUnit.IdNo1);

                // The parent district is shown only when a parent exists and its display name is
                // non-empty.
                if (_personBO.Workplace.Values.Address.GeoUnit.ParentGeoUnit != null &&
                  _personBO.Workplace.Values.Address.GeoUnit.ParentGeoUnit.DisplayName != string.Empty)
                {
                    this.lblParentDistrict.Visible = true;
                    this.lblParentDistrict.Text = _personBO.Workplace.Values.Address.GeoUnit.ParentGeoUnit.DisplayName;
                }
                else
                {
                    this.lblParentDistrict.Visible = false;
                }

                // Specialization slots 1 to 3 each hide their label when the returned name is
                // empty.
                this.lblSpec1.Text = _personBO.Workplace.getSpecializationName(1);
                this.lblSpec1.Visible = !this.lblSpec1.Text.Equals("");

                this.lblSpec2.Text = _personBO.Workplace.getSpecializationName(2);
                this.lblSpec2.Visible = !this.lblSpec2.Text.Equals("");

                this.lblSpec3.Text = _personBO.Workplace.getSpecializationName(3);
                this.lblSpec3.Visible = !this.lblSpec3.Text.Equals("");

                string strPrimary = _personBO.Workplace.IsPrimary() ? base.LocalizeKey("textYES", "YES") : base.LocalizeKey("textNO", "NO");
                this.lblPrimaryLabel.Text = base.LocalizeKey("lblPrimary", "Primary: ") + strPrimary;
                
                // Runs after the labels, so an exception in the list or counter steps still leaves
                // the labels filled. The catch below reports it, and every later step, including
                // the picture load, is skipped.
                refreshList();
                refreshActivityCountsDisplay();
                refreshWarehouseCountsDisplay();

				// The call is not awaited, so the surrounding catch covers only failures that
				// occur before LoadAsync returns.
				pictureView.ViewModel.LoadAsync(_personBO.Values);
            }
			catch (Exception exc)
			{
				AppSession.showErrorMessage(exc);
			}
		}
		#endregion

		private void refreshList()
		{
            // When the current person and workplace pair is already in the list, the list is kept.
            // Stepping through one person's workplaces therefore keeps the same order and count.
            if (!isPersonInArray(_personBO))
            {
                // Only workplaces whose address is active, plus the current workplace, are offered in the selector.
                _wpList = _personBO.ListAllWorkplaces(false).Where(w => w.Address.Active || (_personBO.Workplace != null && w.IsIdEqual(_personBO.Workplace.Values))).ToList();
            }

			// Shows a 1-based position over the list size. For example, the second of three
			// entries reads "2 / 3".
			this.lblAddressSelector.Text = string.Format("{0} / {1}", this.getPersonArrayIndex(_personBO) + 1, _wpList.Count);

            scrollbarAddressSelector.Minimum = 0;
			scrollbarAddressSelector.Maximum = _wpList.Count- 1;
			// Setting Value here can fire ValueChanged. The handler then finds the value equal to
			// the current index and raises no request.
			scrollbarAddressSelector.Value = this.getPersonArrayIndex(_personBO);
		}


		private bool isPersonInArray(PersonBO pPerson)
		{
			// -1 is the not-found result of getPersonArrayIndex.
			return !this.getPersonArrayIndex(pPerson).Equals(-1);
		}

        private int getPersonArrayIndex(PersonBO pPerson)
        {
            foreach (WorkplaceVO wp in _wpList)
            {
                // An entry matches only when both the person id and the workplace id agree. A
                // person without a Workplace never matches.
                if ((wp.Person.IsIdEqual(pPerson.Values)) && (pPerson.Workplace != null) && (wp.IsIdEqual(pPerson.Workplace.Values)))
                {
                    return _wpList.IndexOf(wp);
                }
            }
            return -1;
        }

        private void refreshActivityCountsDisplay()
        {
            try
            {
                // The counter control receives the person's values as the object whose activity
                // counts it shows.
                this.actCountsDisp.ReferencedObject = this._personBO.Values;

                // Updating counter position
                updateCountsPosition();
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        private void refreshWarehouseCountsDisplay()
        {
            // Nothing is assigned or moved when the user lacks the warehouse view right, so the
            // hidden counter never loads data.
            if (!this._whTransactionCounterVisibility) return;

            try
            {
                // The group is then placed at the left edge, just above the address selector
                // panel.
                this.warehouseTransactionCountsForRefObjDisplayCTRL.ReferencedObject = this._personBO.Values;

                // Updating counter position
                this.grpWarehouseCounter.Location = new System.Drawing.Point(3, this.Height - this.panAddressSelector.Height - this.warehouseTransactionCountsForRefObjDisplayCTRL.Height);
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        private void updateCountsPosition()
        {
            // Puts the activity group bottom-right, 3 pixels from the edge and above the selector
            // panel. For example, Width 751 and group width 210 give X 538. Height 216, panel
            // height 25 and counter height 41 give Y 150.
            this.grpActivityCounter.Location = new System.Drawing.Point(this.Width - this.grpActivityCounter.Width - 3, this.Height - this.panAddressSelector.Height - this.actCountsDisp.Height);
        }

        #region Event for Address Index Change
        public delegate void WorkplaceChangeRequestedEventHandler(object sender, WorkplaceChangeRequestedEventArgs e);
        /// <summary>
        /// Raised only from the scrollbar handler, and only for a workplace other than the one
        /// shown.
        /// </summary>
        public event WorkplaceChangeRequestedEventHandler OnWorkplaceChangeRequestedMessageHandler;

        protected void OnWorkplaceChangeRequested(WorkplaceChangeRequestedEventArgs e)
        {
            // With no subscribers, the request is dropped and the display stays as it is.
            if (OnWorkplaceChangeRequestedMessageHandler != null)
                OnWorkplaceChangeRequestedMessageHandler(this, e);
        }
        #endregion

        #region WorkplaceChancedRequestedEventARgs class
        /// <summary>
        /// Event args for workplace change requested event
        /// </summary>
        public class WorkplaceChangeRequestedEventArgs : System.EventArgs
        {
            #region Member Data
            /// <summary>
            /// The workplace picked in the selector, fixed at construction and exposed read-only.
            /// </summary>
            private WorkplaceVO _workplace;
            #endregion

            #region Public Members
            public WorkplaceVO Workplace
            {
                get { return this._workplace; }
            }
            #endregion

            #region Constructors
            public WorkplaceChangeRequestedEventArgs(WorkplaceVO pWorkplace)
            {
                this._workplace = pWorkplace;
            }
            #endregion
        }
        #endregion


        protected override void Dispose(bool disposing)
		{
			// Releases the components container that the designer created alongside the panels.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonListerViewCTRL));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.lblInstUnitName = new Infragistics.Win.Misc.UltraLabel();
            this.lblInstName = new Infragistics.Win.Misc.UltraLabel();
            this.lblPersonName = new Infragistics.Win.Misc.UltraLabel();
            this.panAddressSelector = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblAddressSelector = new Infragistics.Win.Misc.UltraLabel();
            this.scrollbarAddressSelector = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            this.continfoMain = new TelsaVio.Client.Win.App.Controls.ContactInfoViewCTRL();
            this.lblDistrict = new Infragistics.Win.Misc.UltraLabel();
            this.lblSpec1 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSpec2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSpec3 = new Infragistics.Win.Misc.UltraLabel();
            this.actCountsDisp = new TelsaVio.Client.Win.App.Controls.Activity.ActivityCountsForRefObjDisplayCTRL();
            this.lblPosition = new Infragistics.Win.Misc.UltraLabel();
            this.lblPersonCard = new Infragistics.Win.Misc.UltraLabel();
            this.lblPrimaryLabel = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.warehouseTransactionCountsForRefObjDisplayCTRL = new dalnetix.Client.Win.App.Controls.Warehouse.WarehouseCountsForRefObjDisplayCTRL();
            this.grpActivityCounter = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpWarehouseCounter = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblParentDistrict = new Infragistics.Win.Misc.UltraLabel();
            this.pictureHost = new System.Windows.Forms.Integration.ElementHost();
            this.pictureView = new Dalnetix.Social.Views.ProfilePictureView();
            this.tlpMain = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
            this.panPic = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panAddressSelector.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scrollbarAddressSelector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpActivityCounter)).BeginInit();
            this.grpActivityCounter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpWarehouseCounter)).BeginInit();
            this.grpWarehouseCounter.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.panPic.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInstUnitName
            // 
            this.lblInstUnitName.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblInstUnitName, 2);
            this.lblInstUnitName.Location = new System.Drawing.Point(219, 61);
            this.lblInstUnitName.Name = "lblInstUnitName";
            this.lblInstUnitName.Size = new System.Drawing.Size(116, 12);
            this.lblInstUnitName.TabIndex = 19;
            this.lblInstUnitName.Text = "[Institution Unit Name]";
            // 
            // lblInstName
            // 
            this.lblInstName.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblInstName, 2);
            this.lblInstName.Location = new System.Drawing.Point(219, 43);
            this.lblInstName.Name = "lblInstName";
            this.lblInstName.Size = new System.Drawing.Size(90, 12);
            this.lblInstName.TabIndex = 18;
            this.lblInstName.Text = "[Institution name]";
            // 
            // lblPersonName
            // 
            appearance1.FontData.BoldAsString = "True";
            appearance1.FontData.SizeInPoints = 12F;
            appearance1.TextVAlignAsString = "Middle";
            this.lblPersonName.Appearance = appearance1;
            this.lblPersonName.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblPersonName, 2);
            this.lblPersonName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPersonName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblPersonName.Location = new System.Drawing.Point(219, 3);
            this.lblPersonName.Name = "lblPersonName";
            this.lblPersonName.Size = new System.Drawing.Size(313, 34);
            this.lblPersonName.TabIndex = 17;
            this.lblPersonName.Text = "[Person Name]";
            // 
            // panAddressSelector
            // 
            this.panAddressSelector.Controls.Add(this.lblAddressSelector);
            this.panAddressSelector.Controls.Add(this.scrollbarAddressSelector);
            this.panAddressSelector.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panAddressSelector.Location = new System.Drawing.Point(0, 191);
            this.panAddressSelector.Name = "panAddressSelector";
            this.panAddressSelector.Size = new System.Drawing.Size(751, 25);
            this.panAddressSelector.TabIndex = 20;
            // 
            // lblAddressSelector
            // 
            this.lblAddressSelector.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblAddressSelector.Location = new System.Drawing.Point(342, 4);
            this.lblAddressSelector.Name = "lblAddressSelector";
            this.lblAddressSelector.Size = new System.Drawing.Size(64, 16);
            this.lblAddressSelector.TabIndex = 0;
            this.lblAddressSelector.Text = "1/1";
            // 
            // scrollbarAddressSelector
            // 
            this.scrollbarAddressSelector.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.scrollbarAddressSelector.Location = new System.Drawing.Point(324, 3);
            this.scrollbarAddressSelector.Name = "scrollbarAddressSelector";
            this.scrollbarAddressSelector.NonAutoSize = new System.Drawing.Size(97, 18);
            this.scrollbarAddressSelector.ScrollBarInfo.Enabled = true;
            this.scrollbarAddressSelector.ScrollBarInfo.LargeChange = 1;
            this.scrollbarAddressSelector.ScrollBarInfo.Maximum = 1;
            this.scrollbarAddressSelector.ScrollBarInfo.Minimum = 1;
            this.scrollbarAddressSelector.ScrollBarInfo.SetFocusOnClick = true;
            this.scrollbarAddressSelector.ScrollBarInfo.Value = 1;
            this.scrollbarAddressSelector.Size = new System.Drawing.Size(99, 18);
            this.scrollbarAddressSelector.TabIndex = 1;
            this.scrollbarAddressSelector.ValueChanged += new System.EventHandler(this.scrollbarAddressSelector_ValueChanged);
            // 
            // continfoMain
            // 
            this.continfoMain.Address = null;
            this.continfoMain.AutoScroll = true;
            this.continfoMain.BackColor = System.Drawing.Color.Transparent;
            this.tlpMain.SetColumnSpan(this.continfoMain, 2);
            this.continfoMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.continfoMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.continfoMain.IGStyleSetName = "";
            this.continfoMain.Location = new System.Drawing.Point(219, 97);
            this.continfoMain.Name = "continfoMain";
            this.tlpMain.SetRowSpan(this.continfoMain, 3);
            this.continfoMain.Size = new System.Drawing.Size(313, 96);
            this.continfoMain.TabIndex = 21;
            // 
            // lblDistrict
            // 
            appearance3.TextVAlignAsString = "Bottom";
            this.lblDistrict.Appearance = appearance3;
            this.lblDistrict.AutoSize = true;
            this.lblDistrict.Location = new System.Drawing.Point(538, 43);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new System.Drawing.Size(45, 12);
            this.lblDistrict.TabIndex = 53;
            this.lblDistrict.Text = "[District]";
            // 
            // lblSpec1
            // 
            this.lblSpec1.AutoSize = true;
            this.lblSpec1.Location = new System.Drawing.Point(538, 79);
            this.lblSpec1.Name = "lblSpec1";
            this.lblSpec1.Size = new System.Drawing.Size(81, 12);
            this.lblSpec1.TabIndex = 52;
            this.lblSpec1.Text = "[Specialization]";
            // 
            // lblSpec2
            // 
            this.lblSpec2.AutoSize = true;
            this.lblSpec2.Location = new System.Drawing.Point(538, 97);
            this.lblSpec2.Name = "lblSpec2";
            this.lblSpec2.Size = new System.Drawing.Size(81, 12);
            this.lblSpec2.TabIndex = 54;
            this.lblSpec2.Text = "[Specialization]";
            this.lblSpec2.Click += new System.EventHandler(this.lblSpec2_Click);
            // 
            // lblSpec3
            // 
            this.lblSpec3.AutoSize = true;
            this.lblSpec3.Location = new System.Drawing.Point(538, 115);
            this.lblSpec3.Name = "lblSpec3";
            this.lblSpec3.Size = new System.Drawing.Size(81, 12);
            this.lblSpec3.TabIndex = 55;
            this.lblSpec3.Text = "[Specialization]";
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
            this.actCountsDisp.TabIndex = 56;
            // 
            // lblPosition
            // 
            this.lblPosition.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblPosition, 2);
            this.lblPosition.Location = new System.Drawing.Point(219, 79);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new System.Drawing.Size(51, 12);
            this.lblPosition.TabIndex = 57;
            this.lblPosition.Text = "[Position]";
            // 
            // lblPersonCard
            // 
            appearance4.FontData.SizeInPoints = 14F;
            appearance4.TextVAlignAsString = "Middle";
            this.lblPersonCard.Appearance = appearance4;
            this.lblPersonCard.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
            this.lblPersonCard.Name = "lblPersonCard";
            this.lblPersonCard.Size = new System.Drawing.Size(134, 50);
            this.lblPersonCard.TabIndex = 58;
            this.lblPersonCard.Text = "Person card";
            this.tlpMain.SetRowSpan(this.lblPersonCard, 3);
            // 
            // lblPrimaryLabel
            // 
            this.lblPrimaryLabel.AutoSize = true;
            this.lblPrimaryLabel.Location = new System.Drawing.Point(3, 79);
            this.lblPrimaryLabel.Name = "lblPrimaryLabel";
            this.lblPrimaryLabel.Size = new System.Drawing.Size(66, 12);
            this.lblPrimaryLabel.TabIndex = 19;
            this.lblPrimaryLabel.Text = "[Primary]:  YES/NO";
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.AutoSize = true;
            this.ultraPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Cursor = System.Windows.Forms.Cursors.Default;
            this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(20, 20);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Size = new System.Drawing.Size(64, 64);
            this.ultraPictureBox1.TabIndex = 59;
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
            this.warehouseTransactionCountsForRefObjDisplayCTRL.TabIndex = 60;
            // 
            // grpActivityCounter
            // 
            this.grpActivityCounter.Controls.Add(this.actCountsDisp);
            this.grpActivityCounter.Location = new System.Drawing.Point(538, 133);
            this.grpActivityCounter.Name = "grpActivityCounter";
            this.grpActivityCounter.Size = new System.Drawing.Size(210, 60);
            this.grpActivityCounter.TabIndex = 61;
            this.grpActivityCounter.Text = "Activity overview";
            // 
            // grpWarehouseCounter
            // 
            this.tlpMain.SetColumnSpan(this.grpWarehouseCounter, 2);
            this.grpWarehouseCounter.Controls.Add(this.warehouseTransactionCountsForRefObjDisplayCTRL);
            this.grpWarehouseCounter.Location = new System.Drawing.Point(3, 133);
            this.grpWarehouseCounter.Name = "grpWarehouseCounter";
            this.grpWarehouseCounter.Size = new System.Drawing.Size(210, 60);
            this.grpWarehouseCounter.TabIndex = 62;
            this.grpWarehouseCounter.Text = "Warehouse distribution overview";
            // 
            // lblParentDistrict
            // 
            appearance2.TextVAlignAsString = "Top";
            this.lblParentDistrict.Appearance = appearance2;
            this.lblParentDistrict.AutoSize = true;
            this.lblParentDistrict.Location = new System.Drawing.Point(538, 61);
            this.lblParentDistrict.Name = "lblParentDistrict";
            this.lblParentDistrict.Size = new System.Drawing.Size(79, 12);
            this.lblParentDistrict.TabIndex = 63;
            this.lblParentDistrict.Text = "[ParentDistrict]";
            // 
            // pictureHost
            // 
            this.pictureHost.Location = new System.Drawing.Point(0, 0);
            this.pictureHost.Margin = new System.Windows.Forms.Padding(30, 30, 0, 0);
            this.pictureHost.Name = "pictureHost";
            this.pictureHost.Size = new System.Drawing.Size(62, 63);
            this.pictureHost.TabIndex = 64;
            this.pictureHost.Text = "pictureHost";
            this.pictureHost.Child = this.pictureView;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 5;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Controls.Add(this.panPic, 0, 0);
            this.tlpMain.Controls.Add(this.continfoMain, 2, 4);
            this.tlpMain.Controls.Add(this.lblPersonCard, 1, 0);
            this.tlpMain.Controls.Add(this.lblPosition, 2, 3);
            this.tlpMain.Controls.Add(this.grpActivityCounter, 4, 6);
            this.tlpMain.Controls.Add(this.grpWarehouseCounter, 0, 6);
            this.tlpMain.Controls.Add(this.lblPersonName, 2, 0);
            this.tlpMain.Controls.Add(this.lblInstName, 2, 1);
            this.tlpMain.Controls.Add(this.lblInstUnitName, 2, 2);
            this.tlpMain.Controls.Add(this.lblPrimaryLabel, 0, 3);
            this.tlpMain.Controls.Add(this.lblSpec3, 4, 5);
            this.tlpMain.Controls.Add(this.lblSpec2, 4, 4);
            this.tlpMain.Controls.Add(this.lblSpec1, 4, 3);
            this.tlpMain.Controls.Add(this.lblParentDistrict, 4, 2);
            this.tlpMain.Controls.Add(this.lblDistrict, 4, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 7;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(751, 191);
            this.tlpMain.TabIndex = 65;
            // 
            // panPic
            // 
            this.panPic.Controls.Add(this.pictureHost);
            this.panPic.Controls.Add(this.ultraPictureBox1);
            this.panPic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPic.Location = new System.Drawing.Point(0, 0);
            this.panPic.Margin = new System.Windows.Forms.Padding(11);
            this.panPic.Padding = new System.Windows.Forms.Padding(20);
            this.panPic.Name = "panPic";
            this.tlpMain.SetRowSpan(this.panPic, 3);
            this.panPic.Size = new System.Drawing.Size(80, 80);
            this.panPic.TabIndex = 0;
            // 
            // PersonListerViewCTRL
            // 
            this.Controls.Add(this.tlpMain);
            this.Controls.Add(this.panAddressSelector);
            this.Name = "PersonListerViewCTRL";
            this.Size = new System.Drawing.Size(751, 216);
            this.Resize += new System.EventHandler(this.PersonListerViewCTRL_Resize);
            this.panAddressSelector.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scrollbarAddressSelector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpActivityCounter)).EndInit();
            this.grpActivityCounter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpWarehouseCounter)).EndInit();
            this.grpWarehouseCounter.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.panPic.ResumeLayout(false);
            this.panPic.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        private void InitializeComponents()
        {
            // Skipped in design mode, so the designer never queries the session or localization.
            if (this.IsDesignMode)
                return;

            //localizacija
            lblPersonCard.Text = base.LocalizeKey("lblPersonCard", lblPersonCard.Text);

            // The role is checked once per control instance, so a later change of rights is not
            // reflected until a new control is created.
            _whTransactionCounterVisibility = AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.WarehouseTransaction, welvolor.dalnetix.Core.Values.ActionType.View);
            this.warehouseTransactionCountsForRefObjDisplayCTRL.Visible = _whTransactionCounterVisibility;
            this.grpWarehouseCounter.Visible = _whTransactionCounterVisibility;

            this.grpActivityCounter.Text = base.LocalizeKey("grpActivityCounter", "Activity overview");
            this.grpWarehouseCounter.Text = base.LocalizeKey("grpWarehouseCounter", "Warehouse distribution overview");


            // Applies shared style resources to this control and, through it, to its children.
            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
        }

        private void scrollbarAddressSelector_ValueChanged(object sender, EventArgs e)
        {
            // Comparing with the current index filters out the programmatic Value assignment in
            // refreshList. Only a real move to another entry raises a request.
            if (this.getPersonArrayIndex(_personBO) != scrollbarAddressSelector.Value)
            {
                // The scrollbar range is 0 to count minus 1, so the value maps directly to a list
                // entry.
                OnWorkplaceChangeRequested(new WorkplaceChangeRequestedEventArgs(_wpList[scrollbarAddressSelector.Value]));

            }
        }

        private void PersonListerViewCTRL_Resize(object sender, EventArgs e)
        {
            // Only the activity counter follows resizing. The warehouse counter is placed only
            // during a data refresh.
            this.updateCountsPosition();
        }

		private void lblSpec2_Click(object sender, EventArgs e)
		{

		}
	}
}
