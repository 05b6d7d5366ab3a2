/*
 * Builds the list of activity type details from the entries of one type group, merging each with
 * the stored activity type detail that has the same Id. GetData reads all stored details through
 * ActivityTypeDetailDao and the group entries through DramerexTypeDao. It filters the group
 * entries by the optional allowed and disabled key lists. The result follows the order of the
 * filtered group entries, so stored details with no matching group entry are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.EnumerationTables;
using Spring.Util;

namespace Dalnetix.ActivityCR.Service.ET
{
    public class ActivityTypeDetailsEnumDataAdapter : IEnumerationDataAdapter<ActivityTypeDetailDto>
    {
        /// <summary>
        /// beitype dao
        /// </summary>
        public IDramerexTypeDao DramerexTypeDao { get; set; }
        /// <summary>
        /// activity type detail dao
        /// </summary>
        public IActivityTypeDetailDao ActivityTypeDetailDao { get; set; }
        /// <summary>
        /// the key for beitypes that will be activity types
        /// </summary>
        public string GroupKey { get; set; }
        /// <summary>
        /// allowed keys
        /// </summary>
        public IList<string> AllowedKeys { get; set; }
        /// <summary>
        /// disabled keys
        /// </summary>
        public IList<string> DisabledKeys { get; set; }

        public IEnumerable<ActivityTypeDetailDto> GetData()
        {
            var ats = ActivityTypeDetailDao.List(true);

            var list =
                ats.Select(x => x.CreateDto()).
                ToList();

            var beitypes = DramerexTypeDao.FindByGroupKey(GroupKey);
            // A null result for the group fails here, before any filtering or mapping.
            AssertUtils.ArgumentNotNull(beitypes, "beitype group");

            // A null AllowedKeys skips this filter, but an empty list removes every entry.
            if (AllowedKeys != null)
            {
                beitypes = beitypes.Where(x => AllowedKeys.Contains(x.Key)).ToList();
            }
            if (DisabledKeys != null)
            {
                // The disabled filter runs after the allowed one, so a key in both lists is
                // excluded.
                beitypes = beitypes.Where(x => !DisabledKeys.Contains(x.Key)).ToList();
            }

            var datalist = beitypes.
                Select(x => x.CreateActivityTypeDetailDto()).
                ToList();
            
            
            for (int i = 0; i < datalist.Count; i++)
            {
                var act = datalist[i];
                // Only the first stored detail with the same Id is used; if none exists, the
                // group-derived DTO stays in the list unchanged.
                var ret = list.FirstOrDefault(x => x.Id == act.Id);
                if (ret != null)
                {
                    ret.Populate(act);
                    // The stored detail object, after Populate is called with the group-derived
                    // one, takes that one's place at the same index.
                    datalist[i] = ret;
                }
            }


            return datalist;
        }
    }
}
