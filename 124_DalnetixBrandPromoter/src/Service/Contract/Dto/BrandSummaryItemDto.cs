/*
 * Concrete promotion line implementing the item contract, adding a display name and two editing
 * flags.
 */
using System;
using Dalnetix.BrandPromoter.Common;

namespace Dalnetix.BrandPromoter.Service.Contract.Dto;

public class BrandSummaryItemDto : IPromoItemDto
{
   /// <summary>
   /// Both flags start true, so a new item allows editing of agreed and actual figures until a
   /// caller clears them.
   /// </summary>
   public BrandSummaryItemDto()
   {
      IsActualEditable = true;
      IsAgreementEditable = true;
   }

   public Guid Id { get; set; }

   public string Name { get; set; }

   public decimal AgreementBonus { get; set; }

   public decimal ActualBonus { get; set; }

   public decimal AgreementBonusPerc { get; set; }

   public decimal ActualBonusPerc { get; set; }

   public int AgreementUnit { get; set; }

   public int ActualUnit { get; set; }

   public decimal AgreementValue { get; set; }

   public decimal ActualValue { get; set; }

   public decimal PreviousActualBonus { get; set; }

   /// <summary>
   /// Stays null when unset, while the other figures default to zero.
   /// </summary>
   public decimal? PreviousActualBonusPerc { get; set; }

   public int PreviousActualUnit { get; set; }

   public decimal PreviousActualValue { get; set; }

   public decimal UnitPrice { get; set; }
   public Guid? BrandId { get; set; }
   public Guid? PeriodId { get; set; }
   public bool IsAgreementEditable { get; set; }
   public bool IsActualEditable { get; set; }
}
