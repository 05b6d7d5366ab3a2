namespace TelsaVio.Client.Win.App.Controls.Notes
{
	partial class NoteEditorCTRL
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tlpMain;
		private Infragistics.Win.Misc.UltraLabel lblCaption;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtCaption;
		private Infragistics.Win.Misc.UltraLabel lblText;
		private System.Windows.Forms.TextBox txtText;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
			this.txtCaption = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.lblText = new Infragistics.Win.Misc.UltraLabel();
			this.txtText = new System.Windows.Forms.TextBox();
			this.tlpMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpMain
			// 
			this.tlpMain.ColumnCount = 1;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.Controls.Add(this.lblCaption, 0, 0);
			this.tlpMain.Controls.Add(this.txtCaption, 0, 1);
			this.tlpMain.Controls.Add(this.lblText, 0, 2);
			this.tlpMain.Controls.Add(this.txtText, 0, 3);
			this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 4;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.TabIndex = 0;
			// 
			// lblCaption
			// 
			this.lblCaption.AutoSize = true;
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Text = "Caption";
			// 
			// txtCaption
			// 
			this.txtCaption.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.TabIndex = 1;
			// 
			// lblText
			// 
			this.lblText.AutoSize = true;
			this.lblText.Name = "lblText";
			this.lblText.Text = "Text";
			// 
			// txtText
			// 
			this.txtText.AcceptsReturn = true;
			this.txtText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtText.Multiline = true;
			this.txtText.Name = "txtText";
			this.txtText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtText.TabIndex = 2;
			// 
			// NoteEditorCTRL
			// 
			this.Controls.Add(this.tlpMain);
			this.Name = "NoteEditorCTRL";
			this.Size = new System.Drawing.Size(400, 300);
			this.tlpMain.ResumeLayout(false);
			this.tlpMain.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
