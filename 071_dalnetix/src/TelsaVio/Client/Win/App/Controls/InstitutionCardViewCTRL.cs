/*
 * Displays one institution as a small card of labels (name, type, address, district) with an
 * optional remove image. Assigning Institution reloads the labels through refreshData. Clicking
 * the image raises OnRemoveRequestedMessageHandler with the card's current InstitutionBO, and what
 * happens next is up to whoever subscribes.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Client.Win.Base.Services;

#endregion Using Directives


namespace TelsaVio.Client.Win.App.Controls
{
    public class InstitutionCardViewCTRL : AppBaseUserControl
    {
        #region Internal Members
		private System.Windows.Forms.PictureBox picRemove;
		internal System.Windows.Forms.Label lblDistrict;
		internal System.Windows.Forms.Label lblContactInfo;
		internal System.Windows.Forms.Label lblInstName;
		internal System.Windows.Forms.Label lblInstType;
        #endregion

        #region Private Members
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Starts as a fresh object. refreshData skips new values, so a card that is never assigned
        /// keeps its bracketed placeholder text.
        /// </summary>
        private InstitutionBO _InstitutionBO = new InstitutionBO();
        #endregion

        #region Public Properties

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InstitutionBO Institution
        {
            get { return _InstitutionBO; }
            set 
            { 
                _InstitutionBO = value;
                refreshData(); 
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowRemoveButton
        {
            // Only toggles the image's visibility. A hidden image cannot be clicked, so no remove
            // request can be raised.
            get { return picRemove.Visible; }
            set { picRemove.Visible = value; }
        }

        #endregion Public Properties

        #region Contructors

        public InstitutionCardViewCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        #endregion Contructors

        #region IDisposable Implementations

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion IDisposable Implementations

        #region Public Functions

        public void refreshData()
        {
            // A null or new institution returns early, leaving every label with its previous text.
            if (_InstitutionBO == null || _InstitutionBO.Values.IsNew)
            {
                return;
            }

            // Loads the values before any of them is read below.
            _InstitutionBO.ensureLoaded();
            lblInstName.Text = _InstitutionBO.Values.PrintName;
            // Any exception while reading the type blanks the type label instead of ending the
            // refresh, so address and district are still filled.
            try
            {
                if (_InstitutionBO.Values.Type != null)
                {
                    lblInstType.Text = _InstitutionBO.Values.Type.TypeName;
                }
                else
                {
                    lblInstType.Text = "";
                }
            }
            catch (Exception)
            {
                lblInstType.Text = "";
            }
            lblContactInfo.Text = _InstitutionBO.getAddressName();
            lblDistrict.Text = _InstitutionBO.getDistrictName();
        }

        #endregion Public Functions

        #region Private Functions

		private void requestRemove() {
			// Sends the Institution property as it is at click time, which is null if null was
			// assigned.
			OnRemoveRequested(new RemoveRequestedEventArgs(Institution));
		}
        #endregion Private Functions

        #region Windows Form Designer generated code
      	private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InstitutionCardViewCTRL));
			this.picRemove = new System.Windows.Forms.PictureBox();
			this.lblDistrict = new System.Windows.Forms.Label();
			this.lblContactInfo = new System.Windows.Forms.Label();
			this.lblInstType = new System.Windows.Forms.Label();
			this.lblInstName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// picRemove
			// 
			this.picRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picRemove.Image = ((System.Drawing.Image)(resources.GetObject("picRemove.Image")));
			this.picRemove.Location = new System.Drawing.Point(172, 4);
			this.picRemove.Name = "picRemove";
			this.picRemove.Size = new System.Drawing.Size(19, 18);
			this.picRemove.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picRemove.TabIndex = 28;
			this.picRemove.TabStop = false;
			this.picRemove.Click += new System.EventHandler(this.picRemove_Click);
			// 
			// lblDistrict
			// 
			this.lblDistrict.AutoSize = true;
			this.lblDistrict.BackColor = System.Drawing.Color.Transparent;
			this.lblDistrict.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDistrict.Location = new System.Drawing.Point(6, 65);
			this.lblDistrict.Name = "lblDistrict";
			this.lblDistrict.Size = new System.Drawing.Size(55, 17);
			this.lblDistrict.TabIndex = 26;
			this.lblDistrict.Text = "[District]";
			// 
			// lblContactInfo
			// 
			this.lblContactInfo.AutoSize = true;
			this.lblContactInfo.BackColor = System.Drawing.Color.Transparent;
			this.lblContactInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblContactInfo.Location = new System.Drawing.Point(6, 45);
			this.lblContactInfo.Name = "lblContactInfo";
			this.lblContactInfo.Size = new System.Drawing.Size(81, 17);
			this.lblContactInfo.TabIndex = 25;
			this.lblContactInfo.Text = "[ContactInfo]";
			// 
			// lblInstType
			// 
			this.lblInstType.AutoSize = true;
			this.lblInstType.BackColor = System.Drawing.Color.Transparent;
			this.lblInstType.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblInstType.Location = new System.Drawing.Point(6, 24);
			this.lblInstType.Name = "lblInstType";
			this.lblInstType.Size = new System.Drawing.Size(124, 19);
			this.lblInstType.TabIndex = 24;
			this.lblInstType.Text = "[Institution Type]";
			// 
			// lblInstName
			// 
			this.lblInstName.AutoSize = true;
			this.lblInstName.BackColor = System.Drawing.Color.Transparent;
			this.lblInstName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblInstName.ForeColor = System.Drawing.Color.DarkOrange;
			this.lblInstName.Location = new System.Drawing.Point(6, 4);
			this.lblInstName.Name = "lblInstName";
			this.lblInstName.Size = new System.Drawing.Size(148, 19);
			this.lblInstName.TabIndex = 23;
			this.lblInstName.Text = "[Institution Name]";
			// 
			// InstitutionCardViewCTRL
			// 
			this.Controls.Add(this.picRemove);
			this.Controls.Add(this.lblDistrict);
			this.Controls.Add(this.lblContactInfo);
			this.Controls.Add(this.lblInstType);
			this.Controls.Add(this.lblInstName);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Name = "InstitutionCardViewCTRL";
			this.Size = new System.Drawing.Size(195, 82);
			this.ResumeLayout(false);

		}
        #endregion

        #region Private Functions

        private void InitializeComponents()
        {
			// WinForms accepts a transparent BackColor only after this style is enabled, so these
			// two lines must stay in this order.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = System.Drawing.Color.Transparent;
            localizeUserControlControls(this);
			// Replaces the resource image set in InitializeComponent with the shared Delete.png
			// image.
			picRemove.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Delete.png");
        }

        #endregion Private Functions

        #region Event Handlers

		#region Custom events
		public event RemoveRequestedEventHandler OnRemoveRequestedMessageHandler;
		/// <summary>
		/// With no subscribers, a click does nothing.
		/// </summary>
		protected void OnRemoveRequested(RemoveRequestedEventArgs e) {
			if (OnRemoveRequestedMessageHandler != null) {
				OnRemoveRequestedMessageHandler(this, e);
			}
		}
		#endregion
		private void picRemove_Click(object sender, System.EventArgs e) {
			requestRemove();
		}
		#endregion 
		
		#region Local classes/method invoke classes and delegates
		/// <summary>
		/// Carries, as a public field, the institution of the card that raised the request.
		/// </summary>
		public class RemoveRequestedEventArgs : System.EventArgs {
			public InstitutionBO Institution;

			#region Constructors
			public RemoveRequestedEventArgs(InstitutionBO pInstitution) : base() {
				Institution = pInstitution;
			}
			#endregion
		};
		public delegate void RemoveRequestedEventHandler(object sender, RemoveRequestedEventArgs e);
		#endregion
    }
}
