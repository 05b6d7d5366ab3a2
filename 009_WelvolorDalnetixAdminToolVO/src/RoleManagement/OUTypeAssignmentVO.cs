/*
 * Links a person type and an org unit to an admin tool group. Clone builds lightweight copies of
 * the three references that hold only Id and Name, so copying a group's OU type assignments never
 * copies that group's own lists. TypeName and OUName give display text and return an empty string
 * when the reference is missing.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.RoleManagement
{
    using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
    /// <summary>
    /// Assignment between person type, org. unit and group
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class OUTypeAssignmentVO : BEVO
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public OUTypeAssignmentVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Contructor
        /// </summary>
        public OUTypeAssignmentVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Ref. to org. unit
        /// </summary>
        [Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
        public ATOrgUnitVO OrgUnit { get; set; }

        /// <summary>
        /// Ref. to person type
        /// </summary>
        [Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
        public TypeVO PersonType { get; set; }

        /// <summary>
        /// Ref. to admin tool group
        /// </summary>
        [Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
        public ATGroupVO Group { get; set; }

        public string TypeName
        {
            get
            {
                if (PersonType != null)
                    return PersonType.Name;
                return String.Empty;
            }
        }

        public string OUName
        {
            get
            {
                if (OrgUnit != null)
                    return OrgUnit.Name;
                return String.Empty;
            }
        }

        /// <summary>
        /// The copy always keeps this Id. ATGroupVO.Clone(bool) assigns a new Id afterwards when
        /// the group itself gets a new Id.
        /// </summary>
        public OUTypeAssignmentVO Clone()
        {
            OUTypeAssignmentVO retVal = new OUTypeAssignmentVO(Id);
            if (Group != null)
            {
                // Only Id and Name are copied, so the stub group's assignment lists start empty.
                // These references are marked to be compared by their Id property.
                retVal.Group = new ATGroupVO(Group.Id);
                retVal.Group.Name = Group.Name;
            }
            if (OrgUnit != null)
            {
                retVal.OrgUnit = new ATOrgUnitVO(OrgUnit.Id);
                retVal.OrgUnit.Name = OrgUnit.Name;
            }
            if (PersonType != null)
            {
                retVal.PersonType = new TypeVO(PersonType.Id);
                retVal.PersonType.Name = PersonType.Name;
            }

            return retVal;
        }

        /// <summary>
        /// pCloneId has no effect here; the Id is kept either way.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return Clone();
        }
    }
}
