/*
 * Business object for data owner records that implements IBusinessObject by hand rather than
 * through BaseBO. Its instance methods take the value object as an argument instead of using _vo,
 * so the stored values matter only to callers reading Values or ValuesVO. Static helpers list the
 * owners for one role and the owner users for several roles.
 */
using System.Collections.Generic;


using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class DataOwnersBO : IBusinessObject
    {
        private DataOwnersVO _vo = new DataOwnersVO();

        public DataOwnersBO()
        {
        }

        public DataOwnersBO(DataOwnersVO pVO)
        {
            this._vo = (pVO == null ? new DataOwnersVO() : pVO);
        }

        public DataOwnersVO Values
        {
            get
            {
                return this._vo;
            }
            set
            {
                this._vo = value;
            }
        }

        public IValueObject ValuesVO
        {
            get
            {
                return this._vo;
            }
        }

        public bool SyncSave(DataOwnersVO pDataOwners)
        {
            return DataOwnersDO.Instance.SyncSave(pDataOwners);
        }

        /// <summary>
        /// Saves through SaveValue on the data object, with the change user passed along.
        /// </summary>
        public bool Save(DataOwnersVO pDataOwners, UserVO pChangeUser)
        {
            return DataOwnersDO.Instance.SaveValue(pDataOwners, pChangeUser);
        }

        /// <summary>
        /// Returns the value object produced by the data object, not a success flag.
        /// </summary>
        public DataOwnersVO Find(DataOwnersVO pDataOwners)
        {
            return DataOwnersDO.Instance.Find(pDataOwners);
        }
        
        public List<DataOwnersVO> List()
        {
            return DataOwnersDO.Instance.List();
        }

        public static List<DataOwnersVO> ListForRole(RoleVO pRole)
        {
            return DataOwnersDO.Instance.ListForRole(pRole);
        }

        public static List<UserVO> ListDataOwnerUsersForRole(List<RoleVO>  pRoles, UserVO pUserWatcher) 
        {
            // A null or empty role list returns a new empty list without calling the data object,
            // so callers get no null here.
            if (pRoles == null || pRoles.Count == 0)
            {
                return new List<UserVO>();
            }
            return DataOwnersDO.Instance.ListDataOwnerUserIdsForRole(pRoles, pUserWatcher);
        
        }
    }
}
