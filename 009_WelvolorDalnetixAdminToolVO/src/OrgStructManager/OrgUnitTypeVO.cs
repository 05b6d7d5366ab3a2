/*
 * Defines an org unit type with a name and a key, whose TypeId is an alias for the inherited Id.
 * Equality is decided by TypeId alone, and ToString shows TypeName. Clone copies the name and key,
 * keeping the identity only on request.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.OrgStructManager
{
    [Serializable]
    [SynchronizationId("TypeId")]
    public class OrgUnitTypeVO : BEVO
    {
        public OrgUnitTypeVO()
        {
            TypeId = Guid.NewGuid();
        }

        public OrgUnitTypeVO(Guid pId)
        {
            TypeId = pId;
        }

        #region ToDTO mapping

        [SynchronizationAttribute]
        public Guid TypeId
        {
            get { return Id; }
            set { Id = value; }
        }

        public string TypeName { get; set; }

        public string TypeKey { get; set; }

        /// <summary>
        /// Returns false for null or any other type. Two instances with different names but the
        /// same TypeId compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is OrgUnitTypeVO))
                return false;

            return this.TypeId == (obj as OrgUnitTypeVO).TypeId;
        }

        /// <summary>
        /// Returns null when TypeName is unset.
        /// </summary>
        public override string ToString()
        {
            return this.TypeName;
        }

        #endregion
        #region IHaveClone implementation

        /// <summary>
        /// Setting TypeId writes Id, so with pCloneId true the copy is Equal to the source.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            OrgUnitTypeVO obj = new OrgUnitTypeVO();
            if (pCloneId)
            {
                obj.TypeId = TypeId;
            }

            obj.TypeName = TypeName;
            obj.TypeKey = TypeKey;

            return obj;
        }
        #endregion

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
