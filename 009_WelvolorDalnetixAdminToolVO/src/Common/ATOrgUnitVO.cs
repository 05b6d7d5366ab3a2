using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Org. unit as the admin tool lists and references it: id, name and the level of the unit.
    /// </summary>
    [Serializable]
    public class ATOrgUnitVO : BEVO
    {
        /// <summary>
        /// Level of an org. unit; All is the filter value that matches every level.
        /// </summary>
        public enum OUType
        {
            All,
            Company,
            State,
            Region,
            Team,
            Branch
        }

        public ATOrgUnitVO()
        {
            Id = Guid.NewGuid();
        }

        public ATOrgUnitVO(Guid pId)
        {
            Id = pId;
        }

        public string Name { get; set; }

        public OUType Type { get; set; }

        public override AtVO Clone(bool pCloneId)
        {
            ATOrgUnitVO clone = pCloneId ? new ATOrgUnitVO(Id) : new ATOrgUnitVO();
            clone.Name = Name;
            clone.Type = Type;
            return clone;
        }
    }
}
