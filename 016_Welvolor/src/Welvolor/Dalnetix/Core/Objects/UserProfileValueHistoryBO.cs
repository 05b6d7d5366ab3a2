/*
 * Business object wrapping a UserProfileValueHistoryVO; its two static SyncSave overloads, one for
 * a value object and one for a DataRow, forward to the UserProfileValueHistoryDO singleton.
 */
using System.Data;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
  public class UserProfileValueHistoryBO : IBusinessObject
 {
  private UserProfileValueHistoryVO _vo = new UserProfileValueHistoryVO();
  public UserProfileValueHistoryBO()
  { }
  /// <summary>
  /// A null VO is replaced by an empty one.
  /// </summary>
  public UserProfileValueHistoryBO(UserProfileValueHistoryVO pVO)
  { _vo = pVO == null ? new UserProfileValueHistoryVO() : pVO; }
  public UserProfileValueHistoryVO Values
  {
   get { return this._vo; }
   set { this._vo = value; }
  }
  public IValueObject ValuesVO
  {
   get { return this._vo; }
  }

  public static bool SyncSave(UserProfileValueHistoryVO pUPValue)
  {
      return UserProfileValueHistoryDO.Instance.SyncSave(pUPValue);
   }

  public static bool SyncSave(DataRow pDataRow)
		{
      return UserProfileValueHistoryDO.Instance.SyncSave(pDataRow);
   }
 
 }
}
