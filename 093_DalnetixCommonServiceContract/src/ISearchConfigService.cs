/*
 * Contract for stored search configurations: get one by id, list them by target or by org units
 * and type at an optional date, save them, and delete them with a bool result.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Service.Contract;

public interface ISearchConfigService
{
    SearchConfigBase GetSearchConfig(Guid id);
    IList<SearchConfigBase> ListSearchConfigs(Guid targetid, Guid type, DateTime? dateTime = null);
    IList<SearchConfigBase> ListSearchConfigsByOrgUnit(IEnumerable<Guid> orgunitids, Guid type, DateTime? dateTime = null);
    SearchConfigBase SaveConfig(SearchConfigBase config);
    bool DeleteConfig(Guid id);
}
