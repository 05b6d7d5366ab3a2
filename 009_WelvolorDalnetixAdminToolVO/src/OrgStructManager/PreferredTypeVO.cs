/*
 * Links an optional org unit to an optional org unit type by Guid, with its own Id as identity.
 * Both links are nullable, so either side may be unset. Clone copies them as they stand.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.OrgStructManager
{
    [Serializable]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("Preferred Type")]
    public class PreferredTypeVO : BEVO
    {
        public PreferredTypeVO()
        {
            Id = Guid.NewGuid();
        }

        public PreferredTypeVO(Guid pId)
        {
            Id = pId;
        }

        #region ToDTO mapping

        [SynchronizationAttribute]
        public Guid? OrgUnitId { get; set; }
        [SynchronizationAttribute]
        public Guid? TypeId { get; set; }

        /// <summary>
        /// Read-only mirror of TypeId: it has no setter and always returns the current TypeId, null
        /// included.
        /// </summary>
        public Guid? TypeId2 { get { return TypeId; } }

        #endregion

        #region IHaveClone implementation

        public override AtVO Clone(bool pCloneId)
        {
            PreferredTypeVO obj = new PreferredTypeVO();
            if (pCloneId)
            {
                obj.Id = Id;
            }

            obj.OrgUnitId = OrgUnitId;
            obj.TypeId = TypeId;

            return obj;
        }
        #endregion
    }
}
