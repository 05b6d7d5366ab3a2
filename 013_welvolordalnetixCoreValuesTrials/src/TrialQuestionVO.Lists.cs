using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.Trials
{
    /// <summary>
    /// The child lists of TrialQuestionVO that its constructors fill.
    /// </summary>
    public partial class TrialQuestionVO
    {
        public List<TrialQuestionOptionVO> Options { get; set; }
        public List<NotificationConditionVO> NotificationConditions { get; set; }
    }
}
