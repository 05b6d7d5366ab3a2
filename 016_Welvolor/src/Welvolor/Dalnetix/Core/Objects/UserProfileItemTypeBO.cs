/*
 * Business object wrapping a UserProfileItemTypeVO, with its find and list calls fixed to the
 * UserProfileType type group.
 */
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
  public class UserProfileItemTypeBO : TypeBO, IBusinessObject
 {
  private UserProfileItemTypeVO _vo = new UserProfileItemTypeVO();
  public UserProfileItemTypeBO()
   : base()
  { }
  /// <summary>
  /// A null VO is replaced by an empty one.
  /// </summary>
  public UserProfileItemTypeBO(UserProfileItemTypeVO pVO)
   : this()
  { _vo = pVO == null ? new UserProfileItemTypeVO() : pVO; }
  public UserProfileItemTypeVO Values
  {
   get { return this._vo; }
   set { this._vo = value; }
  }
  public IValueObject ValuesVO
  {
   get { return this._vo; }
  }

  /// <summary>
  /// Returns false for a new VO; otherwise true if it is already loaded or if find locates it in
  /// the UserProfileType group.
  /// </summary>
  public bool ensureLoaded()
  {
      if (_vo.IsNew) return false;
      return _vo.IsLoaded || find(_vo, TypeVO.TypeGroup.UserProfileType);
  }
  
  public System.Collections.ArrayList getList()
  {
      return getList(TypeVO.TypeGroup.UserProfileType);
  }
 }
}
