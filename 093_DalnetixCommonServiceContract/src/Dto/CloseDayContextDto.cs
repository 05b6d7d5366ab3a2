/*
 * Holds the inputs and outcome of a close-day operation in a string-keyed dictionary, with typed
 * properties over fixed lowercase keys.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;
using static Dalnetix.Core.Dto.OperationResultDto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class CloseDayContextDto : Dictionary<string, object>
    {
        /// <summary>
        /// Only the "errors", "opresult" and "result" keys are set here, with the outcome starting
        /// as OK. Reading Audit, UserId or CurrentDate before assigning them throws
        /// KeyNotFoundException.
        /// </summary>
        public CloseDayContextDto()
        {
            ErrorMessages = new List<string>();
            OpResult = OpResult.OK;
            Result = new List<DaySummaryDto>();
        }

        public GeoAuditInfoDto Audit
        {
            // The "as" cast returns null for a stored value of another type, but a missing key
            // still throws.
            get => this["audit"] as GeoAuditInfoDto;
            set => this["audit"] = value;
        }
        
        public Guid UserId
        {
            get => (Guid)this["userid"];
            set => this["userid"] = value;
        }

        public DateTime CurrentDate
        {
            get => (DateTime)this["currentdate"];
            set => this["currentdate"] = value;
        }

        public List<DaySummaryDto> Result
        {
            get => (List<DaySummaryDto>)this["result"];
            set => this["result"] = value;
        }

        public virtual OpResult OpResult
        {
            get => (OpResult)this["opresult"];
            set => this["opresult"] = value;
        }

        /// <summary>
        /// This accessor is stored under the key "errors", not under a name matching the property.
        /// </summary>
        public virtual IList<string> ErrorMessages
        {
            get => (IList<string>)this["errors"];
            set => this["errors"] = value;
        }
    }
}
