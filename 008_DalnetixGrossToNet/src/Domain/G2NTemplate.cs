/*
 * Describes a G2N template, with its type, name, dynamic flag, note and state. It also holds four
 * child collections: products with price limits, user-group privileges, chain values and bonus
 * boundaries. Each child entity points back to its template through a Template property.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NTemplate : BaseObject
    {
        public G2NTemplate()
        {
            BeTypeNumber = 670;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not set BeTypeNumber, and neither
        /// constructor creates the collections, so they stay null until they are assigned or
        /// loaded.
        /// </summary>
        public G2NTemplate(Guid id)
        {
            Id = id;
        }

        public virtual DramerexType Type { get; set; }

        public virtual string Name { get; set; }

        public virtual bool IsDynamic { get; set; }

        public virtual string Note { get; set; }

        public virtual DramerexType State { get; set; }

        public virtual IList<G2NTemplateItem> Items { get; set; }

        public virtual IList<G2NTemplatePrivilege> Privileges { get; set; }

        public virtual IList<G2NTemplateChain> Chains { get; set; }

        public virtual IList<G2NTemplateBoundary> Boundaries { get; set; }
    }
}
