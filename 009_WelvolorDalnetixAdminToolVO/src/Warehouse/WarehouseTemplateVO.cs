/*
 * Describes a warehouse template: name, binary data, item limit, sort order and its list of
 * rights. Plain properties are marked [Synchronization], and the rights list is marked
 * [ChildSynchronization]. Clone copies the template and clones each right, using the same pCloneId
 * choice for the template and its rights.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Warehouse
{
    [Serializable()]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("WarehouseTemplate")]
    public class WarehouseTemplateVO : BEVO
    {
        //Fields
        private List<WarehouseTemplateRightVO> rights;

        //Constructors
        public WarehouseTemplateVO()
            : base()
        {
            this.Id = Guid.NewGuid();
        }

        public WarehouseTemplateVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        //Properties
        [Synchronization]
        public String Name { get; set; }

        [Synchronization]
        public Byte[] Data { get; set; }

        [Synchronization]
        public Int32 MaxItemCount { get; set; }

        [Synchronization]
        public Int32 Sorder { get; set; }

        [ChildSynchronization]
        public List<WarehouseTemplateRightVO> Rights
        {
            get
            {
                // Also recreates the list after null is assigned, so Rights never returns null,
                // and Clone can iterate and add without checks.
                if (rights == null) rights = new List<WarehouseTemplateRightVO>();
                return rights;
            }
            set
            {
                rights = value;
            }
        }

        //Clone

        public override AtVO Clone(bool pCloneId)
        {
            WarehouseTemplateVO lTemplate = new WarehouseTemplateVO();
            if (pCloneId) lTemplate.Id = this.Id;
            lTemplate.Name = this.Name;
            // Copies the array reference, not its bytes, so the original and the clone share one
            // Data array.
            lTemplate.Data = this.Data;
            lTemplate.MaxItemCount = this.MaxItemCount;
            lTemplate.Sorder = this.Sorder;
            foreach (WarehouseTemplateRightVO lRight in this.Rights)
            {
                // Each right is cloned, so the copy does not share right objects. With pCloneId
                // false, every right also gets a new Guid; with true, the original Ids are kept.
                lTemplate.Rights.Add((WarehouseTemplateRightVO)lRight.Clone(pCloneId));
            }
            return lTemplate;
        }
    }
}
