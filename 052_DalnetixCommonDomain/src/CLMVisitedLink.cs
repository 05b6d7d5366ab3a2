using System;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Seznam sdilených linků (stránek), které požadovaly registraci.
    /// Slouží k hlídání stránek, které má uživatel navštívit.
    /// </summary>
    public class CLMVisitedLink : Core.Domain.BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public CLMVisitedLink()
        {
            // 354 is this type's BeTypeNumber, next to 353 for CLMShare, the owner of these links.
            BeTypeNumber = 354;
        }

        /// <summary>
        /// Id sdileni
        /// </summary>
        public virtual Guid ShareId { get; set; }

        /// <summary>
        /// Sdileni ke ktere je link prirazen
        /// </summary>
        public virtual CLMShare Share { get; set; }

        /// <summary>
        /// Url link navstevy
        /// </summary>
        public virtual string Url { get; set; }

        /// <summary>
        /// Prvi navstevy
        /// </summary>
        public virtual DateTime? FirstVisit { get; set; }

        /// <summary>
        /// Posledni navstevy
        /// </summary>
        public virtual DateTime? LastVisit { get; set; }

        /// <summary>
        /// Pocet navstev
        /// </summary>
        public virtual int VisitCount { get; set; }
    }
}
