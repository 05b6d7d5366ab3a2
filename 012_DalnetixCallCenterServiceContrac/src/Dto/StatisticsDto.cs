/*
 * Aggregate for external reporting: operators, past calls and calls in progress.
 */
using System.Collections.Generic;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class StatisticsDto
    {
        public List<ConsumerDto> Consumers { get; set; }

        public List<CallDto> CallHistory { get; set; }

        public List<CallDto> CurrentCalls { get; set; }
    }
}
