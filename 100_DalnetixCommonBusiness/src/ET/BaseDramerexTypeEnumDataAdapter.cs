/*
 * Serves the dramerex types of one group as OrderedKeyNameDto items, loaded once and kept in the
 * enumeration cache. On a miss it loads the group through the DAO, applies the optional
 * AllowedKeys and LikeKey filters, and caches the result. The cache entry is named by CacheName,
 * or by GroupKey when CacheName is null.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
    public class BaseDramerexTypeEnumDataAdapter : IEnumerationDataGroupAdapter<OrderedKeyNameDto>
    {
        #region Properties

        public IDramerexTypeDao DramerexTypeDao { get; set; }

        #region Implementation of IEnumerationTableAdapter

        public IEnumerationTableCache Cache { get; set; }

        public string CacheName { get; set; }

        #endregion

        #region Implementation of IEnumerationDataGroupAdapter

        public string GroupKey { get; set; }

        public IList<string> AllowedKeys { get; set; }

        public string LikeKey { get; set; }
        
        #endregion

        #endregion
        
        #region Implementation of IEnumerationDataGroupAdapter

        public virtual IList<OrderedKeyNameDto> GetDataIm()
        {
            // The list is stored as a List, so it is read back with that type.
            IList<OrderedKeyNameDto> list = this.Cache.Get<List<OrderedKeyNameDto>>(this.GetCacheName());
            if (list == null)
            {
                IList<DramerexType> dramerexTypes = this.DramerexTypeDao.FindByGroupKey(this.GroupKey);
                // A null result from the DAO throws instead of caching nothing.
                AssertUtils.ArgumentNotNull(dramerexTypes, "beitype group");

                if (this.AllowedKeys != null)
                {
                    // Both filters apply in turn; for example, AllowedKeys {"A1","B1"} with
                    // LikeKey "A" leaves only "A1".
                    dramerexTypes = dramerexTypes.Where(x => this.AllowedKeys.Contains(x.Key)).ToList();
                }

                if (this.LikeKey != null)
                {
                    dramerexTypes = dramerexTypes.Where(x => x.Key.StartsWith(this.LikeKey)).ToList();
                }
                
                list = dramerexTypes.Select(x => x.CreateBaseDto()).ToList();
                // Later changes to the filter properties take effect only after this cache entry
                // is removed.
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

        public IEnumerable<OrderedKeyNameDto> GetData()
        {
            return this.GetDataIm();
        }

        #endregion
    }

}
