/*
 * Combines a list of period DTOs, the optionally selected period's Guid and a client summary DTO.
 */
using Dalnetix.BrandPromoter.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;

namespace WebClient.Mobile.Models.BrandPromoter
{
    public class ClientInfoModel
    {
        public IList<PeriodDto> Cycles { get; set; }
        public Guid? SelectedCycleId { get; set; }
        public ClientSummaryDto ClientSummary { get; set; }
    }
}
