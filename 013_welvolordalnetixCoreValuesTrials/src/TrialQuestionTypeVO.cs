/*
 * A trial question type; overriding Group files it under TrialQuestionType.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialQuestionTypeVO : TypeVO
    {
        /// <summary>
        /// Assigns no Id itself, unlike most constructors here.
        /// </summary>
        public TrialQuestionTypeVO()
        {
        }
        public TrialQuestionTypeVO(Guid pId)
        {
            Id = pId;
        }
        public override TypeGroup Group => TypeGroup.TrialQuestionType;
    }
}
