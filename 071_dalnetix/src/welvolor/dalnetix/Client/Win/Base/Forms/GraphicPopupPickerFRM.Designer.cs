using System.ComponentModel;

namespace welvolor.dalnetix.Client.Win.Base.Forms
{
    partial class GraphicPopupPickerFRM
    {
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ttMan;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.components = new Container();
            this.ttMan = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.SuspendLayout();
            this.ttMan.ContainingControl = this;

            // 
            // GraphicPopupPickerFRM
            // 
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(36, 36);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GraphicPopupPickerFRM";
            this.Text = "GraphicPopupPickerFRM";
            this.Shown += new System.EventHandler(this.GraphicPopupPickerFRM_Shown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
