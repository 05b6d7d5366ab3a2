using Dalnetix.Core.Dto;
using static Dalnetix.Core.Dto.OperationResultDto;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    /// <summary>
    /// Sumarni prikaz dnevne aktivnosti
    /// </summary>
    public class DaySummaryDto : ObjectWithIdDto
    {
        /// <summary>
        /// Datum dana
        /// </summary>
        public DateTime Day { set; get; }

        /// <summary>
        /// Commentar dana
        /// </summary>
        public string Note{ set; get; }

        /// <summary>
        /// da li je dan sumarno evidentiran 
        /// i time dan i svi unutargrupnji dogadjaji postaju read-only
        /// </summary>
        public bool IsClosed { set; get; }
        
        /// <summary>
        /// na nivou korisnika, korisnik je povukao dan u summary
        /// </summary>
        public bool IsCompleted { set; get; }
        /// <summary>
        /// Vlasnik dana
        /// </summary>
        public Guid Owner { set; get; }

        /// <summary>
        /// da li ima muljavine u tom danu, ako hoce useru da blokiramo zatvaranje 
        /// </summary>
        public bool HasActivities { set; get; }

        /// <summary>
        /// Sadrzaj dana
        /// </summary>
        public List<ObjectWithIdDto> Events { set; get; }

        /// <summary>
        /// Datum poslednjeg zatvaranja dana
        /// </summary>
        public DateTime? LastClosedDate { set; get; }

        /// <summary>
        /// Rezultat da li je validna datum za koriscenje za rezultat
        /// </summary>
        public OperationResultDto DateValidResult { set; get; }

        /// <summary>
        /// Clone pojedinacne instance objekta
        /// </summary>
        /// <returns>Klon objekta bez eventualnih kolekcija koje objekat sadrzi</returns>
        public DaySummaryDto Clone()
        {
            // The copy shares the same Events list as the source. LastClosedDate and
            // DateValidResult are not copied and stay null.
            return new DaySummaryDto
            {
                Day = Day,
                Note = Note,
                IsClosed = IsClosed,
                IsCompleted = IsCompleted,
                Owner = Owner,
                HasActivities = HasActivities,
                Events = Events                
            };
        }
    }


    public class DaySummaryDetailDto : DaySummaryDto
    {
        public List<KeyTypedValueDto> Properties { set; get; }
    }

    /// <summary>
    /// This LastClosedDate hides the nullable base property, so its value depends on the static
    /// type used to access it.
    /// </summary>
    public class DaySummaryValidationObject : DaySummaryDto
    {
        public DateTime LastClosedDate { set; get; }
    }
}
