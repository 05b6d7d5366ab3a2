/*
 * Note content in plain and RTF text, with owner, type and state keys, dates and sending details.
 * It adds read-only short-date strings for the add and change dates.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class NoteDto : Dalnetix.Core.Dto.ObjectWithExtIdDto
    {
        public string Caption { get; set; }
        public string TextPlain { get; set; }
        public string TextRtf { get; set; }
        public PersonSimpleDto Owner { get; set; }
        public System.Guid OwnerUserId { get; set; }
        public bool IsEditable { get; set; }
        public object flag { get; set; }
        public DateTime AddDate { get; set; }
        public DateTime Changedate { get; set; }
        public DramerexTypeDto NoteType { get; set; }
        public string NoteTypeKey { get; set; }
        public string NoteStateKey { get; set; }
        public DateTime SentDate { get; set; }
        public string SentTo { get; set; }

        /// <summary>
        /// Uses the current culture's short date pattern ("d") and drops the time. An unset AddDate
        /// gives the date of DateTime.MinValue.
        /// </summary>
        public string AdddateString
        {
            get { return this.AddDate.ToString("d"); }
        }
        public string ChangedateString
        {
            get { return this.Changedate.ToString("d"); }
        }
    }
}
