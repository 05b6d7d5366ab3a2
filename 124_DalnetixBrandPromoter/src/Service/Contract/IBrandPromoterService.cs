/*
 * Defines brand promotion operations: listing periods and the current one, reading settings,
 * building client and brand summaries, fetching an attachment, submitting one product and creating
 * a contract.
 */
using System;
using System.Collections.Generic;
using Dalnetix.BrandPromoter.Common;
using Dalnetix.BrandPromoter.Service.Contract.Dto;
using Dalnetix.BrandPromoter.Service.Contract.Settings;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.BrandPromoter.Service.Contract;

public interface IBrandPromoterService
{
   IList<PeriodDto> ListCycles();

   PeriodDto GetCurrentCycle();

   BrandPromoterSettings GetSettings();

   ClientSummaryDto GetClientSummary(Guid clientid, Guid periodid);

   BrandSummaryDto GetBrandSummary(Guid clientid, Guid periodid, Guid productgroupid, bool isbrand = false);

   AttachmentDto GetAttachmentFile(Guid id, Guid brandid);

   /// <summary>
   /// The result carries the product through its interface type, not the concrete class passed in.
   /// </summary>
   OperationResultDto<IPromoProductDto> PartialSubmit(Guid clientid, Guid periodid, PromoProductDto product);

   OperationResultDto CreateContract(Guid clientid, Guid periodid);
}
