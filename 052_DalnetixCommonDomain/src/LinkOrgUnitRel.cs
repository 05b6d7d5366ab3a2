using System;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Vztah k organizační jednotce
    /// </summary>
    [Serializable]
    public class LinkOrgUnitRel : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public LinkOrgUnitRel() { BeTypeNumber = 905; }

        /// <summary>
        /// Konstruktor s důsledkem na záznam kdo i kdy
        /// </summary>
        public LinkOrgUnitRel(Guid id) : this() { Id = id; }

        /// <summary>
        /// Relace na link
        /// </summary>
        public virtual Link Link { get; set; }

        /// <summary>
        /// Relace na Org unit
        /// </summary>
        public virtual OrgUnit OrgUnit { get; set; }
    }
}
