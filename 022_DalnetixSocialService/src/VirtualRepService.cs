/*
 * Sets up video meetings between the current user, acting as rep, and either the targets of an
 * activity or a single contact person. Both entry points resolve the rep's name through
 * SecurityService and PersonSearchService, read the customer from the settings provider, and call
 * GetTokens. GetTokens asks the proxy to create the meeting and then fetches a second token. The
 * activity path also builds a join link from the meet server setting.
 */
using Dalnetix.Social.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Social.Service.Contract.Dto;
using Dalnetix.Social.Service.Settings;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Social.Service.Contract.Proxy;
using AActDto = Dalnetix.ActivityCR.Service.Contract.Dto.ActivityDto;

namespace Dalnetix.Social.Service
{
    public class VirtualRepService : IVirtualRepService
    {
        public IPersonSearchService PersonSearchService { get; set; }

        public IManageActivityService ManageActivityService { get; set; }

        public ISecurityService SecurityService { get; set; }

        public VirtualRepSettingsProvider Settings { get; set; }

        public ITwilioProxy TwilioProxy { get; set; }
        
        public async Task<VirtualMeetDto> CreateMeetForActivity(Guid activity, CancellationToken ct)
        {
            // Only the activity lookup is awaited; the rest of the method runs synchronously.
            var act = await ManageActivityService.GetActivityDetailAsync(activity, false, ct).ConfigureAwait(false);
            // The activity id is the default identity and is replaced only when the activity has
            // no targets.
            var identity = activity.ToString();
            var user = SecurityService.CurrentUser;
            var rep = PersonSearchService.GetPersonDetail(user.PersonId);
            var repname = rep.SortName;
            var customer = Settings.Settings.Customer;
            IList<string> participants = null;
            // With targets, each target's subject name becomes a participant and the meeting is
            // created as a conference. Without targets, participants stays null, which GetTokens
            // turns into a plain meet.
            if (act.Targets != null && act.Targets.Count > 0)
            {
                participants = new List<string>();
                foreach (var t in act.Targets)
                {
                    participants.Add(t.SubjectName);
                }
            }
            else
            {
                var idents = act.SubjectName?.Trim();
                // A missing or blank subject name falls back to Host.
                idents = string.IsNullOrEmpty(idents) ? "Host" : idents;
                identity = idents;
            }
            // Local current time; GetTokens adds one day, so the meeting stays valid until this
            // time tomorrow.
            DateTime? date = DateTime.Now;
            var res = this.GetTokens(repname, identity, participants, customer, date);
            // The room name is URL-escaped as the meetcode value; for example, room "a b" appends
            // /meet?meetcode=a%20b to MeetServer.
            res.Link = Settings.Settings.MeetServer + $"/meet?meetcode={Uri.EscapeDataString(res.Room)}";
            return res;
        }

        /// <summary>
        /// When validto is null no expiry is sent. The meeting is created first, then a second
        /// token is requested for its room with the rep identity and customer. The meeting's own
        /// token is labelled Rep and the second token Contact.
        /// </summary>
        private VirtualMeetDto GetTokens(string repidentity, string identity, IList<string> participants, string customer, DateTime? validto = null)
        {
            string guestToken = null;
            CreateMeetResult meet = null;
            if (validto != null)
            {
                validto = validto?.AddDays(1);
            }
            // The meeting type depends only on participants: null gives MeetType.Meet, and any
            // list, even an empty one, gives Conference.
            var req = new CreateMeetQuery() { Customer = customer, Identity = identity, Participants = participants, Type = participants == null ? MeetType.Meet : MeetType.Conference, ValidTo = validto };
            // The rep name also travels in Data under the key rep, separately from Identity.
            req.Data["rep"] = repidentity;
            meet = TwilioProxy.Meet(req);
            guestToken = TwilioProxy.Get(meet.Room, repidentity, customer);
            if (meet != null)
            {
                var dto = new VirtualMeetDto();
                var repToken = new VirtualMeetTokenDto(meet.Token, VirtualMeetTokenDto.ParticipantType.Rep);
                var guestGen = new VirtualMeetTokenDto(guestToken, VirtualMeetTokenDto.ParticipantType.Contact);
                dto.Tokens.Add(repToken);
                dto.Tokens.Add(guestGen);
                dto.Room = meet.Room;
                dto.Hash = meet.MeetCode;
                dto.IsOK = true;
                return dto;
            }
            return new VirtualMeetDto();
        }

        /// <summary>
        /// Starts a one-to-one meeting with a contact, sending no participants list and no expiry
        /// date. The contact's trimmed sort name, or Host if it is blank, is used as the identity.
        /// </summary>
        public VirtualMeetDto CreateMeetForContanct(Guid person)
        {
            var contact = PersonSearchService.GetPersonDetail(person);
            var user = SecurityService.CurrentUser;
            var rep = PersonSearchService.GetPersonDetail(user.PersonId);
            var repname = rep.SortName;
            // Trimming writes back into the fetched contact DTO.
            contact.SortName = contact.SortName?.Trim();
            var participant = string.IsNullOrEmpty(contact.SortName) ? "Host" : contact.SortName;
            var customer = Settings.Settings.Customer;
            return GetTokens(repname, participant, null, customer);
        }
    }
}
