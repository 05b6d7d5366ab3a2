/*
 * Describes a virtual meeting as IVirtualRepService returns it: a room, a link, a hash, status
 * fields and one token per participant. Each token is tagged as belonging to the rep or to the
 * contact.
 */
using System.Collections.Generic;
namespace Dalnetix.Social.Service.Contract.Dto
{
    public class VirtualMeetDto
    {
        public VirtualMeetDto()
        {
            // Tokens starts as an empty list, so callers can add to it without a null check.
            Tokens = new List<VirtualMeetTokenDto>();
        }

        public string Room { get; set; }
        public string Link { get; set; }

        public IList<VirtualMeetTokenDto> Tokens { get; set; }
        public string Hash { get; set; }
        public bool IsOK { get; set; }
        public string Message { get; set; }
    }

    public class VirtualMeetTokenDto
    {
        /// <summary>
        /// Leaves Participant at Rep, the enum's zero value, and leaves Token null.
        /// </summary>
        public VirtualMeetTokenDto()
        {
        }

        public VirtualMeetTokenDto(string token, ParticipantType participant)
        {
            Token = token;
            Participant = participant;
        }

        public enum ParticipantType
        {
            Rep,
            Contact
        }

        public ParticipantType Participant { get; set; }
        public string Token { get; set; }
    }
    }
