/*
 * A dictionary that keeps its main values under fixed lowercase keys. The same state can be read
 * through typed properties or passed on as plain key/value pairs. The constructor fills every key
 * before any getter runs. LastClosedDay is an ordinary auto-property and is not stored in the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class DaySummaryContextDto : Dictionary<string, object>
    {
        public DaySummaryContextDto(DateTime date, Guid userid, bool detail)
        {
            this.Result = new List<KeyTypedValueDto>();
            this.Summary = new DaySummaryDetailDto();
            this.WayPoints = new WayPointCollection();

            // Summary.Properties and Result point to the same list, so entries added to Result
            // show up in the summary. Assigning a new list through Result later does not update
            // Summary.Properties.
            this.Summary.Properties = this.Result;
            this.Summary.Day = date;
            this.CurrentDate = date;
            this.UserId = userid;
            this.Detail = detail;
        }

        public Guid UserId
        {
            // This getter and the others below cast the stored object directly. They throw if the
            // key has been removed or now holds a value of another type.
            get { return (Guid)this["userid"]; }
            set { this["userid"] = value; }
        }

        public DateTime CurrentDate
        {
            get { return (DateTime)this["currentdate"]; }
            set { this["currentdate"] = value; }
        }

        public bool Detail
        {
            get { return (bool)this["detail"]; }
            set { this["detail"] = value; }
        }

        public List<KeyTypedValueDto> Result
        {
            get { return (List<KeyTypedValueDto>)this["result"]; }
            set { this["result"] = value; }
        }

        public virtual DaySummaryDetailDto Summary
        {
            get { return (DaySummaryDetailDto)this["summary"]; }
            set { this["summary"] = value; }
        }

        public virtual WayPointCollection WayPoints
        {
            get { return (WayPointCollection)this["wpoints"]; }
            set { this["wpoints"] = value; }
        }

        public DateTime? LastClosedDay { get; set; }
    }
}
