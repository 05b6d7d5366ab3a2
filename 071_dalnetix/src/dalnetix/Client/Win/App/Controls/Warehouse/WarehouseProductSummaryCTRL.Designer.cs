namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    partial class WarehouseProductSummaryCTRL
    {
        private System.ComponentModel.IContainer components = null;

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
            this.whgrpDetail = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.bndWarehouseProductVO = new System.Windows.Forms.BindingSource(this.components);
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.ulblSAPValue = new Infragistics.Win.Misc.UltraLabel();
            this.ulblSAP = new Infragistics.Win.Misc.UltraLabel();
            this.ulblEANValue = new Infragistics.Win.Misc.UltraLabel();
            this.whulblEAN = new Infragistics.Win.Misc.UltraLabel();
            this.ulblSUKLValue = new Infragistics.Win.Misc.UltraLabel();
            this.ulblSUKL = new Infragistics.Win.Misc.UltraLabel();
            this.whulblBrandValue = new Infragistics.Win.Misc.UltraLabel();
            this.whulblBrand = new Infragistics.Win.Misc.UltraLabel();
            this.whulblProductTypeValue = new Infragistics.Win.Misc.UltraLabel();
            this.whlblType = new Infragistics.Win.Misc.UltraLabel();
            this.whlblNameValue = new Infragistics.Win.Misc.UltraLabel();
            this.whulblName = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.whgrpDetail)).BeginInit();
            this.whgrpDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bndWarehouseProductVO)).BeginInit();
            this.SuspendLayout();
            // 
            // whgrpDetail
            // 
            appearance1.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance1.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            this.whgrpDetail.Appearance = appearance1;
            this.whgrpDetail.Controls.Add(this.ultraLabel1);
            this.whgrpDetail.Controls.Add(this.lblDescription);
            this.whgrpDetail.Controls.Add(this.ulblSAPValue);
            this.whgrpDetail.Controls.Add(this.ulblSAP);
            this.whgrpDetail.Controls.Add(this.ulblEANValue);
            this.whgrpDetail.Controls.Add(this.whulblEAN);
            this.whgrpDetail.Controls.Add(this.ulblSUKLValue);
            this.whgrpDetail.Controls.Add(this.ulblSUKL);
            this.whgrpDetail.Controls.Add(this.whulblBrandValue);
            this.whgrpDetail.Controls.Add(this.whulblBrand);
            this.whgrpDetail.Controls.Add(this.whulblProductTypeValue);
            this.whgrpDetail.Controls.Add(this.whlblType);
            this.whgrpDetail.Controls.Add(this.whlblNameValue);
            this.whgrpDetail.Controls.Add(this.whulblName);
            this.whgrpDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.whgrpDetail.Location = new System.Drawing.Point(0, 0);
            this.whgrpDetail.Name = "whgrpDetail";
            this.whgrpDetail.Size = new System.Drawing.Size(331, 353);
            this.whgrpDetail.TabIndex = 0;
            this.whgrpDetail.Text = "Detail";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bndWarehouseProductVO, "Description", true));
            this.ultraLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ultraLabel1.Location = new System.Drawing.Point(3, 300);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(325, 47);
            this.ultraLabel1.TabIndex = 37;
            this.ultraLabel1.Text = "[Description]";
            // 
            // bndWarehouseProductVO
            // 
            this.bndWarehouseProductVO.DataSource = typeof(welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects.ProductBatchDisplay);
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDescription.Location = new System.Drawing.Point(3, 279);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(325, 21);
            this.lblDescription.TabIndex = 36;
            this.lblDescription.Text = "Description:";
            // 
            // ulblSAPValue
            // 
            this.ulblSAPValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bndWarehouseProductVO, "SAP", true));
            this.ulblSAPValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.ulblSAPValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ulblSAPValue.Location = new System.Drawing.Point(3, 258);
            this.ulblSAPValue.Name = "ulblSAPValue";
            this.ulblSAPValue.Size = new System.Drawing.Size(325, 21);
            this.ulblSAPValue.TabIndex = 34;
            this.ulblSAPValue.Text = "[SAP]";
            // 
            // ulblSAP
            // 
            this.ulblSAP.Dock = System.Windows.Forms.DockStyle.Top;
            this.ulblSAP.Location = new System.Drawing.Point(3, 237);
            this.ulblSAP.Name = "ulblSAP";
            this.ulblSAP.Size = new System.Drawing.Size(325, 21);
            this.ulblSAP.TabIndex = 28;
            this.ulblSAP.Text = "SAP:";
            // 
            // ulblEANValue
            // 
            this.ulblEANValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bndWarehouseProductVO, "EAN", true));
            this.ulblEANValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.ulblEANValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ulblEANValue.Location = new System.Drawing.Point(3, 216);
            this.ulblEANValue.Name = "ulblEANValue";
            this.ulblEANValue.Size = new System.Drawing.Size(325, 21);
            this.ulblEANValue.TabIndex = 33;
            this.ulblEANValue.Text = "[EAN]";
            // 
            // whulblEAN
            // 
            this.whulblEAN.Dock = System.Windows.Forms.DockStyle.Top;
            this.whulblEAN.Location = new System.Drawing.Point(3, 195);
            this.whulblEAN.Name = "whulblEAN";
            this.whulblEAN.Size = new System.Drawing.Size(325, 21);
            this.whulblEAN.TabIndex = 27;
            this.whulblEAN.Text = "EAN  :";
            // 
            // ulblSUKLValue
            // 
            this.ulblSUKLValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bndWarehouseProductVO, "SUKL", true));
            this.ulblSUKLValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.ulblSUKLValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.ulblSUKLValue.Location = new System.Drawing.Point(3, 174);
            this.ulblSUKLValue.Name = "ulblSUKLValue";
            this.ulblSUKLValue.Size = new System.Drawing.Size(325, 21);
            this.ulblSUKLValue.TabIndex = 35;
            this.ulblSUKLValue.Text = "[SUKL]";
            // 
            // ulblSUKL
            // 
            this.ulblSUKL.Dock = System.Windows.Forms.DockStyle.Top;
            this.ulblSUKL.Location = new System.Drawing.Point(3, 153);
            this.ulblSUKL.Name = "ulblSUKL";
            this.ulblSUKL.Size = new System.Drawing.Size(325, 21);
            this.ulblSUKL.TabIndex = 29;
            this.ulblSUKL.Text = "SUKL:";
            // 
            // whulblBrandValue
            // 
            this.whulblBrandValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bndWarehouseProductVO, "BrandName", true));
            this.whulblBrandValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.whulblBrandValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.whulblBrandValue.Location = new System.Drawing.Point(3, 132);
            this.whulblBrandValue.Name = "whulblBrandValue";
            this.whulblBrandValue.Size = new System.Drawing.Size(325, 21);
            this.whulblBrandValue.TabIndex = 31;
            this.whulblBrandValue.Text = "[Brand]";
            // 
            // whulblBrand
            // 
            this.whulblBrand.Dock = System.Windows.Forms.DockStyle.Top;
            this.whulblBrand.Location = new System.Drawing.Point(3, 111);
            this.whulblBrand.Name = "whulblBrand";
            this.whulblBrand.Size = new System.Drawing.Size(325, 21);
            this.whulblBrand.TabIndex = 25;
            this.whulblBrand.Text = "Brand:";
            // 
            // whulblProductTypeValue
            // 
            this.whulblProductTypeValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bndWarehouseProductVO, "ProductType", true));
            this.whulblProductTypeValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.whulblProductTypeValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.whulblProductTypeValue.Location = new System.Drawing.Point(3, 90);
            this.whulblProductTypeValue.Name = "whulblProductTypeValue";
            this.whulblProductTypeValue.Size = new System.Drawing.Size(325, 21);
            this.whulblProductTypeValue.TabIndex = 32;
            this.whulblProductTypeValue.Text = "[Product type]";
            // 
            // whlblType
            // 
            this.whlblType.Dock = System.Windows.Forms.DockStyle.Top;
            this.whlblType.Location = new System.Drawing.Point(3, 69);
            this.whlblType.Name = "whlblType";
            this.whlblType.Size = new System.Drawing.Size(325, 21);
            this.whlblType.TabIndex = 26;
            this.whlblType.Text = "Type:";
            // 
            // whlblNameValue
            // 
            this.whlblNameValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bndWarehouseProductVO, "ProductName", true));
            this.whlblNameValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.whlblNameValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.whlblNameValue.Location = new System.Drawing.Point(3, 37);
            this.whlblNameValue.Name = "whlblNameValue";
            this.whlblNameValue.Size = new System.Drawing.Size(325, 32);
            this.whlblNameValue.TabIndex = 30;
            this.whlblNameValue.Text = "[ProductName]";
            // 
            // whulblName
            // 
            this.whulblName.Dock = System.Windows.Forms.DockStyle.Top;
            this.whulblName.Location = new System.Drawing.Point(3, 16);
            this.whulblName.Name = "whulblName";
            this.whulblName.Size = new System.Drawing.Size(325, 21);
            this.whulblName.TabIndex = 24;
            this.whulblName.Text = "Name:";
            // 
            // WarehouseProductSummaryCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.whgrpDetail);
            this.Name = "WarehouseProductSummaryCTRL";
            this.Size = new System.Drawing.Size(331, 353);
            ((System.ComponentModel.ISupportInitialize)(this.whgrpDetail)).EndInit();
            this.whgrpDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bndWarehouseProductVO)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox whgrpDetail;
        private System.Windows.Forms.BindingSource bndWarehouseProductVO;
        private Infragistics.Win.Misc.UltraLabel ulblSAPValue;
        private Infragistics.Win.Misc.UltraLabel ulblSAP;
        private Infragistics.Win.Misc.UltraLabel ulblEANValue;
        private Infragistics.Win.Misc.UltraLabel whulblEAN;
        private Infragistics.Win.Misc.UltraLabel ulblSUKLValue;
        private Infragistics.Win.Misc.UltraLabel ulblSUKL;
        private Infragistics.Win.Misc.UltraLabel whulblBrandValue;
        private Infragistics.Win.Misc.UltraLabel whulblBrand;
        private Infragistics.Win.Misc.UltraLabel whulblProductTypeValue;
        private Infragistics.Win.Misc.UltraLabel whlblType;
        private Infragistics.Win.Misc.UltraLabel whlblNameValue;
        private Infragistics.Win.Misc.UltraLabel whulblName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
    }
}
