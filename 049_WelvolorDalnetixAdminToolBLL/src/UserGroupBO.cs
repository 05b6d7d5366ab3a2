/*
 * Business-layer access to user-group memberships through UserGroupDO, with every failure rethrown
 * as a BusinessException holding the original message and exception. List and FindById replace
 * each membership's User and Group with full objects fetched by id from UserBO and GroupBO, so
 * they cost extra lookups per row. The remaining methods, including membership add and remove and
 * the lists of assigned and unassigned users, forward directly to UserGroupDO.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class UserGroupBO : BaseBO
    {
        /// <summary>
        /// Private, together with the private constructor, so Instance is the only way to obtain an
        /// object.
        /// </summary>
        private static UserGroupBO _instance;
        #region Methods

        public virtual void Save(UserGroupVO pUserGroup)
        {
            try
            {
                UserGroupDO.Instance.Save(pUserGroup);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual void Delete(int? pId)
        {
            try
            {
                UserGroupDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returned without the User and Group lookups that List and FindById perform, so those
        /// references stay as UserGroupDO left them.
        /// </summary>
        public virtual List<UserGroupVO> Find(UserGroupVO pUserGroup)
        {
            try
            {
                return UserGroupDO.Instance.FindByData(pUserGroup);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region Properties
        public static UserGroupBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserGroupBO();
                }
                return _instance;
            }
        }
        #endregion

        #region CTor
        private UserGroupBO()
            : base()
        { }
        #endregion

        public List<UserGroupVO> List()
        {
            try
            {
                List<UserGroupVO> items = UserGroupDO.Instance.List();
                // A null list from the DO is passed back as null rather than as an empty list.
                if (items == null)
                    return items;
                // Two lookups per membership: for 10 rows that is 10 UserBO calls and 10 GroupBO
                // calls after the single list read. The loaded User and Group must not be null,
                // since their Id is read here.
                foreach (UserGroupVO item in items)
                {
                    item.User = UserBO.Instance.FindById(item.User.Id);
                    item.Group = GroupBO.Instance.FindById(item.Group.Id);
                }
                return items;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public UserGroupVO FindById(int? id)
        {
            try
            {
                // If UserGroupDO returns null, the next line dereferences it, and the catch
                // reports that as a BusinessException rather than returning null.
                UserGroupVO uvo = UserGroupDO.Instance.FindById(id);
                uvo.User = UserBO.Instance.FindById(uvo.User.Id);
                uvo.Group = GroupBO.Instance.FindById(uvo.Group.Id);
                return uvo;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }


        public List<UserVO> ListOfAssignedUsers(GroupVO group)
        {
            try
            {
                return UserGroupDO.Instance.ListOfAssignedUsers(group);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        public List<UserVO> ListOfUnassignedUsers(GroupVO group)
        {
            try
            {
                return UserGroupDO.Instance.ListOfUnassignedUsers(group);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        /// <summary>
        /// The user and group objects are passed through unchanged; which of their fields are read
        /// is up to UserGroupDO.
        /// </summary>
        public void AddUserToGroup(UserVO user, GroupVO group)
        {
            try
            {
                UserGroupDO.Instance.AddUserToGroup(user, group);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        public void RemoveUserFromGroup(UserVO user, GroupVO group)
        {
            try
            {
                UserGroupDO.Instance.RemoveUserFromGroup(user, group);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }   
    }
}
