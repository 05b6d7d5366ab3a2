/*
 * Business object for user profile values; all methods except List are static and forward to the
 * UserProfileValueDO singleton, which does the saving, deleting, listing and lookups.
 * GetHistoryForItem is the exception and reads from UserProfileValueHistoryDO for the given value.
 * SyncSave comes in two forms, one taking a value object and one a raw DataRow; Save and Delete
 * also take the user recorded as making the change.
 */
using System;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System.Collections.Generic;
using System.Data;

namespace welvolor.dalnetix.Core.Objects
{
  public class UserProfileValueBO : IBusinessObject
 {
  private UserProfileValueVO _vo = new UserProfileValueVO();
  public UserProfileValueBO()
  { }
  /// <summary>
  /// A null VO is replaced by an empty one.
  /// </summary>
  public UserProfileValueBO(UserProfileValueVO pVO)
  { _vo = pVO == null ? new UserProfileValueVO() : pVO; }
  public UserProfileValueVO Values
  {
   get { return this._vo; }
   set { this._vo = value; }
  }
  public IValueObject ValuesVO
  {
   get { return this._vo; }
  }

  public static bool SyncSave(UserProfileValueVO pUPValue)
  {
      return UserProfileValueDO.Instance.SyncSave(pUPValue);
   }

  public static bool SyncSave(DataRow pDataRow)
		{
      return UserProfileValueDO.Instance.SyncSave(pDataRow);
   }

  public static bool Save(UserProfileValueVO pUPValue, UserVO pChangeUser)
  {
      return UserProfileValueDO.Instance.SaveValue(pUPValue, pChangeUser);
  }

  public static bool Delete(UserProfileValueVO pUPValue, UserVO pChangeUser)
  {
      return UserProfileValueDO.Instance.delete(pUPValue, pChangeUser);
  }

  /// <summary>
  /// Deletes through the data object by entry id rather than by a single value object.
  /// </summary>
  public static bool DeleteForEntry(Guid entryId, UserVO pChangeUser)
  {
      return UserProfileValueDO.Instance.DeleteForEntry(entryId, pChangeUser);
  }

  public List<UserProfileValueVO> List()
  {
      return UserProfileValueDO.Instance.List();
  }

  public static UserProfileValueVO GetFirstValueForItem(UserProfileValueVO pValue, bool isItemPredescor)
	{
				return UserProfileValueDO.Instance.GetFirstValueForItem(pValue, isItemPredescor);
	}

  public static List<UserProfileValueHistoryVO> GetHistoryForItem(UserProfileValueVO pUPValue)
  {
      return UserProfileValueHistoryDO.Instance.GetHistoryForItem(pUPValue);
  }
  
  /// <summary>
  /// Optional car, user and period arguments narrow which target the item key is resolved for; any
  /// left out are passed on as null.
  /// </summary>
  public static UserProfileValueVO GetValueForTargetAndItemKey(string pUPItemKey, UserProfileGroupTypeVO.GroupTypeEnum pType, Guid? pCarId = default, UserVO pUser = null, PeriodVO pPeriod = null)
  {
	  return UserProfileValueDO.Instance.GetValueForTargetAndItemKey(pUPItemKey, pType, pCarId, pUser, pPeriod);
  }
  
  /// <summary>
  /// Each list is one filter dimension, passed unchanged to the data object.
  /// </summary>
  public static List<UserProfileValueVO> ListValuesFiltered(List<Guid> pItems, List<Guid> pCars, List<Guid> pUsers, List<Guid> pPeriods, List<Guid> pProfiles,
                                                                                                   List<Guid> pActivities, List<Guid> pReports)
  {
      return UserProfileValueDO.Instance.ListValuesFiltered(pItems, pCars, pUsers, pPeriods, pProfiles, pActivities, pReports);
  }

 }
}
