using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;

/// <summary>
/// Describes which org units and users are offered by the selection tree.
/// </summary>
public sealed record UserTreeFilter(
    bool ShowInactiveUsers,
    bool ShowInactiveOrgUnits,
    ISet<Guid> AllowedUserIds,
    DateTime Date);
