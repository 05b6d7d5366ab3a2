/*
 * Lists per-brand agreed and actual bonuses for a client; both totals sum Items on every read, so
 * Items must be non-null first, and empty gives zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.BrandPromoter.Service.Contract.Dto;

public class ClientSummaryDto
{
   public IList<ClientSummaryItemDto> Items { get; set; }

   public decimal AgreementBonusTotal { get { return Items.Sum(i => i.AgreementBonus); } }
   public decimal ActualBonusTotal { get { return Items.Sum(i => i.ActualBonus); } }
}

public class ClientSummaryItemDto
{
   public Guid BrandId { get; set; }
   public string BrandName { get; set; }
   public decimal AgreementBonus { get; set; }
   public decimal ActualBonus { get; set; }
}
