/*
 * Bundles a questionnaire DTO with the name and Guid of the subject it concerns.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;

namespace WebClient.Mobile.Models.Activity
{
    public class CRModel
    {
        public QuestionaireDto Qnr { get; set; }
        public string SubjectName { get; set; }
        public Guid SubjectId { get; set; }
    }
}
