using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Social.Service.Contract.Dto;
using System;

namespace Dalnetix.Social.Service.Contract
{

    /// <summary>
    /// Handles virtual rep meetings using links provided by twilio and jitsi
    /// </summary>
    public interface IVirtualRepService
    {
        /// <summary>
        /// Creates a meeting for one person, synchronously and with no cancellation.
        /// </summary>
        VirtualMeetDto CreateMeetForContanct(Guid person);

        /// <summary>
        /// The async variant for an activity, which can be cancelled through ct.
        /// </summary>
        Task<VirtualMeetDto> CreateMeetForActivity(Guid activity, CancellationToken ct);
    }
}
