using System;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract;

/// <summary>
/// Planning contract; currently only provides target-group capacity.
/// </summary>
public interface IPlanningService
{
    #region Get

    /// <summary>
    /// Provides capacity from TGs in that period and for given user 
    /// </summary>
    /// <param name="tgid">TargetGroup Id</param>
    /// <param name="userid">User identifier</param>
    TargetGroupCapacityDto GetTargetGroupCapacity(Guid? tgid, Guid? userid);

    #endregion
}
