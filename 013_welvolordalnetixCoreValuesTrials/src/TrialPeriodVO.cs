/*
 * Defines one period of a trial with its open window, length, price and questionnaire. A period
 * can point to another period through RelativeToPeriod.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialPeriodVO : BaseVO
    {
        public TrialPeriodVO()
        {
            Id = Guid.NewGuid();
        }
        public TrialPeriodVO(Guid pId)
        {
            Id = pId;
        }

        public TrialVO Trial { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A single-character code; this class does not check which values are allowed.
        /// </summary>
        public char Type { get; set; }
        public int Order { get; set; }
        public int Length { get; set; }
        public DateTime OpenFrom { get; set; }
        public DateTime OpenTo { get; set; }
        public decimal? Price { get; set; }
        public int IsPaid { get; set; }
        public bool Active { get; set; }
        public TrialPeriodVO RelativeToPeriod { get; set; }
        public TrialQuestionaireVO Questionaire { get; set; }
    }
}
