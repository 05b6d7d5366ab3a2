/*
 * Wraps a TrialNomineeVO so it can be handled as an IBusinessObject, and offers a static lookup of
 * a trial's nominees that goes straight to the TrialNomineeDO singleton.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values.Trials;
using welvolor.dalnetix.Data.Sql.Trials;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Trials
{
    public class TrialNomineeBO : IBusinessObject
    {
        private TrialNomineeVO _vo = new TrialNomineeVO();

        public TrialNomineeBO() { }

        public TrialNomineeBO(TrialNomineeVO pVO)
        {
            // A null argument becomes a new empty value object, so ValuesVO is non-null right
            // after either constructor.
            _vo = pVO == null ? new TrialNomineeVO() : pVO;
        }

        public TrialNomineeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        #region IBusinessObject Members

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        #endregion

        /// <summary>
        /// The TrialVO is passed on unchanged; TrialNomineeDO decides which of its fields identify
        /// the trial.
        /// </summary>
        public static List<TrialNomineeVO> ListForTrial(TrialVO pVO)
        {
            return TrialNomineeDO.Instance.ListForTrial(pVO);
        }
    }
}
