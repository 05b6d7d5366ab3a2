/*
 * Maps a sales discount (special offer) entity onto its detail DTO. Optional references
 * (distributor, institution, target item, conditional group) collapse to null ids, while
 * ProductGroup and Type are read directly.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Service.Dto.Helper
{
    public static class SalesDiscountExt
    {
        public static SpecialOfferDetailDto CreateDto(this SalesDiscount obj)
        {
            var dto = new SpecialOfferDetailDto();
            dto.Id = obj.Id;
            dto.DistributorId = obj.Distributor?.Id;
            dto.Free = obj.FreePieces;
            dto.Paid = obj.PaidPieces;
            dto.TargetKeyType = obj.DfItem?.Id;
            // DfItemValue holds pipe-separated target keys, and empty pieces are dropped: "A||B|"
            // becomes ["A","B"]. A null value leaves TargetKeys null.
            dto.TargetKeys = obj.DfItemValue?.Split("|", System.StringSplitOptions.RemoveEmptyEntries);
            dto.DistributorCode = obj.DistributorActionCode;
            dto.Percentage = obj.Percentage;
            dto.Name = obj.Name;
            dto.ValidFrom = obj.ValidFrom;
            dto.ValidTo = obj.ValidTo;
            dto.InstitutionId = obj.Institution?.Id;
            dto.Price = obj.Price;
            // ProductGroup has no null check, unlike the other references, so every discount
            // mapped here must have one.
            dto.ProductGroupId = obj.ProductGroup.Id;
            dto.ValueLevelFrom = obj.ValueLevelFrom;
            dto.PiecesLevelFrom = obj.PiecesLevelFrom;
            dto.IsCumulative = obj.IsCumulative;
            // Type is converted by its own CreateDto extension.
            dto.Type = obj.Type.CreateDto();
            dto.TargetNegative = obj.DfItemValueNegative;
            dto.ConditionalProductGroup_ValueLevelFrom = obj.ConditionalProductGroup_ValueLevelFrom;
            dto.ConditionalProductGroup_PiecesLevelFrom = obj.ConditionalProductGroup_PiecesLevelFrom;
            dto.ConditionalProductGroupId = obj.ConditionalProductGroup?.Id;
            return dto;
        }
    }

}
