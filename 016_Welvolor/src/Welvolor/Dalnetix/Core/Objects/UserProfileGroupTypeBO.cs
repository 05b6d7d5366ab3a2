/*
 * Profile group types reuse the generic TypeBO machinery, fixed to the UserProfileGroupType group.
 * The held value object is loaded through the inherited find with that group. The parameterless
 * getList hides the base one so that it lists only that group.
 */
using System.Collections;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Summary description for UserProfileGroupType
    /// </summary>
    public class UserProfileGroupTypeBO : TypeBO, IBusinessObject
    {
        private UserProfileGroupTypeVO _vo = new UserProfileGroupTypeVO();

        #region -properties-
        public UserProfileGroupTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

		public IValueObject ValuesVO { get { return _vo; } }
		#endregion -properties-

		#region -constructors-
		public UserProfileGroupTypeBO()
			: base()
        {
        }

        public UserProfileGroupTypeBO(UserProfileGroupTypeVO pVO)
            : this()
        {
            _vo = (pVO == null) ? new UserProfileGroupTypeVO() : pVO;
        }
        #endregion -constructors-

        public bool ensureLoaded()
        {
            if (this.Values.IsNew)
            {
                return false;
            }
            // New types return false without a lookup, and loaded types return true. Otherwise the
            // inherited find runs with the group fixed.
            return (this.Values.IsLoaded || find(this.Values, TypeVO.TypeGroup.UserProfileGroupType));
        }

        public new ArrayList getList()
        {
            return getList(TypeVO.TypeGroup.UserProfileGroupType);
        }

    }
}
