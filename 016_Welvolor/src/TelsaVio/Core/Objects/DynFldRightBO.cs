/*
 * Business object for one DynFldRightVO: save and delete go through DynFldRightDO.Instance, and
 * static helpers list rights by access-list group, or together with groups and org units. Each
 * list overload delegates to list(pGroup), passing only the group on to the data object.
 */
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;


namespace TelsaVio.Core.Objects
{
    public class DynFldRightBO : IBusinessObject
    {
        private DynFldRightVO _vo = new DynFldRightVO();
        #region Constructors
        public DynFldRightBO() { }

        public DynFldRightBO(DynFldRightVO pVO)
        {
            // A null argument is replaced by an empty VO, so the held VO starts non-null.
            _vo = pVO == null ? new DynFldRightVO() : pVO;
        }
        #endregion

        #region Properties

        public DynFldRightVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        #endregion

        public bool save(UserVO pChangeUser)
        {
            if (DynFldRightDO.Instance.save(_vo, pChangeUser))
            {

                // Dirty flags are reset only when the data object reports a successful save, so a
                // failed save keeps them for a retry.
                _vo.ResetDirty();
                return true;
            }
            return false;
        }
                
        public static ArrayList list(UserVO pUser, DynFldGroupVO.AccessListItem pGroup)
        {
            return list(pGroup);
        }

        public static ArrayList list(UserVO pUser, DynFldGroupVO.AccessListItem pGroup, IValueObject pOwner)
        {
            return list(pGroup);
        }

        public static ArrayList list(OrgUnitVO pOrgUnit, DynFldGroupVO.AccessListItem pGroup)
        {
            return list(pGroup);
        }

        public static ArrayList list(OrgUnitVO pOrgUnit, DynFldGroupVO.AccessListItem pGroup, IValueObject pOwner)
        {
            return list(pGroup);
        }

        public static ArrayList list(DynFldGroupVO.AccessListItem pGroup)
        {
                // Returns the data object's untyped ArrayList, so callers must cast each element
                // themselves.
                return DynFldRightDO.Instance.list(pGroup);
        }

        public static List<DynFldRightVO> listWithGroupsAndOrgUnits(OrgUnitVO pBU)
        {
            return DynFldRightDO.Instance.listWithGroupsAndOrgUnits(pBU);
        }

        public static List<DynFldRightVO> listWithGroupsAndOrgUnits()
        {
            // Passes null as the BU to the org-unit overload of the data object's listing.
            return listWithGroupsAndOrgUnits(null);
        }

        public bool delete(UserVO pChangeUser)
        {
            return DynFldRightDO.Instance.delete(_vo, pChangeUser);
        }
    }
}
