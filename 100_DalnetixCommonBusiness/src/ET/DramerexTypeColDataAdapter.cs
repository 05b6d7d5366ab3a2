/*
 * Exposes the dramerex types of one group as a cached DramerexTypeDto collection that can also
 * grow. GetDataIm loads the group, optionally keeps only AllowedKeys, and caches the list under
 * GroupKey. Add stores a new type in the group when its key is not yet used there. It then removes
 * the cache entry so the next read reloads from the DAO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Core.Messaging;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
    public class DramerexTypeColDataAdapter: ICollectionGroupAdapter<DramerexTypeDto>
    {
        public IDramerexTypeDao DramerexTypeDao { get; set; }
        public IDramerexTypeGroupDao DramerexTypeGroupDao { get; set; }

        public IEnumerationTableCache Cache { get; set; }

        public string GroupKey { get; set; }

        public IList<string> AllowedKeys { get; set; }
        public IMessageBusManager MessageBusManager { get; set; }

        [Transaction(ReadOnly = true)]
        public IList<DramerexTypeDto> GetDataIm()
        {
            // The cache entry is always named by GroupKey, so AllowedKeys filtering is fixed at
            // first load.
            var list =  this.Cache.Get<List<DramerexTypeDto>>(this.GroupKey);
            if (list == null)
            {
                IList<DramerexType> dramerexTypes = this.DramerexTypeDao.FindByGroupKey(this.GroupKey);
                AssertUtils.ArgumentNotNull(dramerexTypes, "beitype group");

                if (this.AllowedKeys != null)
                {
                    dramerexTypes = dramerexTypes.Where(x => this.AllowedKeys.Contains(x.Key)).ToList();
                }

                list = dramerexTypes.Select(x => x.CreateDto()).ToList();
                this.Cache.Add(list, this.GroupKey);
            }

            return list;
        }

        private void InvalidateCache()
        {
            this.Cache.Remove(this.GroupKey);
        }

        #region Implementation of ICollectionAdapter<DramerexTypeDto>

        [Transaction]
        public bool Add(DramerexTypeDto item)
        {
            // First throws when no group has GroupKey; both DAO lists are loaded in full for this
            // check.
            var g = this.DramerexTypeGroupDao.List().First(x => x.Key == this.GroupKey);
            // An item whose key already exists in the group is skipped silently, and Add still
            // returns true.
            if (!this.DramerexTypeDao.List().Any(x => x.DramerexTypeGroup.Id == g.Id && x.Key == item.Key))
            {
                var bi = new DramerexType();

                bi.DramerexTypeGroup = g;

                bi.Name = item.Name;
                bi.Key = item.Key;
                bi.Sorder = item.Sorder;
                bi.Origin = ObjectOrigin.WEB;
                this.DramerexTypeDao.Save(bi);
            }

            // The cache is cleared even when nothing was saved.
            this.InvalidateCache();
            return true;
        }
        

        public bool Remove(DramerexTypeDto item)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Implementation of IEnumerationDataAdapter

        public IEnumerable<DramerexTypeDto> GetData()
        {
            // ToArray returns a new array, so callers cannot change the cached list itself.
            return this.GetDataIm().ToArray();
        }

        #endregion
    }
}
