/*
 * Entity linking a print template id to a ToTemplate and a DramerexType; the constructor stamps
 * type number 656 on each new instance.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    public class ToPrintTemplate : BaseObject
    {
        public ToPrintTemplate()
        {
            BeTypeNumber = 656;
        }

        public virtual Guid PrintTemplateId { get; set; }
        public virtual ToTemplate ToTemplate { get; set; }
        public virtual DramerexType FsmType { get; set; }
    }
}
