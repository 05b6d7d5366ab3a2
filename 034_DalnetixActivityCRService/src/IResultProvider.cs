/*
 * Converts questionnaire results between stored StdQnrResult records and QuestionaireDto, loads
 * extra sections into a DTO on demand, and migrates stored results to GZip.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Domain;

namespace Dalnetix.ActivityCR.Service
{
    public interface IResultProvider
    {
        public QuestionaireDto DeserializeResult(StdQnrResult qnrres, string lng = "");
        /// <summary>
        /// Profiles, presentation, CLM summary and attachments all load by default;
        /// resultanswersonly defaults to false.
        /// </summary>
        public QuestionaireDto GetResult(Activity act, StdQuestionaire qnr, bool loadprofiles = true, bool loadpresentation = true, bool loadclmsum = true, bool loadattachments = true, string lng = "", bool resultanswersonly = false);
        public void LoadCLMPresentations(QuestionaireDto qnrdto, bool loaddata = true);
        public void LoadCLMTopicSummary(QuestionaireDto qnrdto);

        public void LoadProfileValues(Activity act, QuestionaireDto qnrdto);
        public void LoadSpecialQuestionsValues(object act, QuestionaireDto qnrdto);
        public string SerializeResult(QuestionaireDto qnrres, string lng = "");
        /// <summary>
        /// GetCountOfResultToMigrateToGZip returns the matching count as an int.
        /// </summary>
        void MigrateResultsToGZip();
        int GetCountOfResultToMigrateToGZip();
    }
}
