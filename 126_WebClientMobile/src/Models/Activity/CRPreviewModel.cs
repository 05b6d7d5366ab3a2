/*
 * Holds a preview as a list of numbered question rows plus attachments, where each row pairs
 * question and answer text with a list of topic summary DTOs.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;

namespace WebClient.Mobile.Models.Activity
{
    public class CRPreviewModel
    {
        public IList<CRPreviewQuestionModel> Questions { get; set; }
        public IList<AttachmentDto> Attachments { get; set; }
    }
    public class CRPreviewQuestionModel
    {
        public int QuestionNo { get; set; }
        public string QuestionText { get; set; }
        public string AnswerText { get; set; }
        public IList<ClmTopicSummaryDto> ClmSummary { get; set; }
    }
}
