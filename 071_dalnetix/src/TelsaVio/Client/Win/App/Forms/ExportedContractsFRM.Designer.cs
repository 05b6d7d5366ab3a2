using Infragistics.Win.Misc;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using drawing = System.Drawing;

namespace TelsaVio.Client.Win.App.Forms {
    partial class ExportedContractsFRM {
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBody;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panHeader;
        private Infragistics.Win.Misc.UltraLabel lblNumber;
        private Infragistics.Win.Misc.UltraLabel lbCount;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panFooter;
        private UltraButton cmdExport;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdData;
        private System.Data.DataSet _dSet;
        private Infragistics.Win.Misc.UltraButton ultraButton1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Data.DataSet dSet {
            get { return _dSet; }
            set {
                _dSet = value;
                fillContracts();
            }
        }

        public ExportedContractsFRM() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.grdData = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.lblNumber = new Infragistics.Win.Misc.UltraLabel();
            this.lbCount = new Infragistics.Win.Misc.UltraLabel();
            this.panFooter = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.cmdExport = new Infragistics.Win.Misc.UltraButton();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.panBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            this.panHeader.SuspendLayout();
            this.panFooter.SuspendLayout();
            this.SuspendLayout();
            //
            // panBody
            //
            this.panBody.AutoScroll = true;
            this.panBody.Controls.Add(this.grdData);
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Location = new System.Drawing.Point(0, 54);
            this.panBody.Name = "panBody";
            this.panBody.Padding = new System.Windows.Forms.Padding(10);
            this.panBody.Size = new System.Drawing.Size(480, 266);
            this.panBody.TabIndex = 4;
            //
            // grdData
            //
            this.grdData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.grdData.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdData.Location = new System.Drawing.Point(0, 0);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(480, 264);
            this.grdData.TabIndex = 34;
            //
            // panHeader
            //
            this.panHeader.Controls.Add(this.lblNumber);
            this.panHeader.Controls.Add(this.lbCount);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(480, 54);
            this.panHeader.TabIndex = 3;
            //
            // lblNumber
            //
            this.lblNumber.AutoSize = true;
            this.lblNumber.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumber.Location = new System.Drawing.Point(109, 16);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(111, 28);
            this.lblNumber.TabIndex = 1;
            this.lblNumber.Text = "[number]";
            //
            // lbCount
            //
            this.lbCount.AutoSize = true;
            this.lbCount.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCount.Location = new System.Drawing.Point(12, 15);
            this.lbCount.Name = "lbCount";
            this.lbCount.Size = new System.Drawing.Size(96, 28);
            this.lbCount.TabIndex = 0;
            this.lbCount.Text = "Celkem:";
            //
            // panFooter
            //
            this.panFooter.Controls.Add(this.ultraButton1);
            this.panFooter.Controls.Add(this.cmdExport);
            this.panFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panFooter.Location = new System.Drawing.Point(0, 320);
            this.panFooter.Name = "panFooter";
            this.panFooter.Size = new System.Drawing.Size(480, 43);
            this.panFooter.TabIndex = 5;
            //
            // cmdExport
            //
            this.cmdExport.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdExport.Location = new System.Drawing.Point(153, 9);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.Size = new System.Drawing.Size(175, 25);
            this.cmdExport.TabIndex = 26;
            this.cmdExport.Text = "! Exportovat !";
            this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
            //
            // ultraButton1
            //
            this.ultraButton1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraButton1.Location = new System.Drawing.Point(393, 9);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Size = new System.Drawing.Size(75, 25);
            this.ultraButton1.TabIndex = 26;
            this.ultraButton1.Text = "Cancel";
            this.ultraButton1.Click += new System.EventHandler(this.cmdCancel_Click);
            //
            // ExportedContractsFRM
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(480, 363);
            this.Controls.Add(this.panBody);
            this.Controls.Add(this.panHeader);
            this.Controls.Add(this.panFooter);
            this.Name = "ExportedContractsFRM";
            this.Text = "Exportování";
            this.panBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.panHeader.ResumeLayout(false);
            this.panHeader.PerformLayout();
            this.panFooter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
