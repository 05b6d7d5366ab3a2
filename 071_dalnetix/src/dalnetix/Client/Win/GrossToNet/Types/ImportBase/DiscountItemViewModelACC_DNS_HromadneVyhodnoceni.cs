/*
 * Item view model for this import type that maps to and from G2NDiscountItemDto and derives
 * Korekce from G2N and ExistujiciSnizenaCena.
 */
using System;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.ImportBase
{
  public class DiscountItemViewModelACC_DNS_HromadneVyhodnoceni : DiscountItemViewModelBase
  {
    private decimal _G2N;
    private decimal _ExistujiciSnizenaCena;

    public override decimal G2N
    {
      get
      {
        return _G2N;
      }
      set
      {
        _G2N = value;
        RaisePropertyChanged("G2N");
        // Korekce depends on this value, so bindings are told to reread it too.
        RaisePropertyChanged("Korekce");
      }
    }

    public override decimal Korekce
    {
      get
      {
        // The sum of both stored values, for example G2N 120 and ExistujiciSnizenaCena -20 give
        // 100; it has no setter of its own.
        return G2N + ExistujiciSnizenaCena;
      }
    }

    public override decimal ExistujiciSnizenaCena
    {
      get
      {
        return _ExistujiciSnizenaCena;
      }
      set
      {
        _ExistujiciSnizenaCena = value;
        RaisePropertyChanged("ExistujiciSnizenaCena");
        RaisePropertyChanged("Korekce");
      }
    }

    public override G2NDiscountItemDto CreateDto()
    {
      // Writes G2N into SalesData_G2N and Checked into IsTenderApplicable, the reverse of Create;
      // Amount and MarketShare are not included.
      return new G2NDiscountItemDto()
      {
        Id = Id,
        Product = new Dalnetix.Product.Service.Contract.Dto.ProductDto(ProductId),
        LoweredPrice = LoweredPrice,
        EstimatedAmount = EstimatedAmount,
        SalesData_G2N = G2N,
        BonusAbsolut = BonusAbsolut,
        DistributorId = DistributorId,
        DistributorInstitutionCode = DistributorInstitutionCode,
        Note = Note,
        IsTenderApplicable = Checked,
        ExistujiciSnizenaCena = ExistujiciSnizenaCena,
        Sales = Sales,
        Gross = Gross
      };
    }

    public static DiscountItemViewModelACC_DNS_HromadneVyhodnoceni Create(G2NDiscountItemDto dto)
    {
      var r = new DiscountItemViewModelACC_DNS_HromadneVyhodnoceni();
      r.Id = dto.Id;
      // dto.Product is read without a null check, so the DTO must carry a product.
      r.ProductSap = dto.Product.Sap;
      r.ProductName = dto.Product.Name;
      r.ProductId = dto.Product.Id;
      r.LoweredPrice = dto.LoweredPrice;
      r.EstimatedAmount = dto.EstimatedAmount;
      r.G2N = dto.SalesData_G2N;
      r.BonusAbsolut = dto.BonusAbsolut;
      r.DistributorId = dto.DistributorId;
      r.DistributorInstitutionCode = dto.DistributorInstitutionCode;
      r.Note = dto.Note;
      r.Checked = dto.IsTenderApplicable;
      r.ExistujiciSnizenaCena = dto.ExistujiciSnizenaCena;
      r.Sales = dto.Sales;
      r.Gross = dto.Gross;
      // The name is looked up in the ET distributor table by id only when an id is present.
      if (r.DistributorId.HasValue)
        r.DistributorName = Dalnetix.TOrder.Service.Contract.ET.Distributors.ET[r.DistributorId.Value].Name;
      // An item without an id (Guid.Empty) starts checked, which overrides IsTenderApplicable from
      // the DTO.
      if (r.Id == Guid.Empty)
        r.Checked = true;
      return r;
    }
  }
}
