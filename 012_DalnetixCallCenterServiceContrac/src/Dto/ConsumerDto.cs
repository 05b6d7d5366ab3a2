/*
 * Reporting snapshot of one operator: identity, current state, past calls and assigned extensions.
 */
using Dalnetix.CallCenter.Service.Contract.ET;
using System;
using System.Collections.Generic;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class ConsumerDto
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public ConsumerStateEnum State { get; set; }
        /// <summary>
        /// Nothing here creates these lists, so either may be null.
        /// </summary>
        public List<CallDto> CallHistory { get; set; }
        public List<ExtensionDto> Extensions { get; set; }
    }
}
