/*
 * Summarizes one topic by key and name, with flags for whether it was presented and whether it is
 * a favourite.
 */
using Dalnetix.Core.Dto;
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ClmTopicSummaryDto
    {
        public virtual string Key { get; set; }
        public virtual string TopicName { get; set; }
        public virtual bool IsPresented { get; set; }
        public virtual bool IsFavourite { get; set; }
    }
}
