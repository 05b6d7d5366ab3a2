/*
 * Two validators limit stock-out transactions using limits read from the warehouse settings: the
 * first caps the summed amount of each product, and the second caps how many distinct products
 * carry a positive amount. Each returns false as soon as its limit is exceeded. Transactions of
 * any other operation pass both checks.
 */
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Settings;
using Spring.Validation;

namespace Dalnetix.Warehouse.Service.Validation
{
    public class MaxProductPiecesInTrnValidator : BaseSimpleValidator
    {
        public WarehouseSettingsProvider SettingsProvider { get; set; }

        /// <summary>
        /// The limit is read from the settings provider on every access, so a changed setting
        /// applies to the next validation.
        /// </summary>
        public int MaxProductPiecesInTransaction => SettingsProvider.Settings.MaxProductPiecesInTransaction;

        protected override bool Validate(object objectToValidate)
        {
            var trm = objectToValidate as TransactionEntryDto;

            if (trm.Operation == Contract.ET.OperationTypes.StockOut)
            {
                // Lines of the same product are summed together. For example, two lines of one
                // product with amounts 3 and 4 make 7, which fails a limit of 6 even though each
                // line alone would pass.
                foreach (var trnItems in trm.Items.GroupBy(x => x.ProductId))
                {
                    if (trnItems.Sum(x => x.Amount ?? 0) > MaxProductPiecesInTransaction)
                    {
                        return false;
                    }
                }
                return true;
            }

            return true;
        }
    }

    public class MaxProductsCountValidator : BaseSimpleValidator
    {
        public WarehouseSettingsProvider SettingsProvider { get; set; }

        public int MaxProductsInTransaction => SettingsProvider.Settings.MaxProductsInTransaction;

        protected override bool Validate(object objectToValidate)
        {
            var trm = objectToValidate as TransactionEntryDto;

            if (trm.Operation == Contract.ET.OperationTypes.StockOut)
            {
                // A product counts once however many lines it has, and a product whose lines all
                // have zero, negative or null amounts is not counted. With a limit of 2 and lines
                // A:1, B:0, C:2, only A and C count, so the check passes.
                if (trm.Items.GroupBy(x => x.ProductId)
                    .Where(i => i.Any(x => x.Amount > 0))
                    .Count() > MaxProductsInTransaction)
                {
                    return false;
                }
                return true;
            }

            return true;
        }
    }
}
