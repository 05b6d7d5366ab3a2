/*
 * Stores and reads keyed string values per owner GUID, always limited to rows whose Flag is
 * active. SetData reads through GetData first and saves only when it creates a row or changes the
 * stored value.
 */
using System;

using NHibernate.Criterion;

using Dalnetix.Core.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ExtraDataDao : HibernateDao<ExtraData>, IExtraDataDao
    {
        public ExtraData GetCurrentTransactionNumber(Guid owner)
        {
            // Uses a fixed key for the owner's transaction number record; this only reads the
            // value and does not advance it.
            return this.GetData(owner, "WH_TRANS_ID");
        }

        public virtual ExtraData GetData(Guid owner, string key)
        {
            return DoGetSession().CreateCriteria<ExtraData>()
                .Add(Restrictions.Eq("Flag", ObjectState.Active))
                .Add(Restrictions.Where<ExtraData>(x => x.Owner == owner))
                .Add(Restrictions.Where<ExtraData>(x => x.Key == key)).UniqueResult<ExtraData>();
        }

        public virtual ExtraData GetLatestData(Guid owner, string key)
        {
            return DoGetSession().CreateCriteria<ExtraData>()
                .Add(Restrictions.Eq("Flag", ObjectState.Active))
                .Add(Restrictions.Where<ExtraData>(x => x.Owner == owner))
                .Add(Restrictions.Where<ExtraData>(x => x.Key == key))
                 .AddOrder(Order.Desc("Changedate"))
                  .SetMaxResults(1)
                .UniqueResult<ExtraData>();
        }

        /// <summary>
        /// Matches the key across all owners, so it expects at most one active row with that key
        /// overall.
        /// </summary>
        public virtual ExtraData GetData(string key)
        {
            return DoGetSession().CreateCriteria<ExtraData>()
                .Add(Restrictions.Eq("Flag", ObjectState.Active))
                .Add(Restrictions.Where<ExtraData>(x => x.Key == key)).UniqueResult<ExtraData>();
        }

        public virtual void SetData(Guid owner, string key, string value)
        {
            ExtraData data = this.GetData(owner, key);
            if (data == null)
            {
                data = new ExtraData
                {
                    Owner = owner,
                    Key = key,
                    Data = value
                };
            }
            else
            {
                // An equal value returns early, skipping the save and any write it would cause.
                if (data.Data == value)
                    return;

                data.Data = value;
            }

            this.Save(data);
        }
    }
}
