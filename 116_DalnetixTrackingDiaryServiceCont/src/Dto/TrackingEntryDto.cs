/*
 * Describes one diary entry for a date: its field values, the diary it belongs to, and whether it
 * may be edited.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.Dto
{
    using System;
    using System.Collections.Generic;
    using Dalnetix.Core.Dto;

    public class TrackingEntryDto : ObjectWithIdDto
    {
        public virtual DateTime Date { get; set; }
        public virtual IList<TDFieldDto> Values { get; set; }
        public virtual TrackingDiaryDto Diary { get; set; }
        public virtual bool IsEditable { get; set; } 
    }
}
