/*
 * Announcement options of a customer search: whether to include announcements, only unread ones,
 * and which announcement ids to match.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class CustomerAnnouncementSearchDto
    {
        public bool SearchWithAnnouncements { get; set; }
        public bool OnlyWithUnreadAnnouncements { get; set; }
        public List<Guid> SelectedAnnouncementIds { get; set; }
    }
}
