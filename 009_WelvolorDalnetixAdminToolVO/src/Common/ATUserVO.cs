using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// User as the admin tool lists and references it: display name, login, person and the org.
    /// units the user belongs to.
    /// </summary>
    [Serializable]
    public class ATUserVO : BEVO
    {
        private List<ATOrgUnitVO> orgUnits;

        public ATUserVO()
        {
            Id = Guid.NewGuid();
        }

        public ATUserVO(Guid pId)
        {
            Id = pId;
        }

        public string Name { get; set; }

        public string LoginName { get; set; }

        public Guid PersonId { get; set; }

        public string TypeName { get; set; }

        public List<ATOrgUnitVO> OrgUnits
        {
            get
            {
                if (orgUnits == null)
                    orgUnits = new List<ATOrgUnitVO>();
                return orgUnits;
            }
            set { orgUnits = value; }
        }

        /// <summary>
        /// Full copy with the same Id; the org. units are copied into a new list.
        /// </summary>
        public ATUserVO Clone()
        {
            return (ATUserVO)Clone(true);
        }

        public override AtVO Clone(bool pCloneId)
        {
            ATUserVO clone = pCloneId ? new ATUserVO(Id) : new ATUserVO();
            clone.Name = Name;
            clone.LoginName = LoginName;
            clone.PersonId = PersonId;
            clone.TypeName = TypeName;
            clone.OrgUnits = new List<ATOrgUnitVO>(OrgUnits);
            return clone;
        }
    }
}
