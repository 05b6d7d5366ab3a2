/*
 * Modal dialog telling the user the server is busy. It offers Close, Try again, and a link that
 * opens the error log in Notepad. The designer builds the controls, then localization replaces
 * their texts. Try again carries DialogResult.Retry, so a caller using ShowDialog can tell it
 * apart from Close or Escape.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using Seltevan.Common.Utils;

namespace TelsaVio.Shared
{
	/// <summary>
	/// Form for displaying error message when the server is too busy
	/// </summary>
	
	internal class TimeoutErrorFRM : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.Label lblErrEncountered;
		private System.Windows.Forms.Label lblInfo1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblViewInfo;
		private System.Windows.Forms.LinkLabel lblShowDetail;
        private Button button1;

        /// <summary>
		/// Framework Designer definovany konstruktor
		/// </summary>
		public TimeoutErrorFRM()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must follow InitializeComponent because it localizes controls that method creates.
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
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void showErrorLog()
		{
			try 
			{
				Process sProcess = new Process();
				sProcess.EnableRaisingEvents = false;
				sProcess.StartInfo.FileName = "notepad.exe";
				// The log path is the log folder plus a fixed file name. Any failure starting
				// Notepad is caught and reported in a message box instead of propagating.
				sProcess.StartInfo.Arguments = LogHelper.getLogFolder() + @"\memphis-error.log";
				sProcess.Start();
			} 
			catch
			{
				MessageBox.Show("Error occured while trying to show the error log!","Problem",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		//
		//		zmeni text pozadovaneho stringu na pozadovanom form-e
		//
		protected string LocalizeKey(string pKey, string pDefault)	
		{
			// Looks the key up through the shared localization helper, with this form as context
			// and pDefault supplied as the fallback text.
			return LocalizationHelper.Instance.getResString(this, pKey, pDefault); //spoločná trieda starajúca sa o lokalizáciu
		}	


		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimeoutErrorFRM));
			this.lblHeader = new System.Windows.Forms.Label();
			this.lblErrEncountered = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblInfo1 = new System.Windows.Forms.Label();
			this.cmdClose = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblShowDetail = new System.Windows.Forms.LinkLabel();
			this.lblViewInfo = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblHeader
			// 
			this.lblHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblHeader.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHeader.ForeColor = System.Drawing.Color.ForestGreen;
			this.lblHeader.Location = new System.Drawing.Point(0, 0);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(479, 45);
			this.lblHeader.TabIndex = 0;
			this.lblHeader.Text = "  Server is too busy.";
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblErrEncountered
			// 
			this.lblErrEncountered.AutoSize = true;
			this.lblErrEncountered.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblErrEncountered.Location = new System.Drawing.Point(12, 54);
			this.lblErrEncountered.Name = "lblErrEncountered";
			this.lblErrEncountered.Size = new System.Drawing.Size(456, 23);
			this.lblErrEncountered.TabIndex = 1;
			this.lblErrEncountered.Text = "Server is too busy or whole system is not responsible.";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lblInfo1);
			this.groupBox1.Location = new System.Drawing.Point(12, 113);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(457, 72);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			// 
			// lblInfo1
			// 
			this.lblInfo1.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblInfo1.Location = new System.Drawing.Point(12, 17);
			this.lblInfo1.Name = "lblInfo1";
			this.lblInfo1.Size = new System.Drawing.Size(440, 50);
			this.lblInfo1.TabIndex = 5;
			this.lblInfo1.Text = "If is it possible wait a few minutes and try this operation again later.";
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cmdClose.BackColor = System.Drawing.Color.AliceBlue;
			this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdClose.ForeColor = System.Drawing.Color.RoyalBlue;
			this.cmdClose.Location = new System.Drawing.Point(402, 194);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(69, 21);
			this.cmdClose.TabIndex = 48;
			this.cmdClose.Text = "&Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(434, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(31, 32);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 50;
			this.pictureBox1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lblShowDetail);
			this.panel1.Controls.Add(this.lblViewInfo);
			this.panel1.Location = new System.Drawing.Point(12, 85);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(457, 25);
			this.panel1.TabIndex = 51;
			// 
			// lblShowDetail
			// 
			this.lblShowDetail.AutoSize = true;
			this.lblShowDetail.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblShowDetail.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblShowDetail.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lblShowDetail.Location = new System.Drawing.Point(183, 0);
			this.lblShowDetail.Name = "lblShowDetail";
			this.lblShowDetail.Size = new System.Drawing.Size(91, 23);
			this.lblShowDetail.TabIndex = 5;
			this.lblShowDetail.TabStop = true;
			this.lblShowDetail.Text = "click here.";
			this.lblShowDetail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblShowDetail_LinkClicked_1);
			// 
			// lblViewInfo
			// 
			this.lblViewInfo.AutoSize = true;
			this.lblViewInfo.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblViewInfo.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblViewInfo.Location = new System.Drawing.Point(0, 0);
			this.lblViewInfo.Name = "lblViewInfo";
			this.lblViewInfo.Size = new System.Drawing.Size(183, 23);
			this.lblViewInfo.TabIndex = 4;
			this.lblViewInfo.Text = "To view detailed info,";
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.button1.BackColor = System.Drawing.Color.AliceBlue;
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.ForeColor = System.Drawing.Color.Green;
			this.button1.Location = new System.Drawing.Point(205, 195);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(69, 21);
			this.button1.TabIndex = 48;
			this.button1.Text = "&Try again";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// TimeoutErrorFRM
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(479, 222);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.lblErrEncountered);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lblHeader);
			this.Controls.Add(this.button1);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "TimeoutErrorFRM";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Timeout error";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ErrorFRM_KeyPress);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void InitializeComponents()
		{
			this.Text = LocalizationHelper.Instance.getResString(this, "frmCaption", this.Text); //spoločná trieda starajúca sa o lokalizáciu
			LocalizationHelper.Instance.localizeFormControls(this); //spoločná trieda starajúca sa o lokalizáciu
			LocalizationHelper.Instance.localizeControlOnForm(lblInfo1);
			LocalizationHelper.Instance.localizeControlOnForm(lblShowDetail);
			// The indent is added after localization, so it also applies to a header text replaced
			// by a localized string.
			lblHeader.Text = "  " + lblHeader.Text;
		}
		

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void ErrorFRM_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 27 is Escape. KeyPreview is enabled in the designer, so the form sees the
			// key even when a child control has focus.
			if (e.KeyChar.Equals((char)27)) {this.Close();}
		}

		private void lblShowDetail_LinkClicked_1(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			showErrorLog();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult is Retry, so a caller of ShowDialog receives Retry when
			// the form closes.
			this.Close();
		}
	}
}
