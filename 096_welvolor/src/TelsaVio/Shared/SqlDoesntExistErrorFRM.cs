/*
 * Shows a fixed dialog when the database server cannot be reached, listing localized steps and the
 * current state of the SQL Server service named by DataCFG.SqlServer. After the designer layout is
 * built, InitializeComponents replaces each label's text with its localized string and fills in
 * the countdown and the service state. A one-second timer then decrements secondsCountDown,
 * refreshes both labels and turns the Try again button green once the service reports Running. At
 * zero the dialog closes with DialogResult.Retry, the same result the Try again button carries;
 * Close and Escape close without setting one.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;

using Seltevan.Common.Utils;
using TelsaVio.Config;

namespace TelsaVio.Shared
{
	internal class SqlDoesntExistErrorFRM : Form
	{
		private Button cmdClose;
		private PictureBox pictureBox1;
		private System.ComponentModel.IContainer components;

		private Label lblSQLConnectionHeader;
		private Label lblPreventHeader;
		private Label lblWhat0;
		private Label lblWhat1;
		private Label lblServerState;
		private Timer timer1;
		private TableLayoutPanel improvedTableLayoutPanelCTRL1;
		private Label lblPrevent1;
		private Label lblSQLErrorWhatHeader;
		private Label lblWhat2;
		private Label lblWhat3;
		private Label lblPrevent2;
		/// <summary>
		/// Seconds left before the dialog closes itself with Retry; it is formatted into lblWhat1
		/// at startup and on every tick.
		/// </summary>
		private int secondsCountDown = 20;
		private Button btnTryAgain;

		public SqlDoesntExistErrorFRM()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because each lookup passes the designer text as
			// the fallback string.
			InitializeComponents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Fetches the localized string for pKey on this form through LocalizationHelper, passing
		/// pDefault as the fallback text.
		/// </summary>
		protected string LocalizeKey(string pKey, string pDefault)
		{
			return LocalizationHelper.Instance.getResString(this, pKey, pDefault);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlDoesntExistErrorFRM));
			this.lblSQLConnectionHeader = new System.Windows.Forms.Label();
			this.lblPreventHeader = new System.Windows.Forms.Label();
			this.lblServerState = new System.Windows.Forms.Label();
			this.lblWhat0 = new System.Windows.Forms.Label();
			this.lblWhat1 = new System.Windows.Forms.Label();
			this.cmdClose = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.btnTryAgain = new System.Windows.Forms.Button();
			this.improvedTableLayoutPanelCTRL1 = new System.Windows.Forms.TableLayoutPanel();
			this.lblSQLErrorWhatHeader = new System.Windows.Forms.Label();
			this.lblWhat2 = new System.Windows.Forms.Label();
			this.lblWhat3 = new System.Windows.Forms.Label();
			this.lblPrevent2 = new System.Windows.Forms.Label();
			this.lblPrevent1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.improvedTableLayoutPanelCTRL1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSQLConnectionHeader
			// 
			this.lblSQLConnectionHeader.BackColor = System.Drawing.Color.Transparent;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblSQLConnectionHeader, 2);
			this.lblSQLConnectionHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSQLConnectionHeader.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSQLConnectionHeader.ForeColor = System.Drawing.Color.Red;
			this.lblSQLConnectionHeader.Location = new System.Drawing.Point(23, 90);
			this.lblSQLConnectionHeader.Margin = new System.Windows.Forms.Padding(3, 0, 3, 20);
			this.lblSQLConnectionHeader.Name = "lblSQLConnectionHeader";
			this.lblSQLConnectionHeader.Size = new System.Drawing.Size(497, 31);
			this.lblSQLConnectionHeader.TabIndex = 0;
			this.lblSQLConnectionHeader.Text = "Unable to run the application";
			this.lblSQLConnectionHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblSQLConnectionHeader.Click += new System.EventHandler(this.lblHeader_Click);
			// 
			// lblPreventHeader
			// 
			this.lblPreventHeader.AutoSize = true;
			this.lblPreventHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblPreventHeader, 2);
			this.lblPreventHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblPreventHeader.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblPreventHeader.ForeColor = System.Drawing.Color.Black;
			this.lblPreventHeader.Location = new System.Drawing.Point(23, 331);
			this.lblPreventHeader.Margin = new System.Windows.Forms.Padding(3, 0, 3, 15);
			this.lblPreventHeader.Name = "lblPreventHeader";
			this.lblPreventHeader.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.lblPreventHeader.Size = new System.Drawing.Size(497, 24);
			this.lblPreventHeader.TabIndex = 1;
			this.lblPreventHeader.Text = "How to prevent this problem?";
			this.lblPreventHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblServerState
			// 
			this.lblServerState.AutoSize = true;
			this.lblServerState.BackColor = System.Drawing.Color.Transparent;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblServerState, 2);
			this.lblServerState.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblServerState.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblServerState.Location = new System.Drawing.Point(23, 141);
			this.lblServerState.Margin = new System.Windows.Forms.Padding(3, 0, 3, 25);
			this.lblServerState.Name = "lblServerState";
			this.lblServerState.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.lblServerState.Size = new System.Drawing.Size(497, 56);
			this.lblServerState.TabIndex = 7;
			this.lblServerState.Text = resources.GetString("lblServerState.Text");
			this.lblServerState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblWhat0
			// 
			this.lblWhat0.AutoSize = true;
			this.lblWhat0.BackColor = System.Drawing.Color.Transparent;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblWhat0, 2);
			this.lblWhat0.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblWhat0.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lblWhat0.Location = new System.Drawing.Point(23, 259);
			this.lblWhat0.Name = "lblWhat0";
			this.lblWhat0.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.lblWhat0.Size = new System.Drawing.Size(497, 26);
			this.lblWhat0.TabIndex = 56;
			this.lblWhat0.Text = "1. Windows did not close the application properly. Close this window and try to s" +
    "tart the CRM system again in the usual way.";
			this.lblWhat0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblWhat1
			// 
			this.lblWhat1.AutoSize = true;
			this.lblWhat1.BackColor = System.Drawing.Color.Transparent;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblWhat1, 2);
			this.lblWhat1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblWhat1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lblWhat1.Location = new System.Drawing.Point(23, 285);
			this.lblWhat1.Name = "lblWhat1";
			this.lblWhat1.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.lblWhat1.Size = new System.Drawing.Size(497, 26);
			this.lblWhat1.TabIndex = 5;
			this.lblWhat1.Text = "2. Wait for {0} seconds, the application will try to start the Microsoft SQL Serv" +
    "er service";
			this.lblWhat1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdClose.BackColor = System.Drawing.SystemColors.Control;
			this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdClose.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.cmdClose.Location = new System.Drawing.Point(444, 503);
			this.cmdClose.Margin = new System.Windows.Forms.Padding(3, 3, 10, 20);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(69, 25);
			this.cmdClose.TabIndex = 48;
			this.cmdClose.Text = "&Close";
			this.cmdClose.UseVisualStyleBackColor = false;
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.pictureBox1, 2);
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(244, 20);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(55, 55);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 50;
			this.pictureBox1.TabStop = false;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// btnTryAgain
			// 
			this.btnTryAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTryAgain.BackColor = System.Drawing.SystemColors.Control;
			this.btnTryAgain.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btnTryAgain.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnTryAgain.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.btnTryAgain.Location = new System.Drawing.Point(195, 503);
			this.btnTryAgain.Margin = new System.Windows.Forms.Padding(3, 3, 3, 20);
			this.btnTryAgain.Name = "btnTryAgain";
			this.btnTryAgain.Size = new System.Drawing.Size(161, 25);
			this.btnTryAgain.TabIndex = 48;
			this.btnTryAgain.Text = "&Try again";
			this.btnTryAgain.UseVisualStyleBackColor = false;
			this.btnTryAgain.Click += new System.EventHandler(this.btnTryAgain_Click);
			// 
			// improvedTableLayoutPanelCTRL1
			// 
			this.improvedTableLayoutPanelCTRL1.ColumnCount = 4;
			this.improvedTableLayoutPanelCTRL1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.improvedTableLayoutPanelCTRL1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67.39563F));
			this.improvedTableLayoutPanelCTRL1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.60437F));
			this.improvedTableLayoutPanelCTRL1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblSQLErrorWhatHeader, 1, 3);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.pictureBox1, 1, 0);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblWhat0, 1, 4);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblWhat1, 1, 5);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblSQLConnectionHeader, 1, 1);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblServerState, 1, 2);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblPreventHeader, 1, 10);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblWhat2, 1, 6);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblWhat3, 1, 8);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblPrevent2, 1, 12);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.lblPrevent1, 1, 11);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.cmdClose, 2, 13);
			this.improvedTableLayoutPanelCTRL1.Controls.Add(this.btnTryAgain, 1, 13);
			this.improvedTableLayoutPanelCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.improvedTableLayoutPanelCTRL1.Location = new System.Drawing.Point(0, 0);
			this.improvedTableLayoutPanelCTRL1.Name = "improvedTableLayoutPanelCTRL1";
			this.improvedTableLayoutPanelCTRL1.RowCount = 14;
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.improvedTableLayoutPanelCTRL1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
			this.improvedTableLayoutPanelCTRL1.Size = new System.Drawing.Size(544, 574);
			this.improvedTableLayoutPanelCTRL1.TabIndex = 52;
			// 
			// lblSQLErrorWhatHeader
			// 
			this.lblSQLErrorWhatHeader.AutoSize = true;
			this.lblSQLErrorWhatHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblSQLErrorWhatHeader, 2);
			this.lblSQLErrorWhatHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSQLErrorWhatHeader.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSQLErrorWhatHeader.Location = new System.Drawing.Point(23, 222);
			this.lblSQLErrorWhatHeader.Margin = new System.Windows.Forms.Padding(3, 0, 3, 15);
			this.lblSQLErrorWhatHeader.Name = "lblSQLErrorWhatHeader";
			this.lblSQLErrorWhatHeader.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.lblSQLErrorWhatHeader.Size = new System.Drawing.Size(497, 22);
			this.lblSQLErrorWhatHeader.TabIndex = 51;
			this.lblSQLErrorWhatHeader.Text = "What can you do before contacting IT department?";
			this.lblSQLErrorWhatHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblWhat2
			// 
			this.lblWhat2.AutoSize = true;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblWhat2, 2);
			this.lblWhat2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblWhat2.Location = new System.Drawing.Point(23, 285);
			this.lblWhat2.Name = "lblWhat2";
			this.lblWhat2.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.lblWhat2.Size = new System.Drawing.Size(497, 13);
			this.lblWhat2.TabIndex = 53;
			this.lblWhat2.Text = "3. If the service haven\'t started, please restart your computer";
			this.lblWhat2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblWhat3
			// 
			this.lblWhat3.AutoSize = true;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblWhat3, 2);
			this.lblWhat3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblWhat3.Location = new System.Drawing.Point(23, 298);
			this.lblWhat3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 20);
			this.lblWhat3.Name = "lblWhat3";
			this.lblWhat3.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.lblWhat3.Size = new System.Drawing.Size(497, 13);
			this.lblWhat3.TabIndex = 54;
			this.lblWhat3.Text = "4. If the restart didn\'t help, please contact your IT department";
			this.lblWhat3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPrevent2
			// 
			this.lblPrevent2.AutoSize = true;
			this.lblPrevent2.BackColor = System.Drawing.Color.Transparent;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblPrevent2, 2);
			this.lblPrevent2.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblPrevent2.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lblPrevent2.Location = new System.Drawing.Point(23, 383);
			this.lblPrevent2.Name = "lblPrevent2";
			this.lblPrevent2.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.lblPrevent2.Size = new System.Drawing.Size(497, 13);
			this.lblPrevent2.TabIndex = 55;
			this.lblPrevent2.Text = "2. Set up your Microsoft SQL Server service and Windows properly";
			this.lblPrevent2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPrevent1
			// 
			this.lblPrevent1.AutoSize = true;
			this.lblPrevent1.BackColor = System.Drawing.Color.Transparent;
			this.improvedTableLayoutPanelCTRL1.SetColumnSpan(this.lblPrevent1, 2);
			this.lblPrevent1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblPrevent1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.lblPrevent1.Location = new System.Drawing.Point(23, 370);
			this.lblPrevent1.Name = "lblPrevent1";
			this.lblPrevent1.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.lblPrevent1.Size = new System.Drawing.Size(497, 13);
			this.lblPrevent1.TabIndex = 52;
			this.lblPrevent1.Text = "1. Wait till the application is closed when turning the computer off or hibernatin" +
    "g";
			this.lblPrevent1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SqlDoesntExistErrorFRM
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
			this.ClientSize = new System.Drawing.Size(544, 574);
			this.Controls.Add(this.improvedTableLayoutPanelCTRL1);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.Name = "SqlDoesntExistErrorFRM";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SQL Server Connection Problem";
			this.Load += new System.EventHandler(this.SqlDoesntExistErrorFRM_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ErrorFRM_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.improvedTableLayoutPanelCTRL1.ResumeLayout(false);
			this.improvedTableLayoutPanelCTRL1.PerformLayout();
			this.ResumeLayout(false);
		}

		private void InitializeComponents()
		{
			this.Text = LocalizationHelper.Instance.getResString(this, "frmCaption", this.Text);
			LocalizationHelper.Instance.localizeFormControls(this);

			lblWhat0.Text = LocalizationHelper.Instance.getResString(this, lblWhat0.Name, lblWhat0.Text);
			lblWhat1.Text = string.Format(LocalizationHelper.Instance.getResString(this, lblWhat1.Name, lblWhat1.Text), secondsCountDown);
			lblWhat2.Text = LocalizationHelper.Instance.getResString(this, lblWhat2.Name, lblWhat2.Text);
			lblWhat3.Text = LocalizationHelper.Instance.getResString(this, lblWhat3.Name, lblWhat3.Text);
			lblPrevent1.Text = LocalizationHelper.Instance.getResString(this, lblPrevent1.Name, lblPrevent1.Text);
			lblPrevent2.Text = LocalizationHelper.Instance.getResString(this, lblPrevent2.Name, lblPrevent2.Text);
			lblPreventHeader.Text = LocalizationHelper.Instance.getResString(this, lblPreventHeader.Name, lblPreventHeader.Text);
			lblSQLErrorWhatHeader.Text = LocalizationHelper.Instance.getResString(this, lblSQLErrorWhatHeader.Name, lblSQLErrorWhatHeader.Text);
			lblSQLConnectionHeader.Text = LocalizationHelper.Instance.getResString(this, lblSQLConnectionHeader.Name, lblSQLConnectionHeader.Text);
			lblServerState.Text = LocalizationHelper.Instance.getResString(this, lblServerState.Name, lblServerState.Text);
			btnTryAgain.Text = LocalizationHelper.Instance.getResString(this, btnTryAgain.Name, btnTryAgain.Text);
			cmdClose.Text = LocalizationHelper.Instance.getResString(this, cmdClose.Name, cmdClose.Text);

			ServiceHelper.ServiceControllerStatus sqlServerServiceState = ServiceHelper.GetServiceStatus(DataCFG.SqlServer);
			// Uses the lblServerState resource as a format string, so its {0} receives the status
			// name that ServiceHelper reports.
			lblServerState.Text = string.Format(LocalizationHelper.Instance.getResString(this, "lblServerState", lblServerState.Text), sqlServerServiceState.ToString());
		}

		private void cmdClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ErrorFRM_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 27 is Escape; KeyPreview lets the form see it even when a child control
			// has focus.
			if (e.KeyChar.Equals((char)27))
				Close();
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Decrementing before display means the first tick shows 19, and the twentieth tick
			// reaches 0 and closes the dialog.
			secondsCountDown--;
			lblWhat1.Text = string.Format(LocalizeKey("lblWhat1", "2. Wait for {0} seconds, the application will try to start the Microsoft SQL Server service"), secondsCountDown);
			try
			{
				ServiceHelper.ServiceControllerStatus sqlServerServiceState = ServiceHelper.GetServiceStatus(DataCFG.SqlServer);
				lblServerState.Text = string.Format(LocalizationHelper.Instance.getResString(this, "lblServerState", "Actual status of database server: {0}"), sqlServerServiceState.ToString());
				if (sqlServerServiceState.Equals(ServiceControllerStatus.Running))
				{
					enableTryAgainButton();
				}
			}
			catch
			{
				// If reading the service status throws, the label keeps its prefix with an empty
				// status and the countdown goes on.
				lblServerState.Text = string.Format(LocalizationHelper.Instance.getResString(this, "lblServerState", "Actual status of database server: {0}"), "");
			}
			if (secondsCountDown <= 0)
			{
				// Setting the result before Close lets the caller of ShowDialog tell the timeout
				// apart from Close or Escape.
				this.DialogResult = DialogResult.Retry;
				Close();
			}
		}

		private void enableTryAgainButton()
		{
			btnTryAgain.ForeColor = System.Drawing.Color.Green;
			btnTryAgain.Enabled = true;
		}

		private void btnTryAgain_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void SqlDoesntExistErrorFRM_Load(object sender, EventArgs e)
		{
			// Sets the tick to one second and starts the timer once the form has loaded.
			timer1.Enabled = true;
			timer1.Interval = 1000;
			timer1.Start();
		}

		private void lblHeader_Click(object sender, EventArgs e)
		{

		}
	}
}
