namespace dalnetix.Client.Win.App.Controls.Logistics
{
    partial class QuickFilterCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickFilterCTRL));
            this.cmdDefault = new System.Windows.Forms.PictureBox();
            this.picFilter = new System.Windows.Forms.PictureBox();
            this.txtQuickSelect = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmdSelectAll = new System.Windows.Forms.PictureBox();
            this.cmdClearFilter = new System.Windows.Forms.PictureBox();
            this.cmdClearAll = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.cmdDefault)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuickSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdSelectAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdClearFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdClearAll)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdDefault
            // 
            this.cmdDefault.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdDefault.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdDefault.Image = ((System.Drawing.Image)(resources.GetObject("cmdDefault.Image")));
            this.cmdDefault.Location = new System.Drawing.Point(286, 0);
            this.cmdDefault.Name = "cmdDefault";
            this.cmdDefault.Padding = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.cmdDefault.Size = new System.Drawing.Size(20, 21);
            this.cmdDefault.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.cmdDefault.TabIndex = 26;
            this.cmdDefault.TabStop = false;
            this.cmdDefault.Click += new System.EventHandler(this.cmdDefault_Click);
            // 
            // picFilter
            // 
            this.picFilter.Dock = System.Windows.Forms.DockStyle.Left;
            this.picFilter.Image = ((System.Drawing.Image)(resources.GetObject("picFilter.Image")));
            this.picFilter.Location = new System.Drawing.Point(0, 0);
            this.picFilter.Name = "picFilter";
            this.picFilter.Padding = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.picFilter.Size = new System.Drawing.Size(20, 21);
            this.picFilter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picFilter.TabIndex = 23;
            this.picFilter.TabStop = false;
            // 
            // txtQuickSelect
            // 
            this.txtQuickSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtQuickSelect.Location = new System.Drawing.Point(20, 0);
            this.txtQuickSelect.Name = "txtQuickSelect";
            this.txtQuickSelect.Size = new System.Drawing.Size(206, 21);
            this.txtQuickSelect.TabIndex = 22;
            this.txtQuickSelect.TextChanged += new System.EventHandler(this.txtQuickSelect_TextChanged);
            // 
            // cmdSelectAll
            // 
            this.cmdSelectAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdSelectAll.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("cmdSelectAll.Image")));
            this.cmdSelectAll.Location = new System.Drawing.Point(246, 0);
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.Padding = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.cmdSelectAll.Size = new System.Drawing.Size(20, 21);
            this.cmdSelectAll.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.cmdSelectAll.TabIndex = 28;
            this.cmdSelectAll.TabStop = false;
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // cmdClearFilter
            // 
            this.cmdClearFilter.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdClearFilter.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdClearFilter.Image = ((System.Drawing.Image)(resources.GetObject("cmdClearFilter.Image")));
            this.cmdClearFilter.Location = new System.Drawing.Point(226, 0);
            this.cmdClearFilter.Name = "cmdClearFilter";
            this.cmdClearFilter.Padding = new System.Windows.Forms.Padding(3);
            this.cmdClearFilter.Size = new System.Drawing.Size(20, 21);
            this.cmdClearFilter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.cmdClearFilter.TabIndex = 29;
            this.cmdClearFilter.TabStop = false;
            this.cmdClearFilter.Click += new System.EventHandler(this.cmdClearFilter_Click);
            // 
            // cmdClearAll
            // 
            this.cmdClearAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdClearAll.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdClearAll.Image = ((System.Drawing.Image)(resources.GetObject("cmdClearAll.Image")));
            this.cmdClearAll.Location = new System.Drawing.Point(266, 0);
            this.cmdClearAll.Name = "cmdClearAll";
            this.cmdClearAll.Padding = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.cmdClearAll.Size = new System.Drawing.Size(20, 21);
            this.cmdClearAll.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.cmdClearAll.TabIndex = 30;
            this.cmdClearAll.TabStop = false;
            this.cmdClearAll.Visible = false;
            this.cmdClearAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // QuickFilterCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtQuickSelect);
            this.Controls.Add(this.cmdClearFilter);
            this.Controls.Add(this.cmdSelectAll);
            this.Controls.Add(this.cmdClearAll);
            this.Controls.Add(this.cmdDefault);
            this.Controls.Add(this.picFilter);
            this.Name = "QuickFilterCTRL";
            this.Size = new System.Drawing.Size(306, 21);
            ((System.ComponentModel.ISupportInitialize)(this.cmdDefault)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuickSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdSelectAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdClearFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdClearAll)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picFilter;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtQuickSelect;
        private System.Windows.Forms.PictureBox cmdDefault;
        private System.Windows.Forms.PictureBox cmdSelectAll;
        private System.Windows.Forms.PictureBox cmdClearFilter;
        private System.Windows.Forms.PictureBox cmdClearAll;
    }
}
