/*
 * Represents a questionnaire tied to a trial period. Both constructors start it with empty
 * Questions and Sections lists, so callers can add to them without null checks.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public partial class TrialQuestionaireVO : BaseVO
    {
        public TrialQuestionaireVO()
        {
            Id = Guid.NewGuid();
            Questions = new List<TrialQuestionVO>();
            Sections = new List<TrialQuestionnaireSectionVO>();
        }
        public TrialQuestionaireVO(Guid pId)
        {
            Id = pId;
            Questions = new List<TrialQuestionVO>();
            Sections = new List<TrialQuestionnaireSectionVO>();
        }

        public TrialPeriodVO Period { get; set; }
    }
}
