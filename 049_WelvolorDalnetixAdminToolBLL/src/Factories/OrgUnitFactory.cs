/*
 * Converts TelsaVio org-unit tree, org-unit, preferred-type and org-unit-type objects into the
 * admin tool's org-structure value objects. The tree conversion finds each unit's type by matching
 * against a list of type objects supplied by the caller. It attaches a parent relation only when a
 * parent exists.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using OrgUnitVO = Welvolor.Dalnetix.AdminTool.VO.OrgStructManager.OrgUnitVO;
using OrgUnitTypeVO = Welvolor.Dalnetix.AdminTool.VO.OrgStructManager.OrgUnitTypeVO;
using WinClientOrgUnitVO = TelsaVio.Core.Values.OrgUnitVO;
using WinClientOrgUnitTypeVO = TelsaVio.Core.Values.OrgUnitTypeVO;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class OrgUnitFactory
    {
        /// <summary>
        /// orgUnitTreeVO and its Child must be non-null, while Root and Parent may be null.
        /// </summary>
        public static OrgUnitVO CreateOrgUnitVO(OrgUnitTreeVO orgUnitTreeVO, List<WinClientOrgUnitTypeVO> orgUnitTypes)
        {
            OrgUnitVO ret = new OrgUnitVO();

            ret.OrgUnitId = orgUnitTreeVO.Child.Id;
            ret.Name = orgUnitTreeVO.Child.OrgUnitName;

            // Matching is on OrgUnitType. If nothing matches, TypeId keeps its default, and if
            // several entries match, the last one wins.
            foreach (WinClientOrgUnitTypeVO type in orgUnitTypes)
            {
                if (type.OrgUnitType.Equals(orgUnitTreeVO.Child.Type))
                {
                    ret.TypeId = type.Id;
                }
            }
            OrgUnitRelationsVO orgUnitRelationsVO = new OrgUnitRelationsVO();
            orgUnitRelationsVO.RelationId = orgUnitTreeVO.Id;
            // A tree entry without a Root records Guid.Empty as the root id.
            orgUnitRelationsVO.RootOrgUnitId =
             orgUnitTreeVO.Root != null ? orgUnitTreeVO.Root.Id
                              : Guid.Empty;

            orgUnitRelationsVO.ChildOrgUnitId = orgUnitTreeVO.Child.Id;

            OrgUnitVO parentOrgUnitVOAsOrgUnitVO = new OrgUnitVO();
            parentOrgUnitVOAsOrgUnitVO.OrgUnitId = orgUnitTreeVO.Parent != null ? orgUnitTreeVO.Parent.Id
                                    : Guid.Empty;
            parentOrgUnitVOAsOrgUnitVO.Name = orgUnitTreeVO.Parent != null ? orgUnitTreeVO.Parent.OrgUnitName
                                    : "";

            if (orgUnitTreeVO.Parent != null)
            {
                foreach (WinClientOrgUnitTypeVO type in orgUnitTypes)
                {
                    if (type.OrgUnitType.Equals(orgUnitTreeVO.Parent.Type))
                    {
                        parentOrgUnitVOAsOrgUnitVO.TypeId = type.Id;
                    }
                }
            }

            parentOrgUnitVOAsOrgUnitVO.OrgUnitRelations = null;

            orgUnitRelationsVO.ParentOrgUnitId = parentOrgUnitVOAsOrgUnitVO.OrgUnitId;
            orgUnitRelationsVO.ValidFrom = orgUnitTreeVO.ValidFrom;

            // The relation is attached only when the parent is known. A tree entry whose Parent
            // has id p gets OrgUnitRelations with ParentOrgUnitId p. A top-level entry has a null
            // Parent, which gives Guid.Empty, so OrgUnitRelations stays unset.
            if (orgUnitRelationsVO.ParentOrgUnitId != Guid.Empty)
                ret.OrgUnitRelations = orgUnitRelationsVO;
            // The unit's own ValidFrom comes from the child, whereas the relation's ValidFrom
            // above comes from the tree entry itself.
            ret.ValidFrom = orgUnitTreeVO.Child.ValidFrom;

            return ret;
        }

        /// <summary>
        /// Copies only the Id and name. TypeId, relations and ValidFrom stay at their defaults.
        /// </summary>
        public static OrgUnitVO CreateOrgUnitVO(WinClientOrgUnitVO winClientOrgUnit)
        {
            OrgUnitVO orgUnit = new OrgUnitVO() {OrgUnitId = winClientOrgUnit.Id, Name = winClientOrgUnit.OrgUnitName};
            return orgUnit;
        }

        
        public static PreferredTypeVO CreatePreferredTypeVO(OrgUnitPreferredTypeVO preferredTypeVO)
        {
            PreferredTypeVO retPrTyp = new PreferredTypeVO(preferredTypeVO.Id) { OrgUnitId = preferredTypeVO.OrgUnitId, TypeId = preferredTypeVO.TypeId };
            return retPrTyp;
        }

        public static OrgUnitTypeVO CreateOrgUnitTypeVO(TelsaVio.Core.Values.OrgUnitTypeVO orgUnitTypeVO)
        {
            return new OrgUnitTypeVO { TypeId = orgUnitTypeVO.Id, TypeName = orgUnitTypeVO.OrgUnitTypeName, TypeKey = orgUnitTypeVO.OrgUnitTypeKey };
        }
    }
}
