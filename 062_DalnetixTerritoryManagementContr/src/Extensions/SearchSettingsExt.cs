/*
 * Works out a per-user flag from Guid-keyed entries: the Guid.Empty entry gives the default, and
 * when org-unit keys exist, the user's org units as of today, read from the PersonOrgUnits table,
 * select the value instead.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TerritoryManagement.Contract.Extensions
{
    public static class SearchSettingsExt
    {
        public static bool EvaluateForUser(this List<KeyValuePair<Guid, bool>> disabledSectionConfig, Guid userId)
        {
            if (disabledSectionConfig == null)
                return false;

            bool retVal = disabledSectionConfig.FirstOrDefault(x => x.Key == Guid.Empty).Value;

            if (disabledSectionConfig.Count(x => x.Key != Guid.Empty) > 0)
            {
                IList<PersonOrgUnitDto> poUnit = ((AbstractDictionaryTable<PersonOrgUnitKey, IList<PersonOrgUnitDto>>)PersonOrgUnits.ET)[new PersonOrgUnitKey {UserId = userId, Date = DateTime.Today}];
                IList<Guid> perou = poUnit.Select(x => x.OrgUnitId).ToList();
                // The first matching entry wins; when none of the user's org units match, the
                // default pair gives false and the Guid.Empty value is dropped, e.g.
                // [(Empty,true),(A,false)] for a user only in org unit B returns false.
                retVal = disabledSectionConfig.FirstOrDefault(x => perou.Contains(x.Key)).Value;
            }

            return retVal;
        }
    }
}
