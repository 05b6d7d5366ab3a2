/*
 * Number and display text of a call party, with direction and completion flags and pickup and
 * finish times.
 */
using System;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class CallerDto
    {
        public string Number { get; set; }
        public string DisplayText { get; set; }
        public bool Incomming { get; set; }
        public bool Finished { get; set; }
        public DateTime PickupTime { get; set; }
        public DateTime FinishTime { get; set; }
    }
}
