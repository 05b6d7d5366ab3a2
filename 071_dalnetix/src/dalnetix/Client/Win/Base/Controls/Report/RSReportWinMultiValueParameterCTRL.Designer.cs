namespace dalnetix.Client.Win.Base.Controls.Report
{
    partial class RSReportWinMultiValueParameterCTRL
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
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.multiSelectComboCTRL1 = new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // multiSelectComboCTRL1
            this.multiSelectComboCTRL1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.multiSelectComboCTRL1.DataSource = null;
            this.multiSelectComboCTRL1.DisplayMember = null;
            this.multiSelectComboCTRL1.Location = new System.Drawing.Point(0, 0);
            this.multiSelectComboCTRL1.MultiLine = false;
            this.multiSelectComboCTRL1.Name = "multiSelectComboCTRL1";
            this.multiSelectComboCTRL1.SelectedValueMembers = null;
            this.multiSelectComboCTRL1.Size = new System.Drawing.Size(205, 22);
            this.multiSelectComboCTRL1.TabIndex = 0;
            // RSReportWinMultiValueParameterCTRL
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.multiSelectComboCTRL1);
            this.Name = "RSReportWinMultiValueParameterCTRL";
            this.Size = new System.Drawing.Size(205, 22);
            this.ResumeLayout(false);

        }

        #endregion

        private welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL multiSelectComboCTRL1;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
