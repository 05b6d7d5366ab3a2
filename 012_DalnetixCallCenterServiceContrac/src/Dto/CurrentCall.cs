/*
 * Record of a call in progress: the caller is fixed at construction, and timestamps are filled in
 * at pickup and hang-up.
 */
using System;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class CurrentCall
    {
        public CurrentCall(CallerDto callerId)
        {
            CallerId = callerId;
            // Local clock time; ResetStart is the only other way to change it.
            Started = DateTime.Now;
            IsOutgoing = false;
        }

        public Guid CallId { get; set; }

        public ConsumerInfo Consumer { get; set; }

        public ExtensionDto Extension { get; set; }

        public CallerDto CallerId { get; private set; }


        public DateTime Started { get; private set; }

        public void ResetStart()
        {
            Started = DateTime.Now;
        }

        public DateTime PickedUp { get; set; }

        public DateTime HangedUp { get; set; }

        public bool IsHangedUpByCaller { get; set; }

        public bool IsOutgoing { get; set; }

        public bool IsMissed
        {
            // PickedUp stays at DateTime.MinValue until assigned, so a call never picked up counts
            // as missed.
            get { return PickedUp == DateTime.MinValue; }
        }
    }
}
