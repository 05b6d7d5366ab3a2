/*
 * Carries an optional note Guid and a type string.
 */
using System;

namespace WebClient.Mobile.Queries.Note
{
    public class SearchNoteQuery
    {
        public Guid? id { get; set; }
        public string type { get; set; }
    }
}
