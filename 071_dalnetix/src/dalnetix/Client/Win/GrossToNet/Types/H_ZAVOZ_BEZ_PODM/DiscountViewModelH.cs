/*
 * Adds to the G discount a single Date that must lie between ValidFrom and ValidTo. FillViewModel
 * replaces an unset DTO date (DateTime.MinValue) with today. The indexer reports an error for Date
 * when it is out of range and hands every other column to the base. CreateDto writes the date back
 * through ToUtcDate.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.Types.G_SELLIN_BEZ_PODM;

namespace Dalnetix.Client.Win.GrossToNet.Types.H_ZAVOZ_BEZ_PODM
{
    public class DiscountViewModelH : DiscountViewModelG
    {
        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);

            // The MinValue check treats a DTO date that was never filled in as unset, so a new
            // discount opens on today instead of the earliest possible date.
            this.Date = discountDto.Date == DateTime.MinValue ? DateTime.Today : discountDto.Date;
        }
        
        /// <summary>
        /// Date is added to the base list so that validation also asks the indexer about it; Union
        /// drops any name the base already lists.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums
        {
            get
            {
                return base.ValidatedColums.Union(new[]
                                                  {
                                                      nameof(Date),
                                                  });
            }
        }

        public override string this[string columnName]
        {
            get
            {
                if(columnName == nameof(Date))
                {
                    if (Date > ValidTo ||
                        Date < ValidFrom)
                    {
                        // Returns a message telling the user the date lies outside the valid-from
                        // to valid-to range.
                        return "Nelze vybrat datum mimo rozsah Platnost Od - Platnost Do.";
                    }

                    return string.Empty;
                }
                
                return base[columnName];
            }
        }

        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();
            
            dto.Date = Date.ToUtcDate();

            return dto;
        }
    }
}
