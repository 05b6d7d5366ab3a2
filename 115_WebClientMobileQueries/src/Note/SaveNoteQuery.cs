/*
 * Carries a note's caption, plain text, type and target; id is nullable, while targetId is a
 * required Guid.
 */
using System;

namespace WebClient.Mobile.Queries.Note
{
    public class SaveNoteQuery
    {
        public Guid? id { get; set; }
        public string type { get; set; }
        public Guid targetId { get; set; }
        public string caption { get; set; }
        public string textPlain { get; set; }
    }
}
