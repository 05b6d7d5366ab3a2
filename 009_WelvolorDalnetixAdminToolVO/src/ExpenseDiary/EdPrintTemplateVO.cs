/*
 * Pairs an optional print template id with an optional expense type id under this class's own Id
 * property.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("RequestName")]
    [EntityLocalizableKey("EdPrintTemplate")]
    public class EdPrintTemplateVO : BEVO
    {
        public EdPrintTemplateVO():
            base()
        {
            this.Id = Guid.NewGuid();
        }

        public EdPrintTemplateVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        /// <summary>
        /// Declared on this class, so the constructors and Clone read and write this property.
        /// </summary>
        [Synchronization]
        public Guid Id { get; set; }

        [Synchronization]
        public Guid? PrintTemplateId { get; set; }

        [Synchronization]
        public Guid? ExpenseTypeId { get; set; }

        /// <summary>
        /// Without pCloneId the copy keeps the Guid its constructor generated. Both references may
        /// be null and are copied as they are.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            EdPrintTemplateVO Item = new EdPrintTemplateVO();
            if (pCloneId) { Item.Id = this.Id; }
            Item.PrintTemplateId = this.PrintTemplateId;
            Item.ExpenseTypeId = this.ExpenseTypeId;
            return Item;
        }
    }
}
