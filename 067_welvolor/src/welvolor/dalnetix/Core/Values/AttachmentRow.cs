/*
 * Serializable row describing one attachment: its file path, several Guid links, a note, a
 * progress byte, a size string, and flags for new, changed and pending-delete state.
 */
using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public class AttachmentRow
    {
        public DateTime ChangeDate { get; set; }
        public string FilePath { get; set; }
        public string FileName
        {
            get
            {
                // Derived from FilePath with Path.GetFileName; a null FilePath gives null, and a
                // path ending in a separator gives an empty string.
                return System.IO.Path.GetFileName(FilePath);
            }
        }
        public Guid AttachmentId { get; set; }
        public Guid BinaryDataId { get; set; }
        public Guid StdQnrResultId { get; set; }
        public Guid UserId { get; set; }
        public string Note { get; set; }
        public byte Progress { get; set; }
        public bool IsNew { get; set; }
        public bool DataChanged { get; set; }
        public bool IsForDelete { get; set; }
        public bool? CanDelete { get; set; }
        public string FileSize { get; set; }

        /// <summary>
        /// Starts as an empty list so callers can add to Changes without a null check.
        /// </summary>
        public List<string> Changes { get; set; } = new List<string>();
    }
}
