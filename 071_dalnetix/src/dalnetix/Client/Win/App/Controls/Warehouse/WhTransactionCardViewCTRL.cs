using System.ComponentModel;
using System.Linq;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Client.Win.Base.Services;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Card with one warehouse transaction: operation, number and date, the source and (with
    /// ShowTarget) the target, and the number of pieces moved.
    /// </summary>
    public partial class WhTransactionCardViewCTRL : AppBaseUserControl
    {
        private WarehouseTransactionVO _transaction;
        private bool _showTarget;

        public WhTransactionCardViewCTRL()
        {
            InitializeComponent();

            // Captions are localized after InitializeComponent, whose texts are the fallbacks.
            lblSourceHeader.Text = LocalizeKey("lblSourceHeader", lblSourceHeader.Text);
            lblTargetHeader.Text = LocalizeKey("lblTargetHeader", lblTargetHeader.Text);
            lblAmountHeader.Text = LocalizeKey("lblAmountHeader", lblAmountHeader.Text);
        }

        /// <summary>Shows the target row; setting it redraws the card.</summary>
        [DefaultValue(false)]
        public bool ShowTarget
        {
            get { return _showTarget; }
            set
            {
                _showTarget = value;
                refreshData();
            }
        }

        /// <summary>Setting the transaction shows it at once.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WarehouseTransactionVO Transaction
        {
            get { return _transaction; }
            set
            {
                _transaction = value;
                refreshData();
            }
        }

        private void refreshData()
        {
            lblTargetHeader.Visible = lblTarget.Visible = _showTarget;
            if (_transaction == null)
            {
                lblOperation.Text = lblNumber.Text = lblSource.Text = lblTarget.Text = lblAmount.Text = string.Empty;
                return;
            }

            lblOperation.Text = _transaction.Operation?.Name ?? string.Empty;
            lblNumber.Text = (_transaction.TrnNo ?? string.Empty) + " " + (_transaction.TransferDate ?? _transaction.CreateDate).ToShortDateString();
            lblSource.Text = _transaction.SourceWarehouse?.DisplayName ?? _transaction.SourceString ?? string.Empty;
            lblTarget.Text = targetName();
            lblAmount.Text = (_transaction.Items?.Sum(i => i.Amount) ?? 0).ToString();
        }

        /// <summary>The warehouse, person or institution the goods go to, else the saved target text.</summary>
        private string targetName()
        {
            WhTransactionTargetVO target = _transaction.Target;
            if (target != null)
            {
                if (target.Warehouse != null) return target.Warehouse.DisplayName;
                if (target.Person != null) return target.Person.DisplayName;
                if (target.Institution != null) return target.Institution.DisplayName;
            }
            return _transaction.TargetString ?? string.Empty;
        }
    }
}
