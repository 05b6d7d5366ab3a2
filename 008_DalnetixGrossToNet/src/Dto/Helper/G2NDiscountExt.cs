/*
 * Converts discount and template domain objects into contract DTOs, and one item DTO back into a
 * domain item. Most referenced entities are reduced to their Id or to a small DTO holding only an
 * Id or a name, so the results carry no nested object graphs. The discount mapper calls the item
 * mapper for each item when asked, and the template mapper calls the template-boundary mapper for
 * each boundary.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;
using System.Linq;

namespace Dalnetix.GrossToNet.Dto.Helper
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal and these extension methods
    /// are usable only inside this assembly.
    /// </summary>
    static class G2NDiscountExt
    {
        /// <summary>
        /// Owner, Type and State are dereferenced without a null check and must be set; Frequency,
        /// ParentDiscount, Template and Period may be null and then map to null. Items becomes
        /// null, not an empty list, unless loadItems is true, and DistributorsAndInstitutions,
        /// Boundaries and Comments are not mapped here.
        /// </summary>
        public static G2NDiscountDto CreateDto(this G2NDiscount obj, bool loadItems = false)
        {
            // Template is copied as a shallow DTO with only Id, Name and IsDynamic rather than
            // through the full template mapper, so the template's Type, State and Boundaries are
            // not needed. The Items projection passes the method group CreateDto, which binds to
            // the G2NDiscountItem overload.
            return new G2NDiscountDto
            {
                Id = obj.Id,
                Owner = obj.Owner.CreateDto(),
                Type = obj.Type.CreateDto(),
                State = obj.State.CreateDto(),
                Frequency = obj.Frequency?.CreateDto(),
                ParentDiscount = obj.ParentDiscount?.Id,
                Number = obj.Number,
                DistributorNumber = obj.DistributorNumber,
                Name = obj.Name,
                Date = obj.Date,
                RequestedFrom = obj.RequestedFrom,
                RequestedTo = obj.RequestedTo,
                ApplianceDate = obj.ApplianceDate,
                Note = obj.Note,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                DisableCreatingTO = obj.DisableCreatingTO,
                IsDirectPayout = obj.IsDirectPayout,
                LoadAllSales = obj.LoadAllSales,
                Bonus = obj.Bonus,
                Paid = obj.Paid,
                EndAllIntersectionsOnAction = obj.EndAllIntersectionsOnAction,

                Template = obj.Template == null
                        ? null
                        : new G2NTemplateDto(obj.Template.Id)
                        {
                            Name = obj.Template.Name,
                            IsDynamic = obj.Template.IsDynamic,
                        },

                Period = obj.Period == null ? null : new PeriodDto
                {
                    Id = obj.Period.Id,
                    Name = obj.Period.Name
                },
                Items = (loadItems)? obj.Items.Select(CreateDto).ToList():null
            };
        }

        /// <summary>
        /// Copies the history fields one to one without any conversion.
        /// </summary>
        public static G2NHistoryDto CreateDto(this G2NHistory obj)
        {
            return new G2NHistoryDto
            {
                Id = obj.Id,
                Changed = obj.Changed,
                ChangeType = obj.ChangeType,
                ColumnName = obj.ColumnName,
                NewValue = obj.NewValue,
                OldValue = obj.OldValue,
                UserName = obj.UserName,
                ProductCode = obj.ProductCode,
            };
        }

        /// <summary>
        /// Product must be non-null and is reduced to a ProductDto holding only its Id; a null
        /// Distributor gives a null DistributorId. Surcharge, SurchargeBonus and TenderIsApplicable
        /// are written to DoplatekNadUhradu, BonusPriDoplatku and IsTenderApplicable.
        /// </summary>
        public static G2NDiscountItemDto CreateDto(this G2NDiscountItem obj)
        {
            return new G2NDiscountItemDto
            {
                Id = obj.Id,
                Product = new ProductDto { Id = obj.Product.Id},
                DistributorId = obj.Distributor?.Id,
                DistributorInstitutionCode = obj.DistributorInstitutionCode,
                LoweredPrice = obj.LoweredPrice,
                FinancialBonus = obj.FinancialBonus,
                EstimatedAmount = obj.EstimatedAmount,
                BonusAbsolut = obj.BonusAbsolut,
                Amount = obj.Amount,
                Note = obj.Note,
                MarketShare = obj.MarketShare,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                DoplatekNadUhradu = obj.Surcharge,
                BonusPriDoplatku = obj.SurchargeBonus,
                IsTenderApplicable = obj.TenderIsApplicable,
                ConcurencyName = obj.ConcurencyName,
                ConcurencyPrice = obj.ConcurencyPrice,
                AuctionPrice = obj.AuctionPrice,

            };
        }

        /// <summary>
        /// Reverses the item mapper, but the DTO's Id is not copied to the new item. Discount,
        /// Distributor and Product are id-only instances made with their Guid constructors, so
        /// their other properties stay at defaults; a null DistributorId gives a null Distributor,
        /// while Product must be present.
        /// </summary>
        public static G2NDiscountItem CreateDomain(this G2NDiscountItemDto obj, System.Guid G2NDiscountId)
        {
            var domain = new G2NDiscountItem
            {
                Amount = obj.Amount,
                Discount = new G2NDiscount(G2NDiscountId),
                Distributor = obj.DistributorId == null ? null : new Common.Domain.Distributor((System.Guid)obj.DistributorId),
                DistributorInstitutionCode = obj.DistributorInstitutionCode,
                EstimatedAmount = obj.EstimatedAmount,
                FinancialBonus = obj.FinancialBonus,
                BonusAbsolut = obj.BonusAbsolut,
                LoweredPrice = obj.LoweredPrice,
                MarketShare = obj.MarketShare,
                Note= obj.Note,
                Product = new Common.Domain.Product(obj.Product.Id),
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                Surcharge = obj.DoplatekNadUhradu,
                SurchargeBonus = obj.BonusPriDoplatku,
                TenderIsApplicable = obj.IsTenderApplicable,
                ConcurencyName = obj.ConcurencyName,
                ConcurencyPrice = obj.ConcurencyPrice,
                AuctionPrice = obj.AuctionPrice
            };

            return domain;
        }

        /// <summary>
        /// Distributor, BillToDistributor and Institution may each be null; set ones are reduced to
        /// their Id, the institution inside an InstitutionDto carrying only Id.
        /// </summary>
        public static G2NDiscountDistribInstDto CreateDto(this G2NDiscountDistribInst obj)
        {
            return new G2NDiscountDistribInstDto
            {
                Id = obj.Id,
                DistributorId = obj.Distributor?.Id,
                BillToDistributorId = obj.BillToDistributor?.Id,
                DistributorInstitutionCode = obj.DistributorInstitutionCode,
                BillToDistributorInstitutionCode = obj.BillToDistributorInstitutionCode,
                DynFieldValue = obj.DynFieldValue,
                DynFieldId = obj.DynFieldId,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                Institution = obj.Institution == null ? null : new InstitutionDto { Id = obj.Institution.Id }
            };
        }

        /// <summary>
        /// Maps a single boundary with no ordering; the discount mapper above does not call it for
        /// the discount's Boundaries.
        /// </summary>
        public static G2NDiscountBoundaryDto CreateDto(this G2NDiscountBoundary obj)
        {
            return new G2NDiscountBoundaryDto
            {
                Id = obj.Id,
                Bonus = obj.Bonus,
                MinAmount = obj.MinAmount,
                MinPercentage = obj.MinPercentage,
            };
        }

        /// <summary>
        /// Type and State must be set, since their Ids fill idType23 and StateId. Boundaries are
        /// added in ascending MinAmount order, so MinAmount values 500, 100, 250 come out as 100,
        /// 250, 500, and ties keep their source order because LINQ OrderBy is stable.
        /// </summary>
        public static G2NTemplateDto CreateDto(this G2NTemplate obj)
        {
            G2NTemplateDto dto = new G2NTemplateDto()
            {
                Id = obj.Id,
                Name = obj.Name,
                idType23 = obj.Type.Id,
                IsDynamic = obj.IsDynamic,
                Boundaries = new System.Collections.Generic.List<G2NTemplateBoundaryDto>(),
                StateId = obj.State.Id,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                Note = obj.Note
            };

            foreach (G2NTemplateBoundary item in obj.Boundaries.OrderBy(x => x.MinAmount))
            {
                dto.Boundaries.Add(item.CreateDto());
            }

            return dto;
        }

        /// <summary>
        /// Product must be non-null and is passed by id to the ProductDto constructor; both bonus
        /// and margin pairs are copied unchanged.
        /// </summary>
        public static G2NTemplateItemDto CreateDto(this G2NTemplateItem obj)
        {
            return new G2NTemplateItemDto
            {
                Id = obj.Id,
                Product = new ProductDto(obj.Product.Id),
                Price = obj.Price,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                MaxBonus1 = obj.MaxBonus1,
                MinMargin1 = obj.MinMargin1,
                MaxBonus2 = obj.MaxBonus2,
                MinMargin2 = obj.MinMargin2,
            };
        }

        /// <summary>
        /// Owner must be set; only its Id reaches the DTO, through the UserDto constructor.
        /// </summary>
        public static G2NDiscountCommentDto CreateDto(this G2NDiscountComment obj)
        {
            return new G2NDiscountCommentDto()
            {
                Id = obj.Id,
                Owner = new UserDto(obj.Owner.Id),
                Text = obj.Text,
                Date = obj.Date
            };
        }
        /// <summary>
        /// Called by the template mapper for each boundary after sorting.
        /// </summary>
        public static G2NTemplateBoundaryDto CreateDto(this G2NTemplateBoundary obj)
        {
            return new G2NTemplateBoundaryDto()
            {
                Id = obj.Id,
                Bonus = obj.Bonus,
                MinAmount = obj.MinAmount,
                MinPercentage = obj.MinPercentage
            };
        }

        /// <summary>
        /// Template must be set because its Id is copied, and the entity's DynFieldValue is exposed
        /// as ProfileValue.
        /// </summary>
        public static G2NTemplateChainDto CreateDto(this G2NTemplateChain obj)
        {
            return new G2NTemplateChainDto()
            {
                Id = obj.Id,
                templateId = obj.Template.Id,
                ProfileValue = obj.DynFieldValue,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo
            };
        }

        /// <summary>
        /// Template and UserGroup must both be set; each is reduced to its Id.
        /// </summary>
        public static G2NTemplatePrivilegeDto CreateDto(this G2NTemplatePrivilege obj)
        {
            return new G2NTemplatePrivilegeDto()
            {
                Id = obj.Id,
                templateId = obj.Template.Id,
                UserGroupId = obj.UserGroup.Id,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo
            };
        }
    }
}
