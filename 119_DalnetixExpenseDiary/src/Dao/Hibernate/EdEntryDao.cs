/*
 * Builds NHibernate criteria queries over diary entries: a filtered, paged search, the next
 * running number per entry type within a diary, and the full active list for one diary. Each query
 * starts from the base DAO's session and keeps only active entries, and entry-type filters match
 * the type key by prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class EdEntryDao : HibernateDao<EdEntry>, IEdEntryDao
    {      
        public PagedDataDto<EdEntry> SearchWithPaging(Guid? ownerid, Guid? targetid, Guid? periodid, DateTime? datefrom, DateTime? dateto, 
            int pageindex, int pagesize, string sortingColumn, SortDirection sortDirection, string type = "")
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdEntry>();

            ret.Add(Restrictions.Where<EdEntry>(x => x.Flag == Core.Domain.ObjectState.Active));

            // Owner and period filters go on this Diary subcriteria, which is an inner join, so
            // entries without a diary drop out even when both filters are null.
            ICriteria diary = ret.CreateCriteria("Diary");

            if(ownerid != null)
            {
                diary.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Owner.Id == ownerid));
            }

            if (periodid != null)
            {
                diary.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Period.Id == periodid));
            }

            if (datefrom != null)
            {
                // Both bounds are inclusive and use only the date part, e.g. a datefrom of 5 March
                // 14:30 becomes 5 March 00:00.
                ret.Add(Restrictions.Where<EdEntry>(x => x.Date >= datefrom.Value.Date));
            }

            if (dateto != null)
            {
                ret.Add(Restrictions.Where<EdEntry>(x => x.Date <= dateto.Value.Date));
            }

            // An empty type means no type filter, and a value such as "EX" matches every key
            // starting with EX.
            if (type != "")
            {
                ret.CreateCriteria("EdEntryType").Add(Restrictions.On<DramerexType>(x => x.Key).IsLike(type, MatchMode.Start));
            }

            if (targetid != null)
            {
                // Only entries with at least one active target row pointing at targetid are kept.
                ICriteria targetscrt = ret.CreateCriteria("Targets");

                targetscrt.Add(Restrictions.Where<EdEntryTarget>(x => x.Flag == ObjectState.Active && x.Target == targetid.Value));
            }           

            return GetPagedData(pageindex, pagesize, sortingColumn, sortDirection, ref ret, ref ret);
        }

        /// <summary>
        /// Loads every active entry of the diary whose type key starts with type and returns the
        /// highest No plus one, so numbers 1, 2 and 5 give 6, and no matching entry gives 1.
        /// </summary>
        public int GetEntryNo(System.Guid ediaryid, string type = "EXP" )
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdEntry>();

            ret.Add(Restrictions.Where<EdEntry>(x => x.Flag == Core.Domain.ObjectState.Active));
            ret.Add(Restrictions.Where<EdEntry>(x => x.Diary.Id == ediaryid));

            ret.CreateCriteria("EdEntryType").Add(Restrictions.On<DramerexType>(x => x.Key).IsLike(type, MatchMode.Start));

            IList<EdEntry> tmp = ret.List<EdEntry>();

            if (!tmp.Any())
                return 1;

            return tmp.Select(x => x.No).Max() + 1;
        }

        public IList<EdEntry> DiaryEntryList(Guid diary, string type = "")
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdEntry>();

            ret.Add(Restrictions.Where<EdEntry>(x => x.Flag == Core.Domain.ObjectState.Active));
            ret.Add(Restrictions.Where<EdEntry>(x => x.Diary.Id == diary));

            if(type != "")
                ret.CreateCriteria("EdEntryType").Add(Restrictions.On<DramerexType>(x => x.Key).IsLike(type, MatchMode.Start));

            return ret.List<EdEntry>();
        }
    }
}
