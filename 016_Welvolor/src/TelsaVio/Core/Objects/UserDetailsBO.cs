/*
 * Holds one user details value object and offers static lookups that fetch a single user's details
 * or the full list from the data layer.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Summary description for UserDetails
    /// </summary>
    public class UserDetailsBO : IBusinessObject
    {
        #region Member Variables

        private UserDetailsVO _vo = new UserDetailsVO();

        #endregion END Member Variables 

        #region Constructors

        public UserDetailsBO()
        {
        }//public UserDetailsBO()

        public UserDetailsBO(Guid pId)
        {
            // Starts from a value object carrying only this id; nothing is loaded from storage.
            _vo = new UserDetailsVO(pId);
        }//public UserDetailsBO(Guid pId)

        #endregion END Constructors

        #region IBusinessObject Members

        public UserDetailsVO Values
        {
            get
            {
                return _vo;
            }
            set
            {
                _vo = value;
            }
        }//public UserDetailsVO Values

        public IValueObject ValuesVO
        {
            get
            {
                return _vo;
            }
        }//public IValueObject ValuesVO

        public static UserDetailsVO findForUser(UserVO pUser)
        {
            // Static, so it works from the passed user alone; UserBO.LoadDetails stores the result
            // on that user's value object.
            return UserDetailsDO.findForUser(pUser);
        }//public static UserDetailsVO findForUser(UserVO pUser)      

        public static List<UserDetailsVO> List()
        {
            // Returns every stored details record through the data layer's shared instance.
            return UserDetailsDO.Instance.List();
        }

#endregion	//IBusinessObject Members
    } //class UserDetailsBO : IBusinessObject
}
