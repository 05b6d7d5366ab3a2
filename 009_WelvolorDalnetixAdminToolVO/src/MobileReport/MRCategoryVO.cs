/*
 * Holds one mobile report category as a serializable entity whose identity is the inherited Id.
 * Either constructor marks it active. Clone copies its plain fields onto a new instance and keeps
 * or replaces the identity as requested.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.MobileReport
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    [EntityLocalizableKey("Mobile Report Category")]
    public class MRCategoryVO : BEVO
    {
        public MRCategoryVO()
        {
            Id = Guid.NewGuid();
            Active = true;
        }

        /// <summary>
        /// Used when the identity is already known. Active still starts true, whatever state the
        /// category had before, until it is set.
        /// </summary>
        public MRCategoryVO(Guid pId)
        {
            Id = pId;
            Active = true;
        }

        #region ToDTO mapping

        public string Name { get; set; }
        public bool Active { get; set; }
        public string Corporate { get; set; }
        public int Order { get; set; }

        public bool IsExpanded { get; set; }
        
        public bool Shared { get; set; }


        #endregion
        #region IHaveClone implementation

        /// <summary>
        /// With pCloneId false, the copy keeps the new Guid from its parameterless constructor, so
        /// it is a separate entity with equal field values. Every copied field is a string or value
        /// type, so the copy shares no mutable state with the source.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            MRCategoryVO obj = new MRCategoryVO();
            if (pCloneId)
            {
                obj.Id = Id;
            }

            obj.Name = Name;
            obj.Active = Active;
            obj.Corporate = Corporate;
            obj.Order = Order;
            obj.IsExpanded = IsExpanded;
	        obj.Shared = Shared;
	        
            return obj;
        }
        #endregion
    }
}
