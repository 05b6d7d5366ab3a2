using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Seznam sdilených linků (stránek), které požadovaly registraci.
    /// Slouží k hlídání stránek, které má uživatel navštívit.
    /// </summary>
    public class CLMShare : Core.Domain.BaseObject
    {
        /// <summary>
        /// Seznam navsštívených linků
        /// </summary>
        public virtual IList<CLMVisitedLink> VisitedLinks { get; set; } = new List<CLMVisitedLink>();

        /// <summary>
        /// A share tracks one shared link for a presentation, sent to a user, person or
        /// institution. Per-page visits are kept in VisitedLinks, which starts as an empty list,
        /// never null.
        /// </summary>
        public CLMShare()
        {
            // 353 is this type's BeTypeNumber. Changing it separates it from rows already stored
            // under this number.
            BeTypeNumber = 353;
        }
        /// <summary>
        /// Presentace
        /// </summary>
        public virtual StdQuestionaire Presentation { get; set; }

        /// <summary>
        /// Id Presentace
        /// </summary>
        public virtual Guid? PresentationId { get; set; }

        /// <summary>
        /// Přidělený uživatel
        /// </summary>
        public virtual User User { get; set; }

        /// <summary>
        /// Id přiděleného uživatele
        /// </summary>
        public virtual Guid? UserId { get; set; }

        /// <summary>
        /// Na osobu
        /// </summary>
        public virtual Person Person { get; set; }

        /// <summary>
        /// Id osoby
        /// </summary>
        public virtual Guid? PersonId { get; set; }

        /// <summary>
        /// Na instituci
        /// </summary>
        public virtual Institution Institution { get; set; }

        /// <summary>
        /// Id instituce
        /// </summary>
        public virtual Guid? InstitutionId { get; set; }

        /// <summary>
        /// Udaj - Email
        /// </summary>
        public virtual string Email { get; set; }

        /// <summary>
        /// Udaj - Url linku pro sdileni
        /// </summary>
        public virtual string Url { get; set; }

        /// <summary>
        /// Udaj - Datum navstevy
        /// </summary>
        public virtual DateTime? FirstVisitDate { get; set; }

        /// <summary>
        /// Udaj - Datum navstevy
        /// </summary>
        public virtual DateTime? LastVisitDate { get; set; }

        /// <summary>
        /// Udaj - Pocet navstev
        /// </summary>
        public virtual int VisitCount { get; set; }

        /// <summary>
        /// Presentace je platna od
        /// </summary>
        public virtual DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Presentace je platna do
        /// </summary>
        public virtual DateTime? ValidTo { get; set; }

        /// <summary>
        /// Typ odeslani - Email/SMS/...
        /// </summary>
        public virtual Guid MediaShareTypeId { get; set; }
    }
}
