/*
 * Imports items for the "S_CORRECT_LEK" type. Each row sets LoweredPrice from "částka" when that
 * cell is filled and copies the note from "poznámka". It renames the customer-number and SKU
 * headers and keeps "Distributor".
 */
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using System.Data;

namespace Dalnetix.GrossToNet.Import
{
    public class CorrectTransferOrder : ItemsProvider
    {
        public override string DiscountTypeKey => "S_CORRECT_LEK";

        /// <summary>
        /// Always returns true, so ItemsProvider.Import turns every row into an item and runs its
        /// lookups.
        /// </summary>
        protected override bool GetRow(DataRow row, G2NDiscountItemDto item)
        {
            var price = GetDecimal(row, "částka");
            if (price != null)
                item.LoweredPrice = (decimal)price;

            var note = GetText(row, "poznámka");
            item.Note = note;

            return true;
        }
       
        protected override string ColumnCustomerNumber
        {
            get { return "zakaznicke cislo"; }
        }

        protected override string ColumnSkuId
        {
            get { return "ID produktu"; }
        }

        protected override string ColumnDistributorIdColumn
        {
            get { return "Distributor"; }
        }
    }
}
