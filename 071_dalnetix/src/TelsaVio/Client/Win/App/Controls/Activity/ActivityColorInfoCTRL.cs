/*
 * Shows a fixed colour legend: a filled group box holds four 16-pixel square swatches, each beside
 * a grey label, all built in InitializeComponent. The constructor then calls InitializeComponents,
 * which outside design mode makes the background transparent and hands the control to
 * localizeUserControlControls.
 */
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls.Activity
{
	public class ActivityColorInfoCTRL : AppBaseUserControl
	{
		private UltraGroupBox grpMainColor;
		private ImprovedPanelCTRL panel1;
		private ImprovedPanelCTRL panel2;
		private ImprovedPanelCTRL panel3;
		private ImprovedPanelCTRL panel4;
		private UltraLabel lblComplAct;
		private UltraLabel lblCRNotCompl;
		private UltraLabel lblPlanAct;
		private UltraLabel lblCRNotAv;
		private System.ComponentModel.IContainer components = null;

		public ActivityColorInfoCTRL()
		{
			InitializeComponent();
			InitializeComponents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Panel3 sits at y 88, below panel4 at 63, so from top to bottom the swatches read gold,
		/// red, royal blue, green.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			grpMainColor = new UltraGroupBox();
			panel1 = new ImprovedPanelCTRL(components);
			lblComplAct = new UltraLabel();
			panel2 = new ImprovedPanelCTRL(components);
			lblCRNotCompl = new UltraLabel();
			panel3 = new ImprovedPanelCTRL(components);
			lblCRNotAv = new UltraLabel();
			panel4 = new ImprovedPanelCTRL(components);
			lblPlanAct = new UltraLabel();
			((System.ComponentModel.ISupportInitialize)grpMainColor).BeginInit();
			grpMainColor.SuspendLayout();
			SuspendLayout();
			// 
			// grpMainColor
			// 
			grpMainColor.Controls.Add(lblPlanAct);
			grpMainColor.Controls.Add(panel4);
			grpMainColor.Controls.Add(lblCRNotAv);
			grpMainColor.Controls.Add(panel3);
			grpMainColor.Controls.Add(lblCRNotCompl);
			grpMainColor.Controls.Add(panel2);
			grpMainColor.Controls.Add(lblComplAct);
			grpMainColor.Controls.Add(panel1);
			grpMainColor.Dock = DockStyle.Fill;
			grpMainColor.Location = new Point(0, 0);
			grpMainColor.Name = "grpMainColor";
			grpMainColor.Size = new Size(190, 117);
			grpMainColor.TabIndex = 0;
			grpMainColor.Text = "Color info:";
			// 
			// panel1
			// 
			panel1.BackColor = Color.Gold;
			panel1.Location = new Point(7, 14);
			panel1.Name = "panel1";
			panel1.Size = new Size(16, 16);
			panel1.TabIndex = 2;
			// 
			// lblComplAct
			// 
			lblComplAct.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
			lblComplAct.Font = new Font("Verdana", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			lblComplAct.ForeColor = Color.Gray;
			lblComplAct.Location = new Point(29, 16);
			lblComplAct.Name = "lblComplAct";
			lblComplAct.Size = new Size(154, 24);
			lblComplAct.TabIndex = 3;
			lblComplAct.Text = "Completed activity";
			// 
			// panel2
			// 
			panel2.BackColor = Color.Red;
			panel2.Location = new Point(7, 38);
			panel2.Name = "panel2";
			panel2.Size = new Size(16, 16);
			panel2.TabIndex = 4;
			// 
			// lblCRNotCompl
			// 
			lblCRNotCompl.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
			lblCRNotCompl.Font = new Font("Verdana", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			lblCRNotCompl.ForeColor = Color.Gray;
			lblCRNotCompl.Location = new Point(29, 40);
			lblCRNotCompl.Name = "lblCRNotCompl";
			lblCRNotCompl.Size = new Size(154, 24);
			lblCRNotCompl.TabIndex = 5;
			lblCRNotCompl.Text = "Contact report not completed";
			// 
			// panel3
			// 
			panel3.BackColor = Color.Green;
			panel3.Location = new Point(7, 88);
			panel3.Name = "panel3";
			panel3.Size = new Size(16, 16);
			panel3.TabIndex = 6;
			// 
			// lblCRNotAv
			// 
			lblCRNotAv.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
			lblCRNotAv.Font = new Font("Verdana", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			lblCRNotAv.ForeColor = Color.Gray;
			lblCRNotAv.Location = new Point(29, 89);
			lblCRNotAv.Name = "lblCRNotAv";
			lblCRNotAv.Size = new Size(154, 24);
			lblCRNotAv.TabIndex = 7;
			lblCRNotAv.Text = "Contact report not available";
			// 
			// panel4
			// 
			panel4.BackColor = Color.RoyalBlue;
			panel4.Location = new Point(7, 63);
			panel4.Name = "panel4";
			panel4.Size = new Size(16, 16);
			panel4.TabIndex = 8;
			// 
			// lblPlanAct
			// 
			lblPlanAct.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
			lblPlanAct.Font = new Font("Verdana", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			lblPlanAct.ForeColor = Color.Gray;
			lblPlanAct.Location = new Point(29, 65);
			lblPlanAct.Name = "lblPlanAct";
			lblPlanAct.Size = new Size(154, 24);
			lblPlanAct.TabIndex = 9;
			lblPlanAct.Text = "Planned activity";
			// 
			// ActivityColorInfoCTRL
			// 
			Controls.Add(grpMainColor);
			Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			Name = "ActivityColorInfoCTRL";
			Size = new Size(190, 117);
			((System.ComponentModel.ISupportInitialize)grpMainColor).EndInit();
			grpMainColor.ResumeLayout(false);
			ResumeLayout(false);
		}

		private void InitializeComponents()
		{
			if (base.IsDesignMode) {
				return;
			}
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;

			localizeUserControlControls(this);

		}

	}
}
