/*
 * Records that one person nominated a doctor for a trial, keeping both people as PersonVO objects;
 * the id is new unless supplied.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialNomineeVO : BaseVO
    {
        public TrialNomineeVO()
        {
            Id = Guid.NewGuid();
        }
        public TrialNomineeVO(Guid pId)
        {
            Id = pId;
        }

        public TrialVO Trial { get; set; }
        public TelsaVio.Core.Values.PersonVO DocPerson { get; set; }
        public TelsaVio.Core.Values.PersonVO NominatorPerson { get; set; }
    }
}
