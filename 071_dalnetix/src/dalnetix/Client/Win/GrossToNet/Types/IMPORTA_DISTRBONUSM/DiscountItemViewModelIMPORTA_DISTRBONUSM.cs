/*
 * Maps a distributor bonus import row between its DTO and view model. Create fills product display
 * fields, note, distributor, absolute bonus and amount, and resolves the distributor name through
 * the Distributors.ET lookup. CreateDto sends back the id, a product reference, distributor id and
 * institution code, bonus, amount and note.
 */
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types.IMPORTA_DISTRBONUSM
{
    public class DiscountItemViewModelIMPORTA_DISTRBONUSM : DiscountItemViewModelBase
    {
        public override G2NDiscountItemDto CreateDto()
        {
            return new G2NDiscountItemDto
            {
                Id = this.Id,
                Product = new ProductDto(this.ProductId),
                DistributorId = this.DistributorId,
                DistributorInstitutionCode = this.DistributorInstitutionCode,
                BonusAbsolut = this.BonusAbsolut,
                Amount = this.Amount,
                Note = this.Note
            };
        }

        /// <summary>
        /// Create does not fill DistributorInstitutionCode, so CreateDto sends it only if it is set
        /// somewhere else. Create also reads obj.Product without a null check.
        /// </summary>
        public static DiscountItemViewModelIMPORTA_DISTRBONUSM Create(G2NDiscountItemDto obj)
        {
            // A null DistributorId leaves DistributorName null instead of indexing the lookup; a
            // present id must exist in Distributors.ET.
            return new DiscountItemViewModelIMPORTA_DISTRBONUSM
            {
                Id = obj.Id,

                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                ProductSap = obj.Product.Sap,
                ProductExtIdno2 = obj.Product.Idno2,
                Note = obj.Note,
                DistributorId = obj.DistributorId,
                DistributorName = obj.DistributorId.HasValue ? Distributors.ET[obj.DistributorId.Value].Name : null,
                BonusAbsolut = obj.BonusAbsolut,
                Amount = obj.Amount
            };
        }
    }
}
