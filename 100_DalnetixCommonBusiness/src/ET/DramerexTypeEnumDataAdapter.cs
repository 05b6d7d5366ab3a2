/*
 * Serves the dramerex types of one group as cached DramerexTypeDto items, filtered by a
 * per-cache-name rule from ETFiltersSettings. On a cache miss it applies the rule's mode, then the
 * optional LikeKey prefix, and stores the list under CacheName or GroupKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.EnumerationTables;
using Serilog;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
    /// <summary>
    /// Like the base adapter but filtered by ETFiltersSettings looked up by cache name, producing
    /// full DramerexTypeDto items.
    /// </summary>
    public class DramerexTypeEnumDataAdapter : IEnumerationDataGroupAdapter<DramerexTypeDto>
    {
        #region Properties

        private static readonly ILogger Log = Serilog.Log.ForContext<DramerexTypeEnumDataAdapter>();
        public IDramerexTypeDao DramerexTypeDao { get; set; }

        #region Implementation of IEnumerationTableAdapter

        public IEnumerationTableCache Cache { get; set; }

        public string CacheName { get; set; }

        #endregion

        #region Implementation of IEnumerationDataGroupAdapter

        public string GroupKey { get; set; }

        public ETFiltersSettingsProvider ETFiltersSettings { get; set; }

        public string LikeKey { get; set; }
        
        #endregion

        #endregion
        
        #region Implementation of IEnumerationDataGroupAdapter

        public virtual IList<DramerexTypeDto> GetDataIm()
        {
            // Settings are read on every call, but they only matter on a cache miss.
            ETFiltersSettings settings = null;
            if (this.ETFiltersSettings != null)
            {
                settings = this.ETFiltersSettings.Settings;
            }
            
            IList<DramerexTypeDto> list = this.Cache.Get<List<DramerexTypeDto>>(this.GetCacheName());
            if (list == null)
            {
                IEnumerable<DramerexType> dramerexTypes = this.DramerexTypeDao.FindByGroupKey(this.GroupKey);
                AssertUtils.ArgumentNotNull(dramerexTypes, "beitype group");

                // The filter is looked up by the cache name, not by GroupKey, so two adapters over
                // one group can filter differently.
                if (settings != null && settings.Filters.TryGetValue(this.GetCacheName(), out var f))
                {
                    switch (f.Mode)
                    {
                        // Default mode only logs and leaves the items unfiltered.
                        case ETFilterMode.Default:
                            Log.Information("Not supported Default filter mode for entity {0}. Should be replace earlier during load by default setting", this.GroupKey); break;
                        case ETFilterMode.AllowedKeys:
                            // Where is lazy; f.Keys is evaluated when ToList runs below.
                            dramerexTypes = dramerexTypes.Where(x => f.Keys.Contains(x.Key));
                            break;
                        case ETFilterMode.DeniedKeys:
                            dramerexTypes = dramerexTypes.Where(x => !f.Keys.Contains(x.Key));
                            break;
                        case ETFilterMode.NoFilter: { break; }
                        // A mode value outside the handled ones throws, and nothing is cached.
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // The prefix filter follows the mode filter; for example, DeniedKeys {"X1"} with
                // LikeKey "X" over X1, X2 and Y1 leaves X2.
                if (this.LikeKey != null)
                {
                    dramerexTypes = dramerexTypes.Where(x => x.Key.StartsWith(this.LikeKey));
                }
                
                list = dramerexTypes.Select(x => x.CreateDto()).ToList();
                this.Cache.Add(list, this.GetCacheName());
            }

            return list;
        }

        protected string GetCacheName()
        {
            return this.CacheName ?? this.GroupKey;
        }
        #endregion

        #region Implementation of IEnumerationDataAdapter

        public IEnumerable<DramerexTypeDto> GetData()
        {
            return this.GetDataIm();
        }

        #endregion
    }

}
