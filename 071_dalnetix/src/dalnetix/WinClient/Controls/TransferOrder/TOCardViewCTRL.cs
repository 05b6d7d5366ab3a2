/*
 * Shows one transfer order template instance as a small card: the institution name and address,
 * the template type name and the summed product price. The constructor builds the designer labels
 * and then swaps the two header captions for shared strings, passing the designer text as the
 * second argument. Callers set TOtemplateInstance and then call RefreshData, which copies values
 * into the labels.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using Infragistics.Win.Misc;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public class TOCardViewCTRL : AppBaseUserControl
    {
        #region Properties

        /// <summary>
        /// Hidden keeps the designer from serializing this value into generated code. Setting it
        /// does not update the labels; RefreshData has to be called afterwards.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TOtemplateInstanceBO TOtemplateInstance { get; set; }

        #endregion

        #region Constructors

        public TOCardViewCTRL()
        {
            InitializeComponent();

            // This must run after InitializeComponent, because the labels it writes to are created
            // there and are null before that call.
            InitializeComponents();
        }

        #endregion

        #region Methods

        private void InitializeComponents()
        {
            lblTOtypeHeader.Text = SharedStringsHelper.Text("TO_typeHeader", lblTOtypeHeader.Text);

            lblSummaryHeader.Text = SharedStringsHelper.Text("TO_sumHeader", lblSummaryHeader.Text);
        }

        /// <summary>
        /// Each label changes only when its source value is non-null. A missing institution,
        /// address or template leaves the earlier text in place, which starts as the bracketed
        /// designer placeholder. With no instance or no Values, nothing changes.
        /// </summary>
        public void RefreshData()
        {
            if (TOtemplateInstance != null && TOtemplateInstance.Values != null)
            {
                if (TOtemplateInstance.Values.Institution != null)
                {
                    lblInstitution.Text = TOtemplateInstance.Values.Institution.DisplayName;
                }

                if (TOtemplateInstance.Values.Institution != null && TOtemplateInstance.Values.Institution.Address != null)
                {
                    lblInstitutionAddress.Text = TOtemplateInstance.Values.Institution.Address.DisplayName;
                }

                if (TOtemplateInstance.Values.TOtemplate != null)
                {
                    lblTOtype.Text = TOtemplateInstance.Values.TOtemplate.Name;
                }

                // The "0.00" format always shows two decimals, so 7.5 appears as "7.50". The
                // decimal separator follows the current culture.
                lblSum.Text = string.Format("{0:0.00}", TOtemplateInstance.GetPriceSumOfProducts());
            }
        }

        #endregion


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The designer container is released only when disposing is true, meaning the call came
        /// from Dispose rather than from finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInstitutionAddress = new Infragistics.Win.Misc.UltraLabel();
            this.lblInstitution = new System.Windows.Forms.Label();
            this.lblSummaryHeader = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum = new Infragistics.Win.Misc.UltraLabel();
            this.lblTOtype = new Infragistics.Win.Misc.UltraLabel();
            this.lblTOtypeHeader = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // lblInstitutionAddress
            // 
            this.lblInstitutionAddress.AutoSize = true;
            this.lblInstitutionAddress.Location = new System.Drawing.Point(6, 19);
            this.lblInstitutionAddress.Name = "lblInstitutionAddress";
            this.lblInstitutionAddress.Size = new System.Drawing.Size(104, 14);
            this.lblInstitutionAddress.TabIndex = 0;
            this.lblInstitutionAddress.Text = "[Institution Address]";
            // 
            // lblInstitution
            // 
            this.lblInstitution.AutoSize = true;
            this.lblInstitution.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstitution.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblInstitution.Location = new System.Drawing.Point(3, 3);
            this.lblInstitution.Name = "lblInstitution";
            this.lblInstitution.Size = new System.Drawing.Size(87, 13);
            this.lblInstitution.TabIndex = 5;
            this.lblInstitution.Text = "[Institution]";
            // 
            // lblSummaryHeader
            // 
            this.lblSummaryHeader.AutoSize = true;
            this.lblSummaryHeader.Location = new System.Drawing.Point(3, 56);
            this.lblSummaryHeader.Name = "lblSummaryHeader";
            this.lblSummaryHeader.Size = new System.Drawing.Size(103, 14);
            this.lblSummaryHeader.TabIndex = 6;
            this.lblSummaryHeader.Text = "Transfer order sum:";
            // 
            // lblSum
            // 
            this.lblSum.AutoSize = true;
            this.lblSum.Location = new System.Drawing.Point(186, 56);
            this.lblSum.Name = "lblSum";
            this.lblSum.Size = new System.Drawing.Size(36, 14);
            this.lblSum.TabIndex = 7;
            this.lblSum.Text = "[SUM]";
            // 
            // lblTOtype
            // 
            this.lblTOtype.AutoSize = true;
            this.lblTOtype.Location = new System.Drawing.Point(186, 39);
            this.lblTOtype.Name = "lblTOtype";
            this.lblTOtype.Size = new System.Drawing.Size(40, 14);
            this.lblTOtype.TabIndex = 9;
            this.lblTOtype.Text = "[TYPE]";
            // 
            // lblTOtypeHeader
            // 
            this.lblTOtypeHeader.AutoSize = true;
            this.lblTOtypeHeader.Location = new System.Drawing.Point(3, 39);
            this.lblTOtypeHeader.Name = "lblTOtypeHeader";
            this.lblTOtypeHeader.Size = new System.Drawing.Size(103, 14);
            this.lblTOtypeHeader.TabIndex = 8;
            this.lblTOtypeHeader.Text = "Transfer order type:";
            // 
            // TOCardViewCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTOtype);
            this.Controls.Add(this.lblTOtypeHeader);
            this.Controls.Add(this.lblSum);
            this.Controls.Add(this.lblSummaryHeader);
            this.Controls.Add(this.lblInstitution);
            this.Controls.Add(this.lblInstitutionAddress);
            this.Name = "TOCardViewCTRL";
            this.Size = new System.Drawing.Size(429, 73);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Infragistics.Win.Misc.UltraLabel lblInstitutionAddress;
        private System.Windows.Forms.Label lblInstitution;
        private Infragistics.Win.Misc.UltraLabel lblSummaryHeader;
        private Infragistics.Win.Misc.UltraLabel lblSum;
        private Infragistics.Win.Misc.UltraLabel lblTOtype;
        private Infragistics.Win.Misc.UltraLabel lblTOtypeHeader;

        #endregion
    }
}
