/*
 * A popup form that hosts a caller-supplied control in its body, with an optional title/value
 * header and OK and Cancel image buttons at the bottom. Every way of closing (OK click, Cancel
 * click, Escape and Enter) builds a DialogCloseEventArgs and raises OnDialogCloseMessageHandler.
 * The form sets DialogResult and closes only if no handler changed the result to Abort. OK and
 * Enter first run ValidateChildren and stay open if validation fails. KeyPreview is on so the
 * form's KeyPress handler sees Escape and Enter before the hosted control does.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

using welvolor.dalnetix.Client.Win.Base.Controls;

using TelsaVio.Client.Win.Base.Services;

using dalnetix.Client.Win.SharedResources;

using Seltevan.Common.Utils;

using welvolor.Common.Utils;

namespace TelsaVio.Client.Win.Base.Forms
{
	public class PopupControlContainerFRM : AppBaseForm
	{
		private System.Windows.Forms.PictureBox cmdOk;
		private System.Windows.Forms.PictureBox cmdCancel;
		private ImprovedPanelCTRL panHeader;
		private System.Windows.Forms.Label lblCaptionValue;
		private System.Windows.Forms.Label lblCaptionTitle;
		private System.Windows.Forms.Label lblInfo;
		private ImprovedPanelCTRL panBody;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Control _bodyControl;
		private bool _dispOk;
		private bool _dispHeader;
		private ImprovedPanelCTRL panelBottom;

		/// <summary>
		/// Must not be null, because the setter at once reparents the control into panBody and
		/// docks it to fill. A transparent control also makes panBody transparent so the form
		/// background shows through.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.Control DetailControl 
		{  
			get {return _bodyControl;}
			set
			{
				_bodyControl = value;
				_bodyControl.Parent = this.panBody;
				_bodyControl.Dock = DockStyle.Fill;
				if (_bodyControl.BackColor == Color.Transparent)
					panBody.BackColor = Color.Transparent;
			}
		}

		/// <summary>
		/// Only toggles the OK image; Cancel stays visible.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayOkButton 
		{
			get
			{
				return  _dispOk;
			}
			set
			{
				_dispOk = value;
				cmdOk.Visible = value;
				if (_bodyControl != null)
					_bodyControl.Dock = DockStyle.Fill;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayHeader 
		{
			get { return _dispHeader; }
			set
			{ 
				_dispHeader = value;
				panHeader.Visible = value;

				resizeBody();
			}
		}

		public System.Windows.Forms.Label ExternalInfo 
		{ 
			get {return this.lblInfo;} 
		}

		/// <summary>
		/// Defaults to true. When false, Enter is ignored but Escape still cancels.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableEnterAsDialogResultOK
		{
			get
			{
				return _EnableEnterAsDialogResultOK;
			}
			set
			{
				_EnableEnterAsDialogResultOK = value;
			}
		}
		private bool _EnableEnterAsDialogResultOK = true;

		public PopupControlContainerFRM()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitializeComponents();
		}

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

		/// <summary>
		/// Neither argument may be null, since Equals is called on both. Example: ("", "42") shows
		/// the header with only the value label, moved to the title's left position. ("Order",
		/// "42") places the value 10 pixels right of the auto-sized title label.
		/// </summary>
		public void SetHeaderValues(string pTitle,string pValue)
		{
			// The header is hidden only when both strings are empty.
			if ((pTitle.Equals(""))
				&& (pValue.Equals("")))
				DisplayHeader = false;
			else
				DisplayHeader = true;
			
			if (pTitle.Equals(""))
			{
				lblCaptionTitle.Visible = false;
				lblCaptionValue.Left = lblCaptionTitle.Left;
			}
			else
			{
				lblCaptionTitle.Visible = true;
				lblCaptionTitle.Text = pTitle;
				lblCaptionValue.Left = lblCaptionTitle.Left + lblCaptionTitle.Width + 10;
			}
			if (pValue.Equals(""))
				lblCaptionValue.Visible = false;
			else
			{
				lblCaptionValue.Visible = true;
				lblCaptionValue.Text = pValue;
			}
		}

		#region Dialog Events

		private void resizeBody()
		{
		}

		#region OnDialogClose

		/// <summary>
		/// DlgResult is a writable field: a close handler sets it to DialogResult.Abort to keep the
		/// form open.
		/// </summary>
		public class DialogCloseEventArgs : System.EventArgs
		{
			public System.Windows.Forms.DialogResult DlgResult;

			public DialogCloseEventArgs(System.Windows.Forms.DialogResult pDialogResult)
			{
				this.DlgResult = pDialogResult;
			}
		}

		public delegate void DialogCloseEventHandler(object sender, DialogCloseEventArgs e);
		public event DialogCloseEventHandler	OnDialogCloseMessageHandler;

		protected void OnDialogClose(DialogCloseEventArgs e)
		{
			if (OnDialogCloseMessageHandler != null)
			{
				OnDialogCloseMessageHandler(this, e);
			}
		}

		#endregion

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopupControlContainerFRM));
			this.cmdOk = new System.Windows.Forms.PictureBox();
			this.cmdCancel = new System.Windows.Forms.PictureBox();
			this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
			this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
			this.lblCaptionValue = new System.Windows.Forms.Label();
			this.lblCaptionTitle = new System.Windows.Forms.Label();
			this.lblInfo = new System.Windows.Forms.Label();
			this.panelBottom = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
			((System.ComponentModel.ISupportInitialize)(this.cmdOk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmdCancel)).BeginInit();
			this.panHeader.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdOk
			// 
			this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOk.BackColor = System.Drawing.Color.Transparent;
			this.cmdOk.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOk.Image = ((System.Drawing.Image)(resources.GetObject("cmdOk.Image")));
			this.cmdOk.Location = new System.Drawing.Point(220, 5);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(26, 26);
			this.cmdOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.cmdOk.TabIndex = 8;
			this.cmdOk.TabStop = false;
			this.cmdOk.Click += new System.EventHandler(this.cmdConfDataOk_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.BackColor = System.Drawing.Color.Transparent;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
			this.cmdCancel.Location = new System.Drawing.Point(250, 5);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(26, 26);
			this.cmdCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.cmdCancel.TabIndex = 7;
			this.cmdCancel.TabStop = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdConfDataCancel_Click);
			// 
			// panBody
			// 
			this.panBody.BackColor = System.Drawing.Color.White;
			this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panBody.Location = new System.Drawing.Point(0, 0);
			this.panBody.Name = "panBody";
			this.panBody.Size = new System.Drawing.Size(292, 241);
			this.panBody.TabIndex = 9;
			// 
			// panHeader
			// 
			this.panHeader.BackColor = System.Drawing.Color.Transparent;
			this.panHeader.Controls.Add(this.lblCaptionValue);
			this.panHeader.Controls.Add(this.lblCaptionTitle);
			this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panHeader.Location = new System.Drawing.Point(0, 0);
			this.panHeader.Name = "panHeader";
			this.panHeader.Size = new System.Drawing.Size(292, 41);
			this.panHeader.TabIndex = 10;
			// 
			// lblCaptionValue
			// 
			this.lblCaptionValue.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCaptionValue.ForeColor = System.Drawing.Color.Orange;
			this.lblCaptionValue.Location = new System.Drawing.Point(99, 9);
			this.lblCaptionValue.Name = "lblCaptionValue";
			this.lblCaptionValue.Size = new System.Drawing.Size(175, 23);
			this.lblCaptionValue.TabIndex = 9;
			this.lblCaptionValue.Text = "[Value]";
			// 
			// lblCaptionTitle
			// 
			this.lblCaptionTitle.AutoSize = true;
			this.lblCaptionTitle.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCaptionTitle.Location = new System.Drawing.Point(5, 9);
			this.lblCaptionTitle.Name = "lblCaptionTitle";
			this.lblCaptionTitle.Size = new System.Drawing.Size(64, 18);
			this.lblCaptionTitle.TabIndex = 8;
			this.lblCaptionTitle.Text = "[Title]";
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(0, 0);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(100, 23);
			this.lblInfo.TabIndex = 0;
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.cmdOk);
			this.panelBottom.Controls.Add(this.cmdCancel);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 241);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(292, 36);
			this.panelBottom.TabIndex = 11;
			// 
			// PopupControlContainerFRM
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.panHeader);
			this.Controls.Add(this.panBody);
			this.Controls.Add(this.panelBottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.Name = "PopupControlContainerFRM";
			this.Text = "PopupControlContainerFRM";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PopupControlContainerFRM_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.cmdOk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmdCancel)).EndInit();
			this.panHeader.ResumeLayout(false);
			this.panHeader.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs after the designer code. It localizes the caption, passing the current text along,
		/// and hides the header until SetHeaderValues is called with text. It then swaps the button
		/// images for ones looked up by name in ImageListFRM and applies the shared style
		/// resources.
		/// </summary>
		private void InitializeComponents()
		{
			//localize form
			this.Text = LocalizationHelper.Instance.getResString(this,"frmCaption", this.Text);

			resizeBody();
			SetHeaderValues("", "");

			cmdOk.Image = ImageListFRM.Instance.ilstGetImageFromName("Ok.png");
			cmdCancel.Image = ImageListFRM.Instance.ilstGetImageFromName("Delete.png");

			WinFormStyleHelper winStyleH = WinFormStyleHelper.Instance;
            winStyleH.LoadResources(this);
		}

		#region ok/cancel

		private void cmdConfDataOk_Click(object sender, System.EventArgs e)
		{
			// validate chid components
			if (!ValidateChildren())
				return;
			
			DialogCloseEventArgs args = new DialogCloseEventArgs(DialogResult.OK);
			OnDialogClose(args);
			// A handler vetoes the close by setting Abort; any other value still closes with OK.
			if (args.DlgResult == DialogResult.Abort)
				return;

			DialogResult = DialogResult.OK;
			Close();
		}

		private void cmdConfDataCancel_Click(object sender, System.EventArgs e)
		{
			DialogCloseEventArgs args = new DialogCloseEventArgs(DialogResult.Cancel);
			OnDialogClose(args);
			if (args.DlgResult == DialogResult.Abort)
				return;

			DialogResult = DialogResult.Cancel;
			Close();
		}

		#endregion

		/// <summary>
		/// Compares key characters, so Escape is char 27 and Return is char 13; other keys pass
		/// through untouched.
		/// </summary>
		private void PopupControlContainerFRM_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char) System.Windows.Forms.Keys.Escape)
			{
				DialogCloseEventArgs args = new DialogCloseEventArgs(DialogResult.Cancel);
				OnDialogClose(args);
				if (args.DlgResult == DialogResult.Abort)
					return;

				DialogResult = DialogResult.Cancel;
				Close();
			}
			else if (e.KeyChar == (char) System.Windows.Forms.Keys.Return)
			{
				if (!EnableEnterAsDialogResultOK)
					return;

				// validate chid components
				if (!ValidateChildren())
					return;
			
				DialogCloseEventArgs args = new DialogCloseEventArgs(DialogResult.OK);
				OnDialogClose(args);
				if (args.DlgResult == DialogResult.Abort)
					return;

				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
