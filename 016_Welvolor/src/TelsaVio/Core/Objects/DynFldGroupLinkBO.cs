/*
 * Wraps one DynFldGrouplinkVO and passes save, delete and listing to the DynFldGrouplinkDO
 * singleton. Each list overload ignores its user, org unit or owner argument and forwards to
 * list(pGroup), so all of them return the same links for a group.
 */
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using DynFldGrouplinkDO = TelsaVio.Data.Sql.DynFldGrouplinkDO;

namespace TelsaVio.Core.Objects
{
	public class DynFldGrouplinkBO: IBusinessObject
	{
		private DynFldGrouplinkVO _vo = new DynFldGrouplinkVO();

		public DynFldGrouplinkBO()
		{
		}

		public DynFldGrouplinkBO( DynFldGrouplinkVO pVO )
		{
			// A null argument is replaced by an empty link object, so _vo is not null after
			// construction.
			_vo = pVO == null ? new DynFldGrouplinkVO() : pVO;
		}

		public DynFldGrouplinkVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

		public bool save( Values.UserVO pChangeUser )
		{
			// Dirty flags are cleared only after a successful save, so a failed save leaves the
			// changes marked.
			if ( DynFldGrouplinkDO.Instance.save( _vo, pChangeUser ) )
			{
				_vo.ResetDirty();
				return true;
			}

			return false;
		}

		public static ArrayList list( UserVO pUser, DynFldGroupVO.AccessListItem pGroup )
		{
		    return list( pGroup );
		}

		public static ArrayList list( UserVO pUser, DynFldGroupVO.AccessListItem pGroup, IValueObject pOwner)
		{
			return list( pGroup );
		}

		public static ArrayList list( OrgUnitVO pOrgUnit, DynFldGroupVO.AccessListItem pGroup )
		{
		    return list( pGroup );
		}

        public static ArrayList list(OrgUnitVO pOrgUnit, DynFldGroupVO.AccessListItem pGroup, IValueObject pOwner)
		{
		    return list( pGroup );
		}

		public static ArrayList list( DynFldGroupVO.AccessListItem pGroup )
		{
			return DynFldGrouplinkDO.Instance.list( pGroup );
		}

        public static List<DynFldGrouplinkVO> listForParentAndKey(DynFldGroupVO pParentGroup, string pLinkBEKey)
        {
            return DynFldGrouplinkDO.Instance.listForParentAndKey( pParentGroup, pLinkBEKey);
        }

		public bool delete( UserVO pChangeUser )
		{
			return DynFldGrouplinkDO.Instance.delete( _vo, pChangeUser );
		}
	}
}
