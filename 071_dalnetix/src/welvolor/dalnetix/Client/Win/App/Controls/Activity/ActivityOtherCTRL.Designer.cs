namespace welvolor.dalnetix.Client.Win.App.Controls.Activity {
    partial class ActivityOtherCTRL {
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
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).BeginInit();
            this.SuspendLayout();
            // 
            // panBase
            // 
            this.panBase.Size = new System.Drawing.Size(734, 405);
            // 
            // ActivityTiming
            // 
            this.ActivityTiming.Size = new System.Drawing.Size(213, 177);
            // 
            // txtPlannedNote
            // 
            this.txtPlannedNote.Size = new System.Drawing.Size(722, 76);
            // 
            // rtfNote
            // 
            this.rtfNote.Size = new System.Drawing.Size(722, 77);
            // 
            // ActivityOtherCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ActivityOtherCTRL";
            this.Size = new System.Drawing.Size(734, 405);
            this.Enter += new System.EventHandler(this.ActivityOtherCTRL_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
