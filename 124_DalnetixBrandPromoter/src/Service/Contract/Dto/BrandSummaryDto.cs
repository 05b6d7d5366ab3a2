/*
 * Holds one brand's view for a client and period: display names, promotion items, attachments,
 * editing flags and a maximum bonus. Every total is computed on each read by summing one field
 * over Items, so totals follow list changes without a refresh.
 */
using System.Collections.Generic;
using Dalnetix.BrandPromoter.Common;
using Dalnetix.Common.Service.Contract.Dto;
using System.Linq;
using System.Collections;

namespace Dalnetix.BrandPromoter.Service.Contract.Dto;

public class BrandSummaryDto
{
   public string TargetName { get; set; }
   public string BrandName { get; set; }
   public string PeriodName { get; set; }
   public string PreviousPeriodName { get; set; }

   public IList<IPromoItemDto> Items { get; set; }
   public IList<AttachmentDto> Attachments { get; set; }

   /// <summary>
   /// Items must be assigned before any total is read: a null list makes Sum throw, while an empty
   /// list gives zero.
   /// </summary>
   public decimal AgreementBonusTotal { get { return Items.Sum(i => i.AgreementBonus); } }
   public decimal ActualBonusTotal { get { return Items.Sum(i => i.ActualBonus); } }

   /// <summary>
   /// Integer Sum is checked, so unit totals beyond the Int32 range throw OverflowException.
   /// </summary>
   public int AgreementUnitTotal { get { return Items.Sum(i => i.AgreementUnit); } }
   public int ActualUnitTotal { get { return Items.Sum(i => i.ActualUnit); } }

   public decimal AgreementValueTotal { get { return Items.Sum(i => i.AgreementValue); } }
   public decimal ActualValueTotal { get { return Items.Sum(i => i.ActualValue); } }

   public decimal PreviousActualBonusTotal { get { return Items.Sum(i => i.PreviousActualBonus); } }
   public int PreviousActualUnitTotal { get { return Items.Sum(i => i.PreviousActualUnit); } }
   public decimal PreviousActualValueTotal { get { return Items.Sum(i => i.PreviousActualValue); } }

   public bool IsAgreementEditable { get; set; }
   public bool IsActualEditable { get; set; }

   public bool ShowItems { get; set; }

   public decimal MaxBonus { get; set; }
}
