/*
 * Holds one answer option of a trial question: its text and an ordering number, with a reference
 * back to the owning question.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialQuestionOptionVO : BaseVO
    {
        public TrialQuestionOptionVO()
        {
            Id = Guid.NewGuid();
        }
        public TrialQuestionOptionVO(Guid pId)
        {
            Id = pId;
        }

        public TrialQuestionVO Question { get; set; }
        public string Text { get; set; }
        public int Order { get; set; }
    }
}
