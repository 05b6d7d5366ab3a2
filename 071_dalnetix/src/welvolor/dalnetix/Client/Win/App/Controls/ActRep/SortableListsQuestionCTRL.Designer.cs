using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;

namespace welvolor.dalnetix.Client.Win.App.Controls.ActRep
{
    partial class SortableListsQuestionCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinListView.UltraListView lvSelected;
        private Infragistics.Win.UltraWinListView.UltraListView lvAvailable;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL tlpMain;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;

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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewItem ultraListViewItem1 = new Infragistics.Win.UltraWinListView.UltraListViewItem("Product 3", null, null);
            Infragistics.Win.UltraWinListView.UltraListViewItem ultraListViewItem2 = new Infragistics.Win.UltraWinListView.UltraListViewItem("Product 4", null, null);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewItem ultraListViewItem3 = new Infragistics.Win.UltraWinListView.UltraListViewItem("Product 1", null, null);
            Infragistics.Win.UltraWinListView.UltraListViewItem ultraListViewItem4 = new Infragistics.Win.UltraWinListView.UltraListViewItem("Product 2", null, null);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortableListsQuestionCTRL));
            this.lvSelected = new Infragistics.Win.UltraWinListView.UltraListView();
            this.lvAvailable = new Infragistics.Win.UltraWinListView.UltraListView();
            this.tlpMain = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.lvSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvAvailable)).BeginInit();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvSelected
            // 
            this.lvSelected.AllowDrop = true;
            appearance1.FontData.SizeInPoints = 14F;
            this.lvSelected.Appearance = appearance1;
            this.lvSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraListViewItem1.Key = "3";
            ultraListViewItem2.Key = "4";
            this.lvSelected.Items.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewItem[] {
            ultraListViewItem1,
            ultraListViewItem2});
            this.lvSelected.Location = new System.Drawing.Point(3, 3);
            this.lvSelected.Name = "lvSelected";
            this.lvSelected.Size = new System.Drawing.Size(258, 118);
            this.lvSelected.TabIndex = 0;
            this.lvSelected.Text = "lvSelected";
            this.lvSelected.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.lvSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.list_DragDrop);
            this.lvSelected.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragEnter);
            this.lvSelected.ItemDoubleClick += new Infragistics.Win.UltraWinListView.ItemDoubleClickEventHandler(this.lvSelected_ItemDoubleClick);
            this.lvSelected.MouseDown += new System.Windows.Forms.MouseEventHandler(this.list_MouseDown);
            this.lvSelected.MouseMove += new System.Windows.Forms.MouseEventHandler(this.list_MouseMove);
            this.lvSelected.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.list_KeyPress);
            // 
            // lvAvailable
            // 
            this.lvAvailable.AllowDrop = true;
            appearance2.FontData.SizeInPoints = 14F;
            this.lvAvailable.Appearance = appearance2;
            this.lvAvailable.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraListViewItem3.Key = "1";
            ultraListViewItem4.Key = "2";
            this.lvAvailable.Items.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewItem[] {
            ultraListViewItem3,
            ultraListViewItem4});
            this.lvAvailable.ItemSettings.HotTracking = true;
            this.lvAvailable.Location = new System.Drawing.Point(317, 3);
            this.lvAvailable.Name = "lvAvailable";
            this.lvAvailable.Size = new System.Drawing.Size(258, 118);
            this.lvAvailable.TabIndex = 1;
            this.lvAvailable.Text = "lvAvailable";
            this.lvAvailable.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.lvAvailable.DragDrop += new System.Windows.Forms.DragEventHandler(this.list_DragDrop);
            this.lvAvailable.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragEnter);
            this.lvAvailable.ItemDoubleClick += new Infragistics.Win.UltraWinListView.ItemDoubleClickEventHandler(this.lvAvailable_ItemDoubleClick);
            this.lvAvailable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.list_MouseDown);
            this.lvAvailable.MouseMove += new System.Windows.Forms.MouseEventHandler(this.list_MouseMove);
            this.lvAvailable.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.list_KeyPress);
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.Controls.Add(this.lvSelected, 0, 0);
            this.tlpMain.Controls.Add(this.lvAvailable, 2, 0);
            this.tlpMain.Controls.Add(this.ultraPictureBox1, 1, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(578, 124);
            this.tlpMain.TabIndex = 2;
            this.tlpMain.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.list_KeyPress);
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(267, 3);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Size = new System.Drawing.Size(44, 118);
            this.ultraPictureBox1.TabIndex = 2;
            // 
            // SortableListsQuestionCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "SortableListsQuestionCTRL";
            this.Size = new System.Drawing.Size(578, 124);
            ((System.ComponentModel.ISupportInitialize)(this.lvSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvAvailable)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
