/*
 * Business object for user profile rights; every operation forwards to the UserProfileRightDO
 * singleton. Find and findWithRelatedEntities work on the wrapped Values, while the static methods
 * take their inputs as arguments. The two owner-and-user listings first reload the data owner's
 * roles, then pass the role the owner holds for reading items in the user-profiles section of the
 * CyclePlanPassenger application.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
  public class UserProfileRightBO : IBusinessObject
 {
  private UserProfileRightVO _vo = new UserProfileRightVO();
  public UserProfileRightBO()
  { }
  /// <summary>
  /// A null VO is replaced by an empty one, so Values is non-null right after construction.
  /// </summary>
  public UserProfileRightBO(UserProfileRightVO pVO)
  { _vo = pVO == null ? new UserProfileRightVO() : pVO; }
  public UserProfileRightVO Values
  {
   get { return this._vo; }
   set { this._vo = value; }
  }
  public IValueObject ValuesVO
  {
   get { return this._vo; }
  }

  public bool SyncSave(UserProfileRightVO pUPRight)
  {
      return UserProfileRightDO.Instance.SyncSave(pUPRight);
   }

  public bool Save(UserProfileRightVO pUPRight, UserVO pChangeUser)
  {
      return UserProfileRightDO.Instance.SaveValue(pUPRight, pChangeUser);
  }

  public List<UserProfileRightVO> List()
  {
      return UserProfileRightDO.Instance.List();
  }
  
  public static List<UserProfileRightVO> ListForOwnerAndUserWithUPGroups(UserBO pDataOwner, UserVO pViewedUser, UserProfileGroupTypeVO.GroupTypeEnum profileType)
  {
      // Roles are reloaded before FindRole so the lookup sees the owner's current roles rather
      // than ones loaded earlier.
      pDataOwner.ReloadRoles();
      return UserProfileRightDO.Instance.ListForOwnerAndUserWithUPGroups(pDataOwner.Values, pDataOwner.FindRole(ApplicationType.CyclePlanPassenger, SectionType.UserProfiles, ActionType.ReadItems), pViewedUser, profileType,null);
  }

  public static List<UserProfileItemVO> ListProfilesForUser(UserBO pDataOwner, UserVO pViewedUser, UserProfileGroupTypeVO.GroupTypeEnum profileType)
  {
      // Same role handling as ListForOwnerAndUserWithUPGroups, but the result is the profile items
      // rather than the rights.
      pDataOwner.ReloadRoles();
      return UserProfileRightDO.Instance.ListProfilesForUser(pDataOwner.Values, pDataOwner.FindRole(ApplicationType.CyclePlanPassenger, SectionType.UserProfiles, ActionType.ReadItems), pViewedUser, profileType);
  }

  public UserProfileRightVO Find()
  {
      return UserProfileRightDO.Instance.Find(Values);
  }

  public static List<UserProfileRightVO> ListWithRelatedEntitiesFiltered(Guid pUserGroupId)
  {
      return UserProfileRightDO.Instance.ListWithRelatedEntitiesFiltered(pUserGroupId);
  }

  public bool findWithRelatedEntities()
  {
      return UserProfileRightDO.Instance.findWithRelatedEntities(Values);
  }

 }
}
