using System;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract;

/// <summary>
/// Capacity source keyed by period, unlike IPlanningService which takes a target group id.
/// </summary>
public interface ITGCapacityProvider
{
    /// <summary>
    /// Returns capacity defined by target groups for given period and user
    /// </summary>
    /// <param name="periodid">Period identifier</param>
    /// <param name="userid">User identifier</param>
    TargetGroupCapacityDto GetCapacity(Guid periodid, Guid userid);
}
