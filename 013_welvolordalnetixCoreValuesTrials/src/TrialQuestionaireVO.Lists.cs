using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.Trials
{
    /// <summary>
    /// The child lists of TrialQuestionaireVO that its constructors fill.
    /// </summary>
    public partial class TrialQuestionaireVO
    {
        public List<TrialQuestionVO> Questions { get; set; }
        public List<TrialQuestionnaireSectionVO> Sections { get; set; }
    }
}
