/*
 * List row for a linked patient: its id, a link id, a workplace id, a display name, address lines
 * and an edit flag.
 */
using System;

namespace WebClient.Mobile.Models.Contact
{
    public class LinkedPatientListItemModel
    {
        public Guid Id { get; set; }
        public Guid LinkId { get; set; }
        public Guid WorkplaceId { get; set; }
        public string PrintName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressCity { get; set; }
        public bool CanEdit { get; set; }
    }
}
