/*
 * Describes a client's promotion totals for agreed and actual bonus, units and value, together
 * with current and previous item lists, a VIP flag and a maximum bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalnetix.BrandPromoter.Common;

public interface IPromoSummaryDto
{
   decimal AgreementBonusTotal { get; set; }
   decimal ActualBonusTotal { get; set; }
   int AgreementUnitTotal { get; set; }
   int ActualUnitTotal { get; set; }
   decimal AgreementValueTotal { get; set; }
   decimal ActualValueTotal { get; set; }
   Guid ClientId { get; set; }
   bool IsVIP { get; set; }
   IList<IPromoItemDto> Items { get; set; }
   IList<IPromoItemDto> PreviousItems { get; set; }
   decimal MaxBonus { get; set; }
}
