/*
 * Item view model for imported discounts that copies amount, market share, lowered price, note and
 * distributor fields between itself and G2NDiscountItemDto.
 */
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.ImportBase
{
  public class DiscountItemViewModelImport : DiscountItemViewModelBase
  {
    public override G2NDiscountItemDto CreateDto()
    {
      // Only ProductId goes into the product DTO; the name and Sap read in Create are not written
      // back.
      return new G2NDiscountItemDto()
      {
        Id = Id,
        Product = new Dalnetix.Product.Service.Contract.Dto.ProductDto(ProductId),
        LoweredPrice = LoweredPrice,
        Amount = Amount,
        MarketShare = MarketShare,
        DistributorId = DistributorId,
        DistributorInstitutionCode = DistributorInstitutionCode,
        Note = Note,
      };
    }

    public static DiscountItemViewModelImport Create(G2NDiscountItemDto dto)
    {
      var r = new DiscountItemViewModelImport();
      r.Id = dto.Id;
      r.ProductSap = dto.Product.Sap;
      r.ProductName = dto.Product.Name;
      r.ProductId = dto.Product.Id;
      r.LoweredPrice = dto.LoweredPrice;
      r.Amount = dto.Amount;
      r.MarketShare = dto.MarketShare;
      r.DistributorId = dto.DistributorId;
      r.DistributorInstitutionCode = dto.DistributorInstitutionCode;
      r.Note = dto.Note;
      // A null DistributorId leaves DistributorName unset; otherwise the name is taken from
      // ET.Distributors by id.
      if (r.DistributorId.HasValue)
        r.DistributorName = Dalnetix.TOrder.Service.Contract.ET.Distributors.ET[r.DistributorId.Value].Name;
      return r;
    }
  }
}
