/*
 * Question-type business object: holds a TrialQuestionTypeVO and, through TypeBO's getList,
 * returns the entries of the TrialQuestionType group.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values.Trials;
using System.Collections;

namespace welvolor.dalnetix.Core.Objects.Trials
{
    public class TrialQuestionTypeBO : TypeBO, IBusinessObject
    {
        private TrialQuestionTypeVO _vo = new TrialQuestionTypeVO();

        public TrialQuestionTypeBO() { }

        /// <summary>
        /// Runs the parameterless constructor first, then replaces a null argument with a fresh
        /// value object.
        /// </summary>
        public TrialQuestionTypeBO(TrialQuestionTypeVO pVO) : this()
        {
            this._vo = pVO == null ? new TrialQuestionTypeVO() : pVO;
        }

        public TrialQuestionTypeVO Values
        {
            get { return this._vo; }
            set { this._vo = value; }
        }

        #region IBusinessObject Members

        public IValueObject ValuesVO
        {
            get { return this._vo; }
        }

        #endregion

        /// <summary>
        /// This overload fixes the group to TrialQuestionType, so callers need not pass it.
        /// </summary>
        public ArrayList getList()
        {
            return getList(TypeVO.TypeGroup.TrialQuestionType);
        }
    }
}
