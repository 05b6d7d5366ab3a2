namespace TelsaVio.Client.Win.App.Controls.Notes
{
	partial class NoteBodyCTRL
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
			this.rtbText = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// rtbText
			// 
			this.rtbText.BackColor = System.Drawing.Color.White;
			this.rtbText.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbText.Name = "rtbText";
			this.rtbText.ReadOnly = true;
			this.rtbText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.rtbText.TabIndex = 0;
			this.rtbText.Text = "";
			// 
			// NoteBodyCTRL
			// 
			this.Controls.Add(this.rtbText);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "NoteBodyCTRL";
			this.Padding = new System.Windows.Forms.Padding(3);
			this.Size = new System.Drawing.Size(400, 60);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.RichTextBox rtbText;
	}
}
