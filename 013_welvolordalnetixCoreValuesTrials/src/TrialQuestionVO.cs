using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public partial class TrialQuestionVO : BaseVO
    {
        public TrialQuestionVO()
        {
            Id = Guid.NewGuid();
            // Options and notification conditions start empty, never null, so adding needs no
            // check.
            Options = new List<TrialQuestionOptionVO>();
            NotificationConditions = new List<NotificationConditionVO>();
        }
        /// <summary>
        /// Same empty lists as the default constructor, with the given Id kept.
        /// </summary>
        public TrialQuestionVO(Guid pId)
        {
            Id = pId;
            Options = new List<TrialQuestionOptionVO>();
            NotificationConditions = new List<NotificationConditionVO>();
        }
    }
}
