/*
 * Carries the criteria for IAnnouncementService message queries and counts. The constructor gives
 * defaults only to OrgUnits and Date. The other filters start as null or false.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Social.Service.Contract.Dto
{
    public class MessageSearchFilterDto : ObjectWithIdDto
    {
        public MessageSearchFilterDto()
        {
            OrgUnits=new List<Guid>();
            // DateTime.Now.Date drops the time part, so a filter built at 15:40 holds today's
            // local date at 00:00.
            Date=DateTime.Now.Date;
        }
        public Guid? User { get; set; }
     
        public Guid? Application { get; set; }

        public Guid? Institution { get; set; }
        public Guid? Person { get; set; }

        /// <summary>
        /// Unlike OrgUnits, this list stays null after construction, so callers must create it
        /// before adding to it.
        /// </summary>
        public List<Guid> InstitutionGuids { get; set; }

        public List<Guid> PersonGuids { get; set; }

        public Guid? MessageId { get; set; }

        public bool EnforceInstitution { get; set; }
        public bool EnforcePerson { get; set; }

        
        public IList<Guid> OrgUnits { get; set; }
  
        public DateTime? Date { get; set; }

        //Key=> Unread, Published, Answered, Dismissed
        public string Flag { get; set; }

    }
}
