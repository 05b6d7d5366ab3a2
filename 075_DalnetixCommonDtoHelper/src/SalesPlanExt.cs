/*
 * Flattens a sales plan into its DTO: institution and type go through their own CreateDto mappers,
 * while the product group is reduced to its id and name.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
    public static class SalesPlanExt
    {
        public static SalesPlanDto CreateDto(this SalesPlan plan)
        {
            return new SalesPlanDto
            {
                Amount = plan.Amount,
                Institution = plan.Institution.CreateDto(),
                ProductGroupId = plan.ProductGroup.Id,
                ProductGroupName = plan.ProductGroup.Name,
                Type = plan.Type.CreateDto()
            };
        }
    }
}
