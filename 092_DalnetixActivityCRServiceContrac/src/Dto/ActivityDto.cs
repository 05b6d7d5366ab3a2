/*
 * Extends the simple activity record with detail data: rep status, kind of time range, geo unit,
 * specialization, contact information, state flags, attachments and the actions available for the
 * activity.
 */
using System;
using System.Collections.Generic;
using PRIVONOR.Core.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivityDto : ActivitySimpleDto
    {
        public virtual ActivityRepStatus Status { get; set; }

        public ActivityTimeRange TimeRangeType { get; set; }

        public virtual GeoUnitDto GeoUnit { get; set; }

        public virtual OrderedKeyNameWithExtIdDto Specialization { get; set; }

        public virtual ContactInformationDto ContactInformation { get; set; }

        public virtual ActivityStateDto State { get; set; }

        public virtual IList<AttachmentDto> Attachments { get; set; }

        public IList<ActionDto> AvailableActions { get; set; }

        /// <summary>
        /// Nullable, so an activity need not carry a contract id.
        /// </summary>
        public Guid? ContractId { get; set; }
    }
}
