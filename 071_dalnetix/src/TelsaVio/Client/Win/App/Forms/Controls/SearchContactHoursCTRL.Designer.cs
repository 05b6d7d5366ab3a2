namespace TelsaVio.Client.Win.App.Forms.Controls
{
    partial class SearchContactHoursCTRL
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.tlpDays = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Controls.Add(this.tlpDays);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(413, 231);
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Contact hours";
            // 
            // tlpDays
            // 
            this.tlpDays.ColumnCount = 2;
            this.tlpDays.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tlpDays.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDays.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDays.Name = "tlpDays";
            this.tlpDays.RowCount = 7;
            this.tlpDays.TabIndex = 1;
            // 
            // SearchContactHoursCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchContactHoursCTRL";
            this.Size = new System.Drawing.Size(413, 231);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private System.Windows.Forms.TableLayoutPanel tlpDays;
    }
}
