/*
 * Wraps one discount or a list of discounts in a DalnetixDataContext for use by templates.
 * G2NDiscount is null when Dto holds something other than a discount.
 */
using System.Collections.Generic;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Templates;

namespace Dalnetix.GrossToNet.Notification
{
    public class G2NExportContext : DalnetixDataContext
    {
        public G2NDiscountDto G2NDiscount => Dto as G2NDiscountDto;

        public static G2NExportContext Create(G2NDiscountDto dto)
        {
            return new G2NExportContext { Dto = dto};
        }

        /// <summary>
        /// The list is copied into a List of ObjectWithIdDto because List&lt;T&gt; is invariant, so
        /// a List&lt;G2NDiscountDto&gt; cannot be assigned to that type.
        /// </summary>
        public static G2NExportContext Create(List<G2NDiscountDto> dtoList)
        {
            var newDtoList = new List<Core.Dto.ObjectWithIdDto>();
            newDtoList.AddRange(dtoList);
            return new G2NExportContext {DtoList = newDtoList};
        }
    }
}
