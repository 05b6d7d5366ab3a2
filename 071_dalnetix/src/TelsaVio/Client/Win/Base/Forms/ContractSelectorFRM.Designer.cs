namespace TelsaVio.Client.Win.Base.Forms
{
	partial class ContractSelectorFRM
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvMain = new System.Windows.Forms.ListView();
			this.colCheck = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colCode = new System.Windows.Forms.ColumnHeader();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.chkAll = new System.Windows.Forms.CheckBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvMain
			// 
			this.lvMain.CheckBoxes = true;
			this.lvMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colCheck,
			this.colName,
			this.colCode});
			this.lvMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvMain.FullRowSelect = true;
			this.lvMain.Location = new System.Drawing.Point(0, 0);
			this.lvMain.Name = "lvMain";
			this.lvMain.Size = new System.Drawing.Size(434, 321);
			this.lvMain.TabIndex = 0;
			this.lvMain.UseCompatibleStateImageBehavior = false;
			this.lvMain.View = System.Windows.Forms.View.Details;
			// 
			// colCheck
			// 
			this.colCheck.Text = "";
			this.colCheck.Width = 24;
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 280;
			// 
			// colCode
			// 
			this.colCode.Text = "Code";
			this.colCode.Width = 100;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.chkAll);
			this.pnlButtons.Controls.Add(this.cmdOK);
			this.pnlButtons.Controls.Add(this.cmdCancel);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 321);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(434, 40);
			this.pnlButtons.TabIndex = 1;
			// 
			// chkAll
			// 
			this.chkAll.AutoSize = true;
			this.chkAll.Location = new System.Drawing.Point(8, 12);
			this.chkAll.Name = "chkAll";
			this.chkAll.Size = new System.Drawing.Size(70, 17);
			this.chkAll.TabIndex = 0;
			this.chkAll.Text = "Select all";
			this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(266, 8);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(347, 8);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			// 
			// ContractSelectorFRM
			// 
			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(434, 361);
			this.Controls.Add(this.lvMain);
			this.Controls.Add(this.pnlButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ContractSelectorFRM";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select";
			this.pnlButtons.ResumeLayout(false);
			this.pnlButtons.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.ListView lvMain;
		private System.Windows.Forms.ColumnHeader colCheck;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colCode;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.CheckBox chkAll;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
	}
}
