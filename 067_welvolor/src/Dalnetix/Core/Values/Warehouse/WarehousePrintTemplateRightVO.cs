/*
 * Links a warehouse print template to one warehouse operation and one role by their ids, forming
 * one access entry for that template.
 */
using System;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Warehouse
{
    public class WarehousePrintTemplateRightVO : BaseVO
    {
        public WarehousePrintTemplateRightVO() : base()
        {

        }

        public WarehousePrintTemplateRightVO(Guid id) : base(id)
        {

        }

        public override string SyncName => "WarehousePrintTemplateRight";

        public Guid TemplateId { get; set; }
        public Guid WHOperationId { get; set; }
        public Guid RoleId { get; set; }
    }
}
