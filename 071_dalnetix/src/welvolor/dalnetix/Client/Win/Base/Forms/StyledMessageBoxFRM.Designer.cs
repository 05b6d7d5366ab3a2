namespace welvolor.dalnetix.Client.Win.Base.Forms
{
    partial class StyledMessageBoxFRM
    {

        /// <summary>
        /// Verwendete interne Variablen
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Falls true verwaltete Ressourcen freizugeben, andernfalls false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert
        /// werden.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyledMessageBoxFRM));
            this.lblInfo = new Infragistics.Win.Misc.UltraLabel();
            this.lblHeader = new Infragistics.Win.Misc.UltraLabel();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.picBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Appearance = appearance1;
            this.lblInfo.Location = new System.Drawing.Point(149, 57);
            this.lblInfo.Margin = new System.Windows.Forms.Padding(1);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(239, 129);
            this.lblInfo.TabIndex = 12;
            this.lblInfo.Text = "[Info]";
            // 
            // lblHeader
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.TextHAlignAsString = "Center";
            appearance2.TextVAlignAsString = "Middle";
            this.lblHeader.Appearance = appearance2;
            this.lblHeader.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(12, 12);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(311, 25);
            this.lblHeader.TabIndex = 11;
            this.lblHeader.Text = "[Header]";
            // 
            // tlpButtons
            // 
            this.tlpButtons.BackColor = System.Drawing.Color.Transparent;
            this.tlpButtons.ColumnCount = 1;
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.tlpButtons.Location = new System.Drawing.Point(12, 196);
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowCount = 1;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButtons.Size = new System.Drawing.Size(311, 43);
            this.tlpButtons.TabIndex = 14;
            // 
            // picBox
            // 
            this.picBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.picBox.BackColor = System.Drawing.Color.Transparent;
            this.picBox.BorderShadowColor = System.Drawing.Color.Empty;
            this.picBox.Location = new System.Drawing.Point(0, 48);
            this.picBox.Margin = new System.Windows.Forms.Padding(1);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(125, 146);
            this.picBox.TabIndex = 15;
            // 
            // StyledMessageBoxFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))); // Transparentes Fenster
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(400, 243);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.tlpButtons);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblHeader);
            this.DoubleBuffered = true; // Transparentes Fenster
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StyledMessageBoxFRM";
            this.Text = "StyledMessageBoxFRM";
            base.TransparencyKey = global::System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))); // Transparentes Fenster
            this.ResumeLayout(false);

        }
        #endregion
        private Infragistics.Win.Misc.UltraLabel lblInfo;
        private Infragistics.Win.Misc.UltraLabel lblHeader;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox picBox;
    }
}
