using Infragistics.Win.Misc;
namespace welvolor.dalnetix.Client.Win.App.Controls.Activity {
    partial class ActivityMultiTargetCTRL {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.grpTargetList = new Infragistics.Win.Misc.UltraGroupBox();
            this.persInstMultiSelectorCTRL1 = new PersInstMultiSelectorCTRL();
            this.panBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpTargetList)).BeginInit();
            this.grpTargetList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panBase
            // 
            this.panBase.Controls.Add(this.grpTargetList);
            this.panBase.Size = new System.Drawing.Size(734, 403);
            this.panBase.Controls.SetChildIndex(this.grpTargetList, 0);
            // 
            // ActivityTiming
            // 
            this.ActivityTiming.Size = new System.Drawing.Size(213, 176);
            // 
            // txtPlannedNote
            // 
            this.txtPlannedNote.Size = new System.Drawing.Size(722, 75);
            // 
            // rtfNote
            // 
            this.rtfNote.Size = new System.Drawing.Size(722, 77);
            // 
            // grpTargetList
            // 
            this.grpTargetList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTargetList.Controls.Add(this.persInstMultiSelectorCTRL1);
            this.grpTargetList.Location = new System.Drawing.Point(231, 3);
            this.grpTargetList.Name = "grpTargetList";
            this.grpTargetList.Size = new System.Drawing.Size(497, 196);
            this.grpTargetList.TabIndex = 8;
            this.grpTargetList.Text = "Selected targets";
            // 
            // persInstMultiSelectorCTRL1
            // 
            this.persInstMultiSelectorCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.persInstMultiSelectorCTRL1.IGStyleSetName = "";
            this.persInstMultiSelectorCTRL1.Location = new System.Drawing.Point(3, 16);
            this.persInstMultiSelectorCTRL1.Name = "persInstMultiSelectorCTRL1";
            this.persInstMultiSelectorCTRL1.Size = new System.Drawing.Size(491, 177);
            this.persInstMultiSelectorCTRL1.TabIndex = 9;
            // 
            // ActivityMultiTargetCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CalendarInfo.SettingsKey = "";
            this.Name = "ActivityMultiTargetCTRL";
            this.Size = new System.Drawing.Size(734, 403);
            this.panBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpTargetList)).EndInit();
            this.grpTargetList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private UltraGroupBox grpTargetList;

        #endregion
        private PersInstMultiSelectorCTRL persInstMultiSelectorCTRL1;


    }
}
