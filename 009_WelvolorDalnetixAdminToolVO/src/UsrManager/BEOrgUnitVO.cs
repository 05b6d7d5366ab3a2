/*
 * Links a person to an org unit for a validity range and carries a HideWinClientStructure flag. A
 * nested comparer matches links by their unit's OrgUnitId. The two-argument Clone does the
 * copying, and the AtVO override passes the object's own PersonId.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    // Summary:
    //     Beziehung der Person oder der Orgstruktur
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class BEOrgUnitVO : BEVO
    {
        private OrgUnitVO _orgUnit;

        private Guid _personId = Guid.Empty;

        public BEOrgUnitVO()
        {
            base.Id = Guid.NewGuid();
        }

        public BEOrgUnitVO(Guid pId)
        {
            base.Id = pId;
        }

        public OrgUnitVO OrgUnit
        {
            get
            {
                return _orgUnit;
            }
            set
            {
                _orgUnit = value;
            }
        }

        [SynchronizationAttribute]
        public bool HideWinClientStructure { get; set; }

        [SynchronizationAttribute]
        public string OrgUnitName
        {
            // Returns empty text rather than throwing when no unit is attached.
            get
            {
                if (_orgUnit == null)
                {
                    return "";
                }

                return _orgUnit.Name;
            }
        }

        public Guid PersonId
        {
            get
            {
                return _personId;
            }
            set
            {
                _personId = value;
            }
        }

        [SynchronizationAttribute]
        [Browsable(true)]
        public DateTime? ValidFrom { get; set; }

        [SynchronizationAttribute]
        [Browsable(true)]
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// With pCloneId true, the copy keeps this Id, PersonId and validity dates. With false, it
        /// gets a new Id, pPersonId and no dates. The org unit is cloned with pCloneId fixed at
        /// true, and HideWinClientStructure is always copied.
        /// </summary>
        public BEOrgUnitVO Clone(bool pCloneId, Guid pPersonId)
        {
            BEOrgUnitVO beOrgUnitVO = new BEOrgUnitVO();
            if (pCloneId)
            {
                beOrgUnitVO.ValidFrom = ValidFrom;
                beOrgUnitVO.ValidTo = ValidTo;
            }

            if (pCloneId)
            {
                beOrgUnitVO.PersonId = PersonId;
                beOrgUnitVO.Id = Id;
            }
            else
            {
                beOrgUnitVO.PersonId = pPersonId;
                beOrgUnitVO.Id = Guid.NewGuid();
            }

            beOrgUnitVO.HideWinClientStructure = HideWinClientStructure;
            if (OrgUnit != null)
            {
                beOrgUnitVO.OrgUnit = (OrgUnitVO)OrgUnit.Clone(pCloneId: true);
            }

            return beOrgUnitVO;
        }

        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, PersonId);
        }

        /// <summary>
        /// Lets sets and Distinct treat links to the same OrgUnitId as one.
        /// </summary>
        public class OrgUnitComparer : IEqualityComparer<BEOrgUnitVO>
        {
            /// <summary>
            /// This method is not part of IEqualityComparer. It reads OrgUnit on both sides without
            /// a null check, so a link without a unit throws here.
            /// </summary>
            public int Compare(BEOrgUnitVO x, BEOrgUnitVO y)
            {
                return x.OrgUnit.OrgUnitId.CompareTo(y.OrgUnit.OrgUnitId);
            }

            public bool Equals(BEOrgUnitVO x, BEOrgUnitVO y)
            {
                // A link without a unit equals nothing, not even itself, so Distinct never merges
                // such links.
                if (x.OrgUnit == null) return false;
                if (y.OrgUnit == null) return false;
                return x.OrgUnit.OrgUnitId == y.OrgUnit.OrgUnitId;
            }

            public int GetHashCode(BEOrgUnitVO obj)
            {
                // All links without a unit share hash 0; Equals then keeps them apart.
                if (obj.OrgUnit == null) return 0;
                return obj.OrgUnit.OrgUnitId.GetHashCode();
            }
        }
    }
}
