/*
 * Serializable template entity owning lists of instances and items; both constructors leave these
 * lists empty rather than null.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToTemplate : BaseObject
    {
        public ToTemplate()
        {
            BeTypeNumber = 650;
            Instances = new List<ToInstance>();
            Items = new List<ToItem>();
        }
        /// <summary>
        /// Chains to the default constructor first, so type number 650 and the empty lists are set
        /// before the given Id is assigned.
        /// </summary>
        public ToTemplate(Guid id)
            : this()
        {
            this.Id = id;
        }

        public virtual string Name { get; set; }

        public virtual int Sorder { get; set; }
        public virtual DramerexType TemplateType { get; set; }

        public virtual IList<ToInstance> Instances { get; set; }

        public virtual IList<ToItem> Items { get; set; }

        public virtual DramerexType FsmType { get; set; }
    }
}
