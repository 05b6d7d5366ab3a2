using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    /// <summary>
    /// Records a doctor proposed for a trial, together with the person who proposed them.
    /// </summary>
    public class TrialNomineeVO : BEVO
    {
        public TrialNomineeVO()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor with ID parameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public TrialNomineeVO(Guid pId)
        {
            this.Id = pId;
        }

        public Guid DocPersonId { get; set; }

        /// <summary>
        /// Trial
        /// </summary>
        public Guid TrialId { get; set; }

        /// <summary>
        /// Lékař, který lékaře navrhl
        /// </summary>
        public Guid NominatorPersonId { get; set; }

        /// <summary>
        /// Clone value object
        /// </summary>
        /// <param name="pCloneId">Copy Id or not</param>
        /// <returns>Cloned AT Value Object</returns>
        public override AtVO Clone(bool pCloneId)
        {
            // The copy gets a new random Id unless pCloneId is true; trial, doctor and nominator
            // references are copied unchanged.
            TrialNomineeVO clone = new TrialNomineeVO();

            if (pCloneId)
                clone.Id = this.Id;

            clone.TrialId = this.TrialId;
            clone.DocPersonId = this.DocPersonId;
            clone.NominatorPersonId = this.NominatorPersonId;

            return clone;
        }
    }
}
