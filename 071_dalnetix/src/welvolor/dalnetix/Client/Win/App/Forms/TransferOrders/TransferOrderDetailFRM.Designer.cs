namespace welvolor.dalnetix.Client.Win.App.Forms.TransferOrders
{
	partial class TransferOrderDetailFRM
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tOdetailCTRL1 = new Dalnetix.WinClient.Controls.TransferOrder.TOdetailCTRL();
            this.SuspendLayout();
            // 
            // tOdetailCTRL1
            // 
            this.tOdetailCTRL1.DisplayType = Dalnetix.WinClient.Controls.TransferOrder.TOdetailCTRL.DisplayTypes.MainTODetail;
            this.tOdetailCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tOdetailCTRL1.IGStyleSetName = "";
            this.tOdetailCTRL1.Location = new System.Drawing.Point(0, 0);
            this.tOdetailCTRL1.Name = "tOdetailCTRL1";
            this.tOdetailCTRL1.SelectedDistributor = null;
            this.tOdetailCTRL1.SelectedMotivation = null;
            this.tOdetailCTRL1.SelectedParent = null;
            this.tOdetailCTRL1.SelectedTemplate = null;
            this.tOdetailCTRL1.SelectedWarehouse = null;
            this.tOdetailCTRL1.Size = new System.Drawing.Size(884, 612);
            this.tOdetailCTRL1.TabIndex = 0;
            this.tOdetailCTRL1.TOinstance = null;
            // 
            // TransferOrderDetailFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.tOdetailCTRL1);
            this.Name = "TransferOrderDetailFRM";
            this.Text = "TransferOrderDetailFRM";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TransferOrderDetailFRM_FormClosing);
            this.ResumeLayout(false);

		}

		#endregion

        private Dalnetix.WinClient.Controls.TransferOrder.TOdetailCTRL tOdetailCTRL1;
    }
}
