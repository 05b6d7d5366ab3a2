/*
 * Keeps a bounded value history per contract, field and type: Save reads the rows from
 * GetHistoryItems and, once the field's count or age limit is passed, overwrites the oldest dated
 * row instead of inserting a new one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.Contract.Dao.Hibernate;

public class CoValueHistoryDao : HibernateDao<CoValueHistory>, ICoValueHistoryDao
{
    public IList<CoValueHistory> GetHistoryItems(Guid contractId, Guid filedId, Guid typeId)
    {
        return DoGetSession(true)
            .CreateCriteria<CoValueHistory>()
			.AddActiveFlag()
			.Add(Restrictions.Conjunction()
                .Add<CoValueHistory>(h => h.Field.Id == filedId)
                .Add<CoValueHistory>(h => h.Contract.Id == contractId)
                .Add<CoValueHistory>(h => h.Type.Id == typeId))
            .List<CoValueHistory>();
    }
	
	[Transaction]
    public override CoValueHistory Save(CoValueHistory entity)
    {
	    var maxItemCount = entity.Field.HistoryItemCount;
	    var maxTimeSpan = entity.Field.HistoryInMonths;

	    IList<CoValueHistory> historyItems = GetHistoryItems(entity.Contract.Id, entity.Field.Id, entity.Type.Id);
	    int itemCount = historyItems.Count;
	    // Undated rows count as MaxValue, so they never become the oldest; an empty history yields
	    // Now.
	    DateTime oldestEntryChangeDate = historyItems.Any() ? historyItems.Min(x => x.Changedate ?? DateTime.MaxValue) : DateTime.Now;

	    // A null HistoryItemCount means no count limit. For example, with a limit of 3 the oldest
	    // row is reused only once 4 rows already exist.
	    if (historyItems.Any(x => x.Changedate != null) && (itemCount > maxItemCount.GetValueOrDefault(Int32.MaxValue) || (maxTimeSpan.HasValue && (oldestEntryChangeDate.AddMonths(maxTimeSpan.Value)) < DateTime.Today)))
	    {
		    CoValueHistory itemToOverwrite = historyItems.Where(x => x.Changedate != null).OrderBy(x => x.Changedate.Value).First();
		    itemToOverwrite.Value = entity.Value;
		    itemToOverwrite.Label = entity.Label;
		    // Only Value and Label are copied, and the caller gets the reused row back, not
		    // entity.
		    return base.Save(itemToOverwrite);
	    }
	    
        return base.Save(entity);
    }
}
