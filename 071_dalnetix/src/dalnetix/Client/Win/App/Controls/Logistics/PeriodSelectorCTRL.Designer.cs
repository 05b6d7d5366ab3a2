// ReSharper disable once CheckNamespace
namespace dalnetix.Client.Win.App.Controls.Logistics
{
	partial class PeriodSelectorCTRL
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.cmbPeriodType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.searchDateControl = new TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL();
			((System.ComponentModel.ISupportInitialize)(this.grpMainn)).BeginInit();
			this.grpMainn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbPeriodType)).BeginInit();
			this.SuspendLayout();
			// 
			// grpMainn
			// 
			this.grpMainn.Controls.Add(this.searchDateControl);
			this.grpMainn.Controls.Add(this.cmbPeriodType);
			this.grpMainn.Controls.SetChildIndex(this.cmbPeriodType, 0);
			this.grpMainn.Controls.SetChildIndex(this.treeMain, 0);
			this.grpMainn.Controls.SetChildIndex(this.quickFilterCTRL1, 0);
			this.grpMainn.Controls.SetChildIndex(this.searchDateControl, 0);
			// 
			// treeMain
			// 
			this.treeMain.Location = new System.Drawing.Point(6, 41);
			this.treeMain.Size = new System.Drawing.Size(241, 243);
			// 
			// cmbPeriodType
			// 
			this.cmbPeriodType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbPeriodType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			this.cmbPeriodType.Location = new System.Drawing.Point(5, 16);
			this.cmbPeriodType.Name = "cmbPeriodType";
			this.cmbPeriodType.Size = new System.Drawing.Size(242, 21);
			this.cmbPeriodType.TabIndex = 4;
			this.cmbPeriodType.SelectionChanged += new System.EventHandler(this.cmbPeriodType_SelectionChanged);
			// 
			// searchDateControl
			// 
			this.searchDateControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.searchDateControl.IGStyleSetName = "";
			this.searchDateControl.Location = new System.Drawing.Point(5, 40);
			this.searchDateControl.Name = "searchDateControl";
			this.searchDateControl.ShowChecked = false;
			this.searchDateControl.ShowVisible = false;
			this.searchDateControl.Size = new System.Drawing.Size(243, 70);
			this.searchDateControl.TabIndex = 5;
			this.searchDateControl.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.SalesData;
			this.searchDateControl.DateSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL.DateSetDlg(this.searchDateControl_DateSet);
			// 
			// PeriodSelectorCTRL
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "PeriodSelectorCTRL";
			((System.ComponentModel.ISupportInitialize)(this.grpMainn)).EndInit();
			this.grpMainn.ResumeLayout(false);
			this.grpMainn.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbPeriodType)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbPeriodType;
		private TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL searchDateControl;
	}
}
