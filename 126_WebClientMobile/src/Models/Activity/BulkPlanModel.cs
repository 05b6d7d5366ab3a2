/*
 * Pairs a subject's Guid with a free-form string naming its type.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace WebClient.Mobile.Models.Activity
{
    public class BulkPlanModel
    {
        public Guid SubjectId { get; set; }
        public string SubjectType { get; set; }
    }
}
