/*
 * Paged, sorted note listing for one target and type; page is a plain int that defaults to 0.
 */
using System;

namespace WebClient.Mobile.Queries.Note
{
    public class NoteSearchListQuery
    {
        public Guid targetid { get; set; }
        public string type { get; set; }
        public int page { get; set; }
        public string sortcolumn { get; set; }
    }
}
