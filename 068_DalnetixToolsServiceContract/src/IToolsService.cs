/*
 * Declares a search returning target ids for a user, geo ids and an optional target group.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Tools.Service.Contract
{
    public interface IToolsService
    {
        List<Guid> SearchTargets(Guid userid, List<Guid> geo, Guid? targetgroup, bool tgOnly,string type = null);
    }
}
