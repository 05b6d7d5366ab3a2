/*
 * Section-type business object: holds a TrialSectionTypeVO and, through TypeBO's getList, returns
 * the entries of the TrialSectionType group.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values.Trials;
using System.Collections;

namespace welvolor.dalnetix.Core.Objects.Trials
{
    public class TrialSectionTypeBO : TypeBO, IBusinessObject
    {
        private TrialSectionTypeVO _vo = new TrialSectionTypeVO();

        public TrialSectionTypeBO() { }

        /// <summary>
        /// Runs the parameterless constructor first, then replaces a null argument with a fresh
        /// value object.
        /// </summary>
        public TrialSectionTypeBO(TrialSectionTypeVO pVO) : this()
        {
            _vo = pVO == null ? new TrialSectionTypeVO() : pVO;
        }

        public TrialSectionTypeVO Values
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
        /// This overload fixes the group to TrialSectionType, so callers need not pass it.
        /// </summary>
        public ArrayList getList()
        {
            return getList(TypeVO.TypeGroup.TrialSectionType);
        }
    }
}
