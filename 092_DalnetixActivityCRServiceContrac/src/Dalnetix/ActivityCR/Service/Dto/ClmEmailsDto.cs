/*
 * Holds one selectable email recipient: an optional subject id and name, an address, and a
 * default-selection flag.
 */
using System;

namespace Dalnetix.ActivityCR.Service.Dto
{
    public class ClmEmailsDto
    {
        public Guid? SubjectId { get; set; }

        public string? SubjectName { get; set; }

        public string? Email { get; set; }

        public bool SelectByDefault { get; set; }
    }
}
