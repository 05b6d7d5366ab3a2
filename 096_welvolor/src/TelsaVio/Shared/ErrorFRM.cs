/*
 * Shows an unexpected error in a fixed dialog centred on its parent. The constructor builds the
 * controls, replaces their texts with localized ones (the designer text is the fallback), and only
 * then fills in the error. A web exception whose service refusal type is known gets a localized
 * message and description chosen by that type; any other error shows its own message. The links
 * show the full exception text or open the error log, and the button hands the exception to the
 * error report as a notification.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Seltevan.Common.Utils;

namespace TelsaVio.Shared
{
	/// <summary>
	/// Form for displaying an unexpected error: its message (or, for a web service refusal, what the
	/// refusal means), its details, the error log, and a notification mail to the hotline.
	/// </summary>
	internal class ErrorFRM : System.Windows.Forms.Form
	{
		private readonly Exception _exception;

		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.Label lblErrEncountered;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblInfo1;
		private System.Windows.Forms.Label lblInfo2;
		private System.Windows.Forms.Label lblViewInfo;
		private System.Windows.Forms.LinkLabel lblShowDetail;
		private System.Windows.Forms.LinkLabel lblShowLog;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button cmdSendNotification;
		private System.Windows.Forms.Button cmdClose;

		public ErrorFRM(Exception exception)
		{
			_exception = exception;
			InitializeComponent();
			// Runs before ShowException, so the error-specific texts it sets are not replaced by
			// the plain localized texts.
			InitializeComponents();
			ShowException();
		}

		protected string LocalizeKey(string pKey, string pDefault)
		{
			return LocalizationHelper.Instance.getResString(this, pKey, pDefault);
		}

		private void InitializeComponent()
		{
			this.lblHeader = new System.Windows.Forms.Label();
			this.lblErrEncountered = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblInfo1 = new System.Windows.Forms.Label();
			this.lblInfo2 = new System.Windows.Forms.Label();
			this.lblViewInfo = new System.Windows.Forms.Label();
			this.lblShowDetail = new System.Windows.Forms.LinkLabel();
			this.lblShowLog = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cmdSendNotification = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();

			this.lblHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblHeader.Font = new System.Drawing.Font("Tahoma", 15.75F);
			this.lblHeader.ForeColor = System.Drawing.Color.Firebrick;
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(479, 45);
			this.lblHeader.Text = "  An error occurred.";
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this.pictureBox1.Image = System.Drawing.SystemIcons.Error.ToBitmap();
			this.pictureBox1.Location = new System.Drawing.Point(434, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);

			this.lblErrEncountered.Font = new System.Drawing.Font("Verdana", 12F);
			this.lblErrEncountered.Location = new System.Drawing.Point(12, 54);
			this.lblErrEncountered.Name = "lblErrEncountered";
			this.lblErrEncountered.Size = new System.Drawing.Size(456, 23);
			this.lblErrEncountered.Text = "The application has encountered an error.";

			this.lblViewInfo.AutoSize = true;
			this.lblViewInfo.Location = new System.Drawing.Point(12, 85);
			this.lblViewInfo.Name = "lblViewInfo";
			this.lblViewInfo.Text = "To view detailed info,";

			this.lblShowDetail.AutoSize = true;
			this.lblShowDetail.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lblShowDetail.Location = new System.Drawing.Point(160, 85);
			this.lblShowDetail.Name = "lblShowDetail";
			this.lblShowDetail.Text = "click here.";
			this.lblShowDetail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblShowDetail_LinkClicked);

			this.lblShowLog.AutoSize = true;
			this.lblShowLog.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lblShowLog.Location = new System.Drawing.Point(300, 85);
			this.lblShowLog.Name = "lblShowLog";
			this.lblShowLog.Text = "Show the log.";
			this.lblShowLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblShowLog_LinkClicked);

			this.groupBox1.Controls.Add(this.lblInfo1);
			this.groupBox1.Controls.Add(this.lblInfo2);
			this.groupBox1.Location = new System.Drawing.Point(12, 110);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(457, 110);
			this.groupBox1.TabStop = false;

			this.lblInfo1.Location = new System.Drawing.Point(12, 17);
			this.lblInfo1.Name = "lblInfo1";
			this.lblInfo1.Size = new System.Drawing.Size(440, 50);

			this.lblInfo2.Location = new System.Drawing.Point(12, 70);
			this.lblInfo2.Name = "lblInfo2";
			this.lblInfo2.Size = new System.Drawing.Size(440, 35);
			this.lblInfo2.Text = "Please send a notification to the hotline and describe what you were doing.";

			this.cmdSendNotification.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cmdSendNotification.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdSendNotification.Location = new System.Drawing.Point(250, 230);
			this.cmdSendNotification.Name = "cmdSendNotification";
			this.cmdSendNotification.Size = new System.Drawing.Size(140, 21);
			this.cmdSendNotification.Text = "&Send notification";
			this.cmdSendNotification.Click += new System.EventHandler(this.cmdSendNotification_Click);

			this.cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdClose.Location = new System.Drawing.Point(400, 230);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(69, 21);
			this.cmdClose.Text = "&Close";

			this.AcceptButton = this.cmdClose;
			this.CancelButton = this.cmdClose;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(479, 260);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblErrEncountered);
			this.Controls.Add(this.lblViewInfo);
			this.Controls.Add(this.lblShowDetail);
			this.Controls.Add(this.lblShowLog);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cmdSendNotification);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.lblHeader);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ErrorFRM";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Error";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void InitializeComponents()
		{
			this.Text = LocalizeKey("frmCaption", this.Text);
			// lblInfo1 is left out because its text is the error itself, set afterwards. Each
			// control's Name is its resource key.
			foreach (Control control in new Control[] { lblHeader, lblErrEncountered, lblInfo2, lblViewInfo, lblShowDetail, lblShowLog, cmdSendNotification, cmdClose })
			{
				control.Text = LocalizeKey(control.Name, control.Text);
			}
		}

		/// <summary>
		/// A web service refusal (a WebException that carries its type) is shown by what it means;
		/// any other error by its message.
		/// </summary>
		private void ShowException()
		{
			if (_exception is WebException webException)
			{
				WebServiceException.ExceptionType type = WebServiceException.GetType(webException);
				if (type != WebServiceException.ExceptionType.Other)
				{
					// The key is "msgWsException" plus the enum name, so a type named X reads
					// "msgWsExceptionX" and its description "msgWsExceptionXDescription". Without
					// a resource, the message falls back to the exception's message and the
					// description to empty.
					lblErrEncountered.Text = LocalizeKey("msgWsException" + type, _exception.Message);
					lblInfo1.Text = LocalizeKey("msgWsException" + type + "Description", "");
					return;
				}
			}
			// Also reached for a WebException of type Other. A null exception leaves the text
			// empty.
			lblInfo1.Text = _exception?.Message ?? "";
		}

		private void lblShowDetail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// ToString gives type, message, inner exceptions and stack trace in one text.
			MessageBox.Show(this, _exception?.ToString() ?? "", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void lblShowLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// A failure to open the log is caught and shown in a message box, so it does not
				// escape the click handler.
				ErrorReport.OpenLog();
			}
			catch
			{
				MessageBox.Show("Error occured while trying to show the error log!", "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void cmdSendNotification_Click(object sender, EventArgs e)
		{
			ErrorReport.SendNotification(_exception, LocalizeKey("msgEnterDescr", "Please describe what you were doing when the error occurred:"));
		}
	}
}
