/*
 * Carries one stored field value for an entry, as text and as an optional decimal. The entry id is
 * sent in both EntryId and the obsolete Entry so that clients reading either property get it.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.Dto
{
    using Dalnetix.Core.Dto;
    using System;

    public class TrackingValueDto : OrderedKeyNameDto
    {
        public Guid EntryId { get; set; }
        [Obsolete("Entry was replaced by EntryId in version 2022.2 so it's named properly (when all clients have min version 2022.2, this property can be removed)")]
        public Guid Entry { get; set; }
        public string Field { get; set; }
        public string Value { get; set; }
        public decimal? ValueDecimal { get; set; }
    }
}
