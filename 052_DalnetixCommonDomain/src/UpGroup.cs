/*
 * Group of UpItem definitions with name, ordering, type and product group, plus its list of role
 * rights.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UpGroup : Core.Domain.BaseObject
    {
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual int Sorder { get; set; }

        public virtual DramerexType GroupType { get; set; }
        public UpGroup()
        {
            
        }

        public virtual ProductGroup ProductGroup { get; set; }

        /// <summary>
        /// No initializer, so Rights stays null until something assigns it.
        /// </summary>
        public virtual IList<UpRight> Rights { get; set; }
    }
}
