/*
 * Institution type built on the shared TypeVO, adding constructors and a typed Clone.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{ 
    using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
    // Summary:
    //     Ucnr_OrgUnitTypes
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Name")]
    [EntityLocalizableKeyAttribute("Institution Type")]
    public class InstitutionTypeVO : TypeVO
    {
        public InstitutionTypeVO()
        {
        }

        /// <summary>
        /// Sets the given Id instead of leaving the default.
        /// </summary>
        public InstitutionTypeVO(Guid pId)
        {
            base.Id = pId;
        }

        /// <summary>
        /// Returns InstitutionTypeVO directly and copies Name, Key and Sorder. The Id is copied
        /// only with pCloneId true; otherwise it keeps whatever the parameterless constructor
        /// leaves.
        /// </summary>
        public InstitutionTypeVO Clone(bool pCloneId)
        {
            InstitutionTypeVO institutionTypeVO = new InstitutionTypeVO();
            if (pCloneId)
            {
                institutionTypeVO.Id = Id;
            }

            institutionTypeVO.Name = Name;
            institutionTypeVO.Key = Key;
            institutionTypeVO.Sorder = Sorder;

            return institutionTypeVO;
        }

    }
}
