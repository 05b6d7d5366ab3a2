/*
 * Wraps a single user cycle plan item value object behind the business object interface and offers
 * a static save that hands a raw data row straight to the data layer.
 */
using System.Data;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class UserCyclePlanItemBO : IBusinessObject
    {
        #region Member Variables

        private UserCyclePlanItemVO _vo = new UserCyclePlanItemVO();

        #endregion END Member Variables 

        #region Constructors

        public UserCyclePlanItemBO()
        {
        }

        public UserCyclePlanItemBO(UserCyclePlanItemVO pVO)
        {
            // A null argument becomes an empty value object, so Values is never null after
            // construction.
            _vo = (pVO == null) ? new UserCyclePlanItemVO() : pVO;
        }

        #endregion END Constructors

        #region IBusinessObject Members
        public UserCyclePlanItemVO Values
        {
            get
            {
                return _vo;
            }
            set
            {
                _vo = value;
            }
        }

        public IValueObject ValuesVO
        {
            get
            {
                return _vo;
            }
        }

        public static bool SyncSave(DataRow pData)
        {
            // Static and independent of any instance's value object; the row is saved as given and
            // the data layer's result is returned.
            return UserCyclePlanItemDO.Instance.SyncSave(pData);
        }


        #endregion //	IBusinessObject Members
    } //class UserCyclePlanItemBO : IBusinessObject
} //namespace TelsaVio.Core.Objects
