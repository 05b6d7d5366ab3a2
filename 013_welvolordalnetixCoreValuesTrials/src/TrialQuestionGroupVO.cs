/*
 * Names a group of questions within a trial.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialQuestionGroupVO : BaseVO
    {
        public TrialQuestionGroupVO()
        {
            Id = Guid.NewGuid();
        }
        /// <summary>
        /// Hands the id to the base constructor rather than assigning Id in the body.
        /// </summary>
        public TrialQuestionGroupVO(Guid pId) : base(pId)
        {
        }

        public TrialVO Trial { get; set; }
        public string Name { get; set; }
    }
}
