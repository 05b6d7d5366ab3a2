/*
 * Links a questionnaire section to a trial question by a string expression and value. Nothing in
 * this class evaluates them, and the id is generated unless supplied.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialQuestionnaireSectionConditionVO : BaseVO
    {
        public TrialQuestionnaireSectionConditionVO()
        {
            Id = Guid.NewGuid();
        }
        public TrialQuestionnaireSectionConditionVO(Guid pId)
        {
            Id = pId;
        }

        public TrialQuestionnaireSectionVO TrialSection { get; set; }
        public TrialQuestionVO TrialQuestion { get; set; }
        public string Expression { get; set; }
        public string Value { get; set; }
    }
}
