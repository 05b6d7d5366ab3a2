/*
 * Wraps a home page link value object and forwards lookups to the HPlinkDO singleton. find fills a
 * value object passed by the caller, and the two-argument find also loads detail on success when
 * asked. The static methods list links for a user and type key, or list all links. None of these
 * calls read or change the wrapped _vo.
 */
using System.Collections.Generic;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
    public class HPlinkBO : IBusinessObject
    {
        HPlinkVO _vo = new HPlinkVO();

        #region "Public methods"
        public HPlinkBO() { }

        public HPlinkBO(HPlinkVO pVO)
        {
            // A null argument is replaced by an empty value object, as in the parameterless
            // constructor.
            _vo = pVO == null ? new HPlinkVO() : pVO;
        }

        public HPlinkVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool find(HPlinkVO pVO)
        {
            return HPlinkDO.Instance.find(pVO);
        }

        public bool find(HPlinkVO pVO, bool populateLinkedObjects)
        {
            // Detail is loaded only after a successful find and only when requested. loadDetail's
            // own result is ignored, so the method returns true once find succeeds.
            if (find(pVO))
            {
                if (populateLinkedObjects)
                    HPlinkDO.Instance.loadDetail(pVO);
                return true;
            }

            return false;
        }

        public static List<HPlinkVO> findForUserAndKey(UserVO pVO, string pTypeKey)
        {
            return HPlinkDO.Instance.findForUserAndKey(pVO, pTypeKey);
        }

        public static List<HPlinkVO> listAll()
        {
            return HPlinkDO.Instance.listAll();
        }

        #endregion
    }
}
