/*
 * Shows one institution in a wide panel: name, type caption and district on the left, contact
 * details on the right, or a "(not selected)" note while the institution is new. Assigning
 * Institution stores the object and calls refreshData, which loads it and sets label visibility
 * and text. The change button opens a search dialog through GuiRequestor, and the completion
 * handler, matched by token, assigns the chosen institution back through the same property. The
 * remove button only raises OnRemoveRequestMessageHandler, leaving the removal to the listener.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls
{
	using Services = TelsaVio.Client.Win.Base.Services;

	public class InstitutionViewWideCTRL : AppBaseUserControl
	{
		private Infragistics.Win.Misc.UltraLabel lblNotSelected;
		private Infragistics.Win.Misc.UltraLabel lblDistrict;
		private Infragistics.Win.Misc.UltraButton cmdRemove;
		private Infragistics.Win.Misc.UltraButton cmdChange;
		private ContactInfoViewCTRL continfoMain;
		private Infragistics.Win.Misc.UltraLabel lblInstName;
		private Infragistics.Win.Misc.UltraLabel lblInstTypeName;
		private System.ComponentModel.IContainer components;
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL tlpMain;

		private Core.Objects.InstitutionBO _instBO;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Core.Objects.InstitutionBO Institution
		{
			get { return _instBO; }
			set
			{ 
				// Every assignment reloads the display, even of the same object; null is stored
				// but the labels keep their old state because refreshData returns early.
				_instBO = value;
				refreshData();
			}
		}

		private bool _displayChangeButton = false;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayChangeButton
		{
			get { return _displayChangeButton; }
			set
			{
				_displayChangeButton = value;
				cmdChange.Visible = value;
			}
		}

		private bool _displayRemoveButton = false;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayRemoveButton
		{
			get { return _displayRemoveButton; }
			set
			{
				_displayRemoveButton = value;
				cmdRemove.Visible = value;
			}
		}

		/// <summary>
		/// Holds the token, result and parameters of the current browse; its EventHandler is wired
		/// in InitializeComponents, so in design mode it stays unset.
		/// </summary>
		private Services.GuiRequestor.DialogListener _browseInstDL = new Services.GuiRequestor.DialogListener();

		public InstitutionViewWideCTRL()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitializeComponents();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public void refreshData()
		{
			if(_instBO == null || IsDesignMode) return;

			_instBO.ensureLoaded();

			lblNotSelected.Visible = _instBO.IsNew;
			lblDistrict.Visible = !_instBO.IsNew;
			lblInstName.Visible = !_instBO.IsNew;
			lblInstTypeName.Visible = !_instBO.IsNew;

			// A new institution has nothing to show, so the note label is moved to the corner and
			// stretched to the whole control.
			if(_instBO.IsNew)
			{
				lblNotSelected.Location = new Point(0,0);
				lblNotSelected.Size = Size;
			}
			else
			{
				lblNotSelected.Visible = false;
				lblInstName.Text = _instBO.Values.PrintName;
				lblInstTypeName.Text = _instBO.InstitutionTypeCaption;
			}

			if(_instBO.HasAddress)
			{
				Core.Objects.AddressBO addrBO = new Core.Objects.AddressBO(_instBO.Values.Address);
				addrBO.ensureLoaded();
				lblDistrict.Top = lblInstTypeName.Bottom + 5;
				lblDistrict.Visible = _instBO.HasDistrict;
				lblDistrict.Text = _instBO.getDistrictName();

				continfoMain.Visible = true;
				continfoMain.Name = _instBO.Values.DisplayName;
				continfoMain.Address = new Core.Objects.AddressBO(_instBO.Values.Address);
			}
			else
			{
				lblDistrict.Visible = false;
				continfoMain.Visible = false;
			}

			// Ends the contact view 5 pixels above the change button when it shows, otherwise 5
			// pixels above its bottom edge; with continfoMain.Top 3 and the button spanning 138 to
			// 163 that gives 130 or 155.
			continfoMain.Height = (cmdChange.Visible) ? cmdChange.Top - continfoMain.Top - 5 : cmdChange.Bottom - continfoMain.Top - 5;
		}

		/// <summary>
		/// Empties the texts only; visibility and the stored institution stay, so the next
		/// refreshData fills the labels again.
		/// </summary>
		public void clear()
		{
			lblInstName.Text = "";	lblInstTypeName.Text = "";	lblDistrict.Text = "";
			continfoMain.Clear();
		}

		public bool browseInstitution()
		{
			// A fresh token per browse lets the completion handler skip replies meant for other
			// dialogs.
			_browseInstDL.NewToken();
			Services.GuiRequestor.Instance.OnDialogCompletedMessageHandler += _browseInstDL.EventHandler;
			Services.GuiRequestor.Instance.DemandFormDisplay(
				Services.GuiRequestor.FormTypes.MainSearchFRM, 
				new object[] { true, _browseInstDL.Token, "institution" }
				);
			// The result is read straight after the display request, so it reflects this browse
			// only if browseInst_DialogCompleted has already run for the new token.
			return (_browseInstDL.DialogResult.Equals(DialogResult.OK));
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblNotSelected = new Infragistics.Win.Misc.UltraLabel();
			this.lblDistrict = new Infragistics.Win.Misc.UltraLabel();
			this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
			this.cmdChange = new Infragistics.Win.Misc.UltraButton();
			this.lblInstName = new Infragistics.Win.Misc.UltraLabel();
			this.lblInstTypeName = new Infragistics.Win.Misc.UltraLabel();
			this.continfoMain = new TelsaVio.Client.Win.App.Controls.ContactInfoViewCTRL();
			this.tlpMain = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
			this.tlpMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblNotSelected
			// 
			this.lblNotSelected.ForeColor = System.Drawing.Color.DimGray;
			this.lblNotSelected.Location = new System.Drawing.Point(3, 99);
			this.lblNotSelected.Margin = new System.Windows.Forms.Padding(3, 8, 3, 10);
			this.lblNotSelected.Name = "lblNotSelected";
			this.lblNotSelected.Size = new System.Drawing.Size(100, 21);
			this.lblNotSelected.TabIndex = 58;
			this.lblNotSelected.Text = "(not selected)";
			this.lblNotSelected.Visible = false;
			// 
			// lblDistrict
			// 
			this.lblDistrict.AutoSize = true;
			this.lblDistrict.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblDistrict.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDistrict.ForeColor = System.Drawing.Color.Green;
			this.lblDistrict.Location = new System.Drawing.Point(3, 70);
			this.lblDistrict.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.lblDistrict.Name = "lblDistrict";
			this.lblDistrict.Size = new System.Drawing.Size(74, 18);
			this.lblDistrict.TabIndex = 60;
			this.lblDistrict.Text = "[District]";
			this.lblDistrict.Visible = false;
			// 
			// cmdRemove
			// 
			this.cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdRemove.Location = new System.Drawing.Point(110, 138);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new System.Drawing.Size(75, 25);
			this.cmdRemove.TabIndex = 56;
			this.cmdRemove.Text = "remove";
			this.cmdRemove.Visible = false;
			this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
			// 
			// cmdChange
			// 
			this.cmdChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmdChange.Location = new System.Drawing.Point(191, 138);
			this.cmdChange.Name = "cmdChange";
			this.cmdChange.Size = new System.Drawing.Size(75, 25);
			this.cmdChange.TabIndex = 55;
			this.cmdChange.Text = "change …";
			this.cmdChange.Visible = false;
			this.cmdChange.Click += new System.EventHandler(this.cmdChange_Click);
			// 
			// lblInstName
			// 
			this.lblInstName.AutoSize = true;
			this.lblInstName.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblInstName.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblInstName.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblInstName.Location = new System.Drawing.Point(3, 8);
			this.lblInstName.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.lblInstName.Name = "lblInstName";
			this.lblInstName.Size = new System.Drawing.Size(182, 22);
			this.lblInstName.TabIndex = 52;
			this.lblInstName.Text = "[Institution Name]";
			this.lblInstName.Visible = false;
			// 
			// lblInstTypeName
			// 
			this.lblInstTypeName.AutoSize = true;
			this.lblInstTypeName.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblInstTypeName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblInstTypeName.Location = new System.Drawing.Point(3, 41);
			this.lblInstTypeName.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.lblInstTypeName.Name = "lblInstTypeName";
			this.lblInstTypeName.Size = new System.Drawing.Size(167, 18);
			this.lblInstTypeName.TabIndex = 61;
			this.lblInstTypeName.Text = "[Institution Type Name]";
			this.lblInstTypeName.Visible = false;
			// 
			// continfoMain
			// 
			this.continfoMain.Address = null;
			this.continfoMain.AutoScroll = true;
			this.continfoMain.BackColor = System.Drawing.Color.Transparent;
			this.continfoMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.continfoMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.continfoMain.IGStyleSetName = "";
			this.continfoMain.Location = new System.Drawing.Point(208, 3);
			this.continfoMain.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
			this.continfoMain.Name = "continfoMain";
			this.tlpMain.SetRowSpan(this.continfoMain, 4);
			this.continfoMain.Size = new System.Drawing.Size(166, 124);
			this.continfoMain.TabIndex = 57;
			// 
			// tlpMain
			// 
			this.tlpMain.ColumnCount = 2;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.Controls.Add(this.lblInstName, 0, 0);
			this.tlpMain.Controls.Add(this.cmdChange, 1, 4);
			this.tlpMain.Controls.Add(this.cmdRemove, 0, 4);
			this.tlpMain.Controls.Add(this.continfoMain, 1, 0);
			this.tlpMain.Controls.Add(this.lblInstTypeName, 0, 1);
			this.tlpMain.Controls.Add(this.lblDistrict, 0, 2);
			this.tlpMain.Controls.Add(this.lblNotSelected, 0, 3);
			this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpMain.Location = new System.Drawing.Point(0, 0);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 5;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tlpMain.Size = new System.Drawing.Size(377, 166);
			this.tlpMain.TabIndex = 62;
			// 
			// InstitutionViewWideCTRL
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.tlpMain);
			this.Name = "InstitutionViewWideCTRL";
			this.Size = new System.Drawing.Size(377, 166);
			this.tlpMain.ResumeLayout(false);
			this.tlpMain.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region some data shiet

		#region overridables
		#endregion
		
		#region methods
		private void InitializeComponents()
		{
			if(IsDesignMode) return;

			SetStyle(ControlStyles.DoubleBuffer, true);
			this.BackColor = Color.Transparent;

			localizeUserControlControls(this);

			_browseInstDL.EventHandler = new Services.GuiRequestor.DialogCompletedEventHandler(browseInst_DialogCompleted);

			welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
		}
		#endregion

		#region event handling
		#region remove
		public event RemoveRequestEventHandler OnRemoveRequestMessageHandler;
		protected void OnRemoveRequest(RemoveRequestEventArgs e)
		{
			if(OnRemoveRequestMessageHandler != null)
			{
				OnRemoveRequestMessageHandler(this, e);
			}
		}
		public class RemoveRequestEventArgs : EventArgs
		{
			public RemoveRequestEventArgs() {}
		}
		public delegate void RemoveRequestEventHandler(object sender, RemoveRequestEventArgs e);
		#endregion 
		#endregion

		#region GUI event handling
		private void cmdRemove_Click(object sender, EventArgs e)
		{
			OnRemoveRequest(new RemoveRequestEventArgs());
		}

		private void cmdChange_Click(object sender, EventArgs e)
		{
			browseInstitution();
		}

		private void browseInst_DialogCompleted(object sender, Services.GuiRequestor.DialogCompletedEventArgs e)
		{
			// Skips completions with no token or another token; in that case the handler also
			// stays subscribed.
			if(e == null || e.Token == null || !e.Token.Equals(_browseInstDL.Token)) return;

			_browseInstDL.Parameters = e.Parameters;
			_browseInstDL.DialogResult = e.DialogResult;
			if(e.DialogResult.Equals(DialogResult.OK))
			{
				// The search form returns the chosen institution as the first parameter; going
				// through the property redraws the view.
				Institution = (Core.Objects.InstitutionBO)e.Parameters[0];
			}

			// Unsubscribes only after a matching reply, so each browse adds and removes the
			// handler once.
			Services.GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _browseInstDL.EventHandler;
		}

		#endregion GUI event handling
		#endregion // some data shiet
	}
}
