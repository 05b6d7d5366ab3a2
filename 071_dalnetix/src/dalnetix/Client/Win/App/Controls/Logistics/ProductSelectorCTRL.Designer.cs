using Infragistics.Win.UltraWinEditors;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace dalnetix.Client.Win.App.Controls.Logistics
{
    public partial class ProductSelectorCTRL
    {
        private UltraCheckEditor chkGroupByBrand;
        private UltraCheckEditor chkGroupByProduct;

        #region [ Windows Form Designer generated code ]

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            chkGroupByBrand = new UltraCheckEditor();
            chkGroupByProduct = new UltraCheckEditor();
            ((ISupportInitialize)grpMainn).BeginInit();
            grpMainn.SuspendLayout();
            ((ISupportInitialize)treeMain).BeginInit();
            SuspendLayout();
            // 
            // grpMainn
            // 
            grpMainn.Controls.Add(chkGroupByBrand);
            grpMainn.Controls.Add(chkGroupByProduct);
            grpMainn.Controls.SetChildIndex(quickFilterCTRL1, 0);
            grpMainn.Controls.SetChildIndex(chkGroupByProduct, 0);
            grpMainn.Controls.SetChildIndex(chkGroupByBrand, 0);
            grpMainn.Controls.SetChildIndex(treeMain, 0);
            // 
            // treeMain
            // 
            treeMain.Size = new Size(236, 206);
            // 
            // chkGroupByBrand
            // 
            chkGroupByBrand.Checked = true;
            chkGroupByBrand.CheckState = CheckState.Checked;
            chkGroupByBrand.Dock = DockStyle.Bottom;
            chkGroupByBrand.Location = new Point(3, 250);
            chkGroupByBrand.Name = "chkGroupByBrand";
            chkGroupByBrand.Size = new Size(247, 20);
            chkGroupByBrand.TabIndex = 2;
            chkGroupByBrand.Text = "Group by brand";
            chkGroupByBrand.CheckedChanged += chkGroupByBrand_CheckedChanged;
            // 
            // chkGroupByProduct
            // 
            chkGroupByProduct.Dock = DockStyle.Bottom;
            chkGroupByProduct.Location = new Point(3, 270);
            chkGroupByProduct.Name = "chkGroupByProduct";
            chkGroupByProduct.Size = new Size(247, 20);
            chkGroupByProduct.TabIndex = 3;
            chkGroupByProduct.Text = "Group by product";
            chkGroupByProduct.CheckedChanged += chkGroupByProduct_CheckedChanged;
            // 
            // ProductSelectorCTRL
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ProductSelectorCTRL";
            ((ISupportInitialize)grpMainn).EndInit();
            grpMainn.ResumeLayout(false);
            ((ISupportInitialize)treeMain).EndInit();
            ResumeLayout(false);

        }

        #endregion
    }
}
