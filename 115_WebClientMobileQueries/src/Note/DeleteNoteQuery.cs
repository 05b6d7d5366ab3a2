/*
 * Identifies a note by Guid together with a type string.
 */
using System;

namespace WebClient.Mobile.Queries.Note
{
    public class DeleteNoteQuery
    {
        public Guid id { get; set; }
        public string type { get; set; }
    }
}
