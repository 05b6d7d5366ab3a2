/*
 * Implements the product entry contract with auto-properties only, so unset members are zero,
 * false or an empty Guid.
 */
using System;
using Dalnetix.BrandPromoter.Common;

namespace Dalnetix.BrandPromoter.Service.Contract.Dto;

public class PromoProductDto : IPromoProductDto
{
   public Guid Id { get; set; }

   public int Units { get; set; }

   public decimal BonusPerc { get; set; }

   public decimal Bonus { get; set; }

   public decimal UnitPrice { get; set; }

   public decimal Value { get; set; }

   public bool IsActual { get; set; }
}
