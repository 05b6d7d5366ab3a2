/*
 * Describes one promotion line holding agreed, actual and previous-period figures side by side
 * (units, value, bonus and bonus percentage), plus unit price and optional brand and period
 * identifiers.
 */
using System;

namespace Dalnetix.BrandPromoter.Common;

public interface IPromoItemDto
{
   decimal ActualBonus { get; set; }
   decimal ActualBonusPerc { get; set; }
   int ActualUnit { get; set; }
   decimal ActualValue { get; set; }
   decimal AgreementBonus { get; set; }
   decimal AgreementBonusPerc { get; set; }
   int AgreementUnit { get; set; }
   decimal AgreementValue { get; set; }
   decimal PreviousActualBonus { get; set; }
   /// <summary>
   /// This is the only nullable figure, so an unset previous percentage can be told apart from
   /// zero.
   /// </summary>
   decimal? PreviousActualBonusPerc { get; set; }
   int PreviousActualUnit { get; set; }
   decimal PreviousActualValue { get; set; }
   decimal UnitPrice { get; set; }
   Guid? BrandId { get; set; }
   Guid? PeriodId { get; set; }

   Guid Id { get; set; }
}
