using System;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.Types.I_ZAVOZ_OBRAT_LEK;

namespace Dalnetix.Client.Win.GrossToNet.Types.K_SELLIN_OBRAT_LEK
{
    public class DiscountViewModelK : DiscountViewModelI, IDiscountBoundariesViewModel
    {
        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);
            // This must follow the base call, because the H FillViewModel sets today's date when
            // the DTO has none.
            this.Date = DateTime.MinValue;
        }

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
                // Without this, the H check would compare MinValue against the validity range.
                if (columnName == nameof(Date))
                {
                    return string.Empty;
                }

                return base[columnName];
            }
        }
    }
}
