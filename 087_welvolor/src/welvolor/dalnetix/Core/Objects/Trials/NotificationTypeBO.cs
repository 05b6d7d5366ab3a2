/*
 * Wraps a NotificationTypeVO so it can be handled as an IBusinessObject, and offers a static List
 * that hands the lookup to the NotificationTypeDO singleton.
 */
using welvolor.dalnetix.Core.Values.Trials;
using welvolor.dalnetix.Data.Sql.Trials;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Trials
{
    public class NotificationTypeBO : IBusinessObject
    {
        private NotificationTypeVO _vo = new NotificationTypeVO();

        public NotificationTypeBO() { }

        public NotificationTypeBO(NotificationTypeVO pVO)
        {
            // A null argument is swapped for a new empty value object, so neither constructor
            // leaves _vo null.
            _vo = pVO == null ? new NotificationTypeVO() : pVO;
        }

        public NotificationTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        #region IBusinessObject Members

        /// <summary>
        /// Returns the same instance as Values, typed as IValueObject for the interface.
        /// </summary>
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        #endregion

        public static List<NotificationTypeVO> List()
        {
            return NotificationTypeDO.Instance.List();
        }
    }
}
