/*
 * Static entry points for sales discounts that pass through to the SalesDiscountDO singleton. Raw
 * rows are saved with SyncSave, and date-ranged lists come back as value objects. The institution
 * list is projected into SalesDiscountDTO objects by CreateSalesDiscountDto.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using System.Data;
using System;
using System.Linq;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Business object for SalesDiscount.
    /// </summary>
    public static class SalesDiscountBO
    {
        public static bool SyncSave(DataRow pDataRow)
        {
            return SalesDiscountDO.Instance.SyncSave(pDataRow);
        }

        public static List<SalesDiscountDTO> ListForInstitution(System.Guid institutionId)
        {
            // Select runs lazily, but ToList forces every projection before returning, so the
            // caller gets a finished list.
            return SalesDiscountDO.Instance.ListForInstitution(institutionId)
                .Select(CreateSalesDiscountDto).ToList();
        }

        public static List<SalesDiscountVO> ListWithProductForDates(DateTime? validFrom, DateTime? validTo)
        {
            return SalesDiscountDO.Instance.ListWithProductForDates(validFrom, validTo);
        }

        /// <summary>
        /// Copies fields one to one. A missing ProductGroup or DynField gives a null name rather
        /// than an exception, while DynFieldValue, Percentage and Price are copied as they are.
        /// </summary>
        private static SalesDiscountDTO CreateSalesDiscountDto(SalesDiscountVO vo)
        {
            return new SalesDiscountDTO
            {
                Id = vo.Id,
                ValidFrom = vo.ValidFrom,
                ValidTo = vo.ValidTo,
                ProductGroupName = vo.ProductGroup?.Name,
                DynFieldName = vo.DynField?.DisplayName,
                DynFieldValue = vo.DynFieldValue,
                Percentage = vo.Percentage,
                Price = vo.Price
            };
        }
    }
}
