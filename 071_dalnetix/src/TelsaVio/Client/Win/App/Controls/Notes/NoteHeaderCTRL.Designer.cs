namespace TelsaVio.Client.Win.App.Controls.Notes
{
	partial class NoteHeaderCTRL
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.lblCaption = new System.Windows.Forms.Label();
			this.lblInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.AutoEllipsis = true;
			this.lblCaption.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblCaption.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCaption.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblInfo.Dock = System.Windows.Forms.DockStyle.Right;
			this.lblInfo.ForeColor = System.Drawing.Color.DimGray;
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Padding = new System.Windows.Forms.Padding(0, 3, 3, 0);
			// 
			// NoteHeaderCTRL
			// 
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.lblInfo);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "NoteHeaderCTRL";
			this.Size = new System.Drawing.Size(400, 20);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Label lblInfo;
	}
}
