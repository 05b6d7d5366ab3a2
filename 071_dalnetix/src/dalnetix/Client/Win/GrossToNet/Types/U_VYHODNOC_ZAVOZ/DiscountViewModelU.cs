/*
 * Import discount of the U type; CreateDto takes the base import dto and always sets Date to
 * DateTime.MinValue as a UTC date.
 */
using Dalnetix.Client.Win.GrossToNet.Types.ImportBase;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using Dalnetix.Core;

namespace Dalnetix.Client.Win.GrossToNet.Types.U_VYHODNOC_ZAVOZ
{
    public class DiscountViewModelU : DiscountViewModelImport
    {
        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();
            dto.Date = DateTime.MinValue.ToUtcDate();
            return dto;
        }
    }
}
