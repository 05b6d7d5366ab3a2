/*
 * Wraps one user setting for saving, with or without a history entry, and reads settings for an
 * owner or as whole lists. UserBO uses findUserSetting to fill its settings list and uses this
 * class to save single settings. Each call passes straight to the user setting data layer, and
 * only the save methods use the wrapped value object.
 */
using System;
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System.Collections.Generic;


namespace TelsaVio.Core.Objects
{
    public class UserSettingBO : IBusinessObject
    {
        #region Member Variables

        private UserSettingVO _vo = new UserSettingVO();

        #endregion END Member Variables 

        #region Constructors

        public UserSettingBO()
        {
        }//public UserSettingBO()

        public UserSettingBO(UserSettingVO pVO)
            : this()
        {
            // A null setting becomes an empty one, so the save methods always have a value object
            // to pass on.
            _vo = (pVO == null) ? new UserSettingVO() : pVO;
        }//public UserSettingBO(UserSettingVO pVO)

        #endregion END Constructors

        #region IBusinessObject Members

        public UserSettingVO Values
        {
            get
            {
                return _vo;
            }
            set
            {
                _vo = value;
            }
        }//public UserSettingVO Values

        public IValueObject ValuesVO
        {
            get
            {
                return _vo;
            }
        }//public IValueObject ValuesVO

        public ArrayList findUserSetting(Guid pOwnerId, UserSettingVO.KeyEnum pKey)
        {
            // Does not touch the wrapped setting; it returns the settings stored for the owner and
            // key, and UserBO calls it with the user's id and the Default key.
            return UserSettingDO.Instance.findUserSetting(pOwnerId,pKey);
        }//public ArrayList findUserSetting(Guid pOwnerId, UserSettingVO.KeyEnum pKey)    

        /// <summary>
        /// Saves the specified p change user.
        /// </summary>
        /// <param name="pChangeUser">The p change user.</param>
        /// <returns></returns>
        public bool save(UserVO pChangeUser)
        {
            // Writes the wrapped setting; pChangeUser goes to the data layer with it.
            return UserSettingDO.Instance.save(_vo, pChangeUser);
        }//public bool save(UserVO pChangeUser)   




        public bool saveWithHISTORY(UpdateRequestVO pUpdateRequest, UserVO pReviewer, UserVO pChangeUser)
        {
            // The first data-layer argument is always null here; the wrapped setting goes along
            // with the update request, the reviewer and the change user.
            return UserSettingDO.Instance.saveWithHISTORY(null, _vo, pUpdateRequest, pReviewer, pChangeUser);
        }//public bool saveWithHISTORY()       

        public static List<UserSettingVO> listForAT()
        {
            return UserSettingDO.Instance.listForAT();
        }

        public static List<UserSettingVO> list()
        {
            return UserSettingDO.Instance.list();
        }
        #endregion	//IBusinessObject Members
    }//class UserSettingBO : IBusinessObject
}//namespace TelsaVio.Core.Objects
