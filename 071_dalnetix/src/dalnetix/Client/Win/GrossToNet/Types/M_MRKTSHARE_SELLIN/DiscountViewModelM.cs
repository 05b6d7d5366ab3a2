/*
 * Reuses the K discount view model for the M type, with its own item type from GetItem and
 * market-share display turned on. Date is pinned to DateTime.MinValue both after filling and in
 * the dto sent. The indexer therefore returns no error for Date and defers every other column to
 * the base.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Client.Win.GrossToNet.Types.K_SELLIN_OBRAT_LEK;
using System;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.M_MRKTSHARE_SELLIN
{
    public class DiscountViewModelM : DiscountViewModelK, IDiscountBoundariesViewModel
    {
        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            return DiscountItemViewModelM.Create(itemDto);
        }
        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);
            // Set after base filling, so any date loaded from the dto is overwritten.
            Date = DateTime.MinValue;
        }

        public override bool DisplayMarketShare => true;

        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();
            dto.Date = DateTime.MinValue.ToUtcDate();
            return dto;
        }

        public override string this[string columnName] 
        {
            get
            {
                return columnName == nameof(Date) ? String.Empty : base[columnName];
            }
        }
    }

    
}
