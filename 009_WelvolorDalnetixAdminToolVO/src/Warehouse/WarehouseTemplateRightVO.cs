/*
 * Links a warehouse template to a role and an optional warehouse operation. Its three ids are
 * marked for synchronization, Id is named as the synchronization id, and Name is given as the
 * request name property. Clone copies the three ids and keeps Id only when asked.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Warehouse
{
    [Serializable()]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("WarehouseTemplateRight")]
    public class WarehouseTemplateRightVO : BEVO
    {
        //Constructors

        public WarehouseTemplateRightVO()
            : base()
        {
            this.Id = Guid.NewGuid();
        }

        public WarehouseTemplateRightVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        //Properties

        [Synchronization]
        public Guid TemplateId { get; set; }

        /// <summary>
        /// Nullable, unlike TemplateId and RoleId, so a right can exist without a specific
        /// operation.
        /// </summary>
        [Synchronization]
        public Guid? WHOperationId { get; set; }

        [Synchronization]
        public Guid RoleId { get; set; }

        //Clone

        public override AtVO Clone(bool pCloneId)
        {
            WarehouseTemplateRightVO lWarehouseTemplateRight = new WarehouseTemplateRightVO();
            // When pCloneId is false the clone's Id is the new Guid made by its constructor.
            if (pCloneId) lWarehouseTemplateRight.Id = this.Id;
            lWarehouseTemplateRight.TemplateId = this.TemplateId;
            lWarehouseTemplateRight.WHOperationId = this.WHOperationId;
            lWarehouseTemplateRight.RoleId = this.RoleId;
            return lWarehouseTemplateRight;
        }
    }
}
