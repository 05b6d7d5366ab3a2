/*
 * Live registration record for one operator, linking the security user, assigned extensions, call
 * state and a notification wait handle.
 */
using Dalnetix.CallCenter.Service.Contract.ET;
using Dalnetix.Security.Service.Contract.DTO;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class ConsumerInfo
    {
        public ConsumerInfo()
        {
            // Starts empty so extensions can be added without a null check.
            AssignedExtensions = new List<ExtensionDto>();
        }

        public ConsumerStateEnum State { get; set; }

        public UserDto User { get; set; }

        public List<ExtensionDto> AssignedExtensions { get; set; }

        public DateTime? LastRegister { get; set; }

        public DateTime LastCall { get; set; }

        /// <summary>
        /// An AutoResetEvent releases one waiting thread per Set, then resets itself.
        /// </summary>
        public AutoResetEvent NotifyEvent { get; set; }

        public CallStateEnum CurrentCallState { get; set; }
           
        public CallerDto CurrentCallerId { get; set; }

    }

}
