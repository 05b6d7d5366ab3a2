/*
 * Records a link between a transfer-order template and a sales discount by their two ids, which
 * are the synchronized data, and can also hold the loaded template object to show its name, type
 * ids and validity dates. The template object itself is not synchronized and is set independently
 * of TOTemplateId. Clone copies both ids and deep-clones the template when one is present.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders
{
    [Serializable()]
    [SynchronizationId("Id")]
    [RequestNameProperty("TemplateName")]
    [EntityLocalizableKey("TO Sales Discount TO templates")]
    public class SalesDiscountTOTemplateRelationVO : BEVO
    {
        //Constructor
        public SalesDiscountTOTemplateRelationVO()
        {
            this.Id = Guid.NewGuid();
        }

        public SalesDiscountTOTemplateRelationVO(Guid Id)
        {
            this.Id = Id;
        }

        /// <summary>
        /// Creates a link with a fresh id for an existing template and discount pair, given by
        /// their ids.
        /// </summary>
        public SalesDiscountTOTemplateRelationVO(Guid TOTemplateID, Guid SalesDiscountID)
        {
            this.Id = Guid.NewGuid();
            this.TOTemplateId = TOTemplateID;
            this.SalesDiscountId = SalesDiscountID;

        }

        [Synchronization]
        public Guid SalesDiscountId { get; set; }

        [Synchronization]
        public Guid TOTemplateId { get; set; }

        public TOTemplateVO TOTemplate { get; set; }

        public string TemplateName
        {
            get
            {
                // An absent template and a template with an empty name both read as string.Empty.
                if (TOTemplate != null && TOTemplate.Name.Length > 0)
                {
                    return TOTemplate.Name;
                }

                return string.Empty;
            }
        }

        public Guid? TemplateType
        {
            get
            {
                // Each template pass-through returns null when TOTemplate is unset, otherwise the
                // template's value unchanged.
                return TOTemplate != null ? TOTemplate.TypeId : null;
            }
        }
        public Guid? TemplateTypeFSM
        {
            get
            {
                return TOTemplate != null ? TOTemplate.FsmTypeId : null;
            }
        }

        public DateTime? TemplateValidFrom
        {
            get
            {
                return TOTemplate != null ? TOTemplate.ValidFrom : null;
            }
        }

        public DateTime? TemplateValidTo
        {
            get
            {
                return TOTemplate != null ? TOTemplate.ValidTo : null;
            }
        }

        public override AtVO Clone(bool pCloneId)
        {
            SalesDiscountTOTemplateRelationVO clone = new SalesDiscountTOTemplateRelationVO();
            // The linked ids are plain Guids, so they are copied by assignment whatever pCloneId
            // is; only this relation's own Id depends on pCloneId.
            clone.TOTemplateId = TOTemplateId;
            clone.SalesDiscountId = SalesDiscountId;
            if (pCloneId)
                clone.Id = this.Id;
            if (this.TOTemplate != null)
            {
                clone.TOTemplate = (TOTemplateVO)TOTemplate.Clone(pCloneId);
            }
            return clone;
        }

    }
}
