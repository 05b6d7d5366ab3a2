/*
 * A generic data access object for BaseObject entities, built on Spring's HibernateDaoSupport with
 * transactions declared by attribute. Reads go through Find, List and Query, and List and Query
 * return only active rows by default. Writes go through Save or SaveAsync, which keep the stored
 * audit fields and flush at once; deletion is a soft delete that sets Flag to Deleted and saves.
 * Protected helpers let subclasses build search filters from a phrase, page and sort criteria
 * queries, and format IN lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Criterion;
using Spring.Data.NHibernate.Generic.Support;
using Spring.Transaction.Interceptor;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using Serilog;
using System.Diagnostics;
using NHibernate.Linq;

namespace Dalnetix.Core.Dao.Hibernate
{
    public class HibernateDao<T> : HibernateDaoSupport, IDao<T> where T : BaseObject
    {
        /// <summary>
        /// The context uses the open generic type's name, so every closed HibernateDao&lt;T&gt;
        /// logs under one SourceContext.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext("SourceContext", typeof(HibernateDao<>).FullName, false);

        [Transaction(ReadOnly = true)]
        public virtual T Find(Guid id, bool shouldLock = false)
        {
            T result;
            // LockMode.Upgrade takes a pessimistic row lock for the rest of the transaction; Get
            // returns null when no row has this id.
            if (shouldLock)
            {
                result = DoGetSession(true).Get<T>(id, LockMode.Upgrade);
            }
            else
            {
                result = DoGetSession(true).Get<T>(id);
            }
            return result;
        }

        [Transaction(ReadOnly = true)]
        public virtual async Task<T> FindAsync(Guid id, bool shouldLock = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            T result;
            if (shouldLock)
            {
                result = await DoGetSession(true).GetAsync<T>(id, LockMode.Upgrade, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                result = await DoGetSession(true).GetAsync<T>(id, cancellationToken).ConfigureAwait(false);
            }
            return result;
        }

        [Transaction(ReadOnly = true)]
        public virtual IList<T> List(bool flagfilter = true)
        {
            IList<T> result;
            // With flagfilter true, only rows whose Flag property equals ObjectState.Active are
            // returned; with false, soft-deleted rows are included too.
            if (flagfilter)
            {
                result = DoGetSession(true).CreateCriteria<T>()
                    .Add(Restrictions.Eq("Flag", ObjectState.Active))
                    .List<T>();
            }
            else
            {
                result = DoGetSession(true).CreateCriteria<T>().List<T>();
            }
            return result;
        }

        [Transaction(ReadOnly = true)]
        public virtual IQueryable<T> Query(bool flagfilter = true)
        {

            // The query is deferred, so the Flag filter is only composed here and the SQL runs
            // when the caller enumerates the result.
            var q = DoGetSession(true).Query<T>();

            if (flagfilter)
            {
                q = q.Where(x => x.Flag == ObjectState.Active);
            }

            return q;
        }

        [Transaction]
        public virtual T Save(T entity)
        {
            var session = DoGetSession(true);

            // This uses the same shared logic as HibernateDaoSupportImpl.Save; SaveAsync repeats
            // it with async calls.
            return HibernateDaoSupportImpl.Save(entity, session);
        }

        [Transaction]
		public virtual async Task<T> SaveAsync(T entity, CancellationToken cancellationToken = default(CancellationToken))
		{
            entity.Changedate = DateTime.Now.ToUtcKind();
            var session = DoGetSession(true);

            T res;

            // For an existing Id, the stored row's Adddate, Adduser and Origin replace what the
            // caller sent, so those audit fields cannot be overwritten through a save.
            if (entity.Id != Guid.Empty)
			{
				T old = await session.GetAsync<T>(entity.Id, cancellationToken).ConfigureAwait(false);
				if (old != null)
				{
					entity.Adddate = old.Adddate;
					entity.Adduser = old.Adduser;
                    if (entity.Changedate == old.Changedate)
                        entity.Changedate = null;
					entity.Origin = old.Origin;
				}

				// Merge copies the state onto a persistent instance and returns it, and Flush
				// writes the change to the database before the method returns.
				res = await session.MergeAsync(entity, cancellationToken).ConfigureAwait(false);
				await session.FlushAsync(cancellationToken).ConfigureAwait(false);
			}
			else
			{
                entity.Adddate = DateTime.Now.ToUtcKind();
				res = await session.MergeAsync(entity, cancellationToken).ConfigureAwait(false);
				await session.FlushAsync(cancellationToken).ConfigureAwait(false);
				// The passed object is not the merged instance, so the generated Id is copied back
				// to keep the caller's object in step.
				entity.Id = res.Id;
			}
			return res;
		}

		public void Evict(T entity)
		{
			this.Session.Evict(entity);
		}

		[Transaction]
		public virtual void Delete(Guid id)
        {
            // The id must exist: Find returns null for an unknown id, and Delete(T) then sets Flag
            // on null and throws a NullReferenceException.
            Delete(Find(id));
        }

        [Transaction]
        public virtual void Delete(T entity)
        {
            // The row is kept and only marked Deleted, so the default List and Query calls no
            // longer return it.
            entity.Flag = ObjectState.Deleted;
            Save(entity);
        }

        [Transaction]
        public virtual async Task DeleteAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken))
        {
            var obj = await FindAsync(id, false, cancellationToken).ConfigureAwait(false);
            await DeleteAsync(obj, cancellationToken).ConfigureAwait(false);
        }

        [Transaction]
        public virtual Task DeleteAsync(T entity, CancellationToken cancellationToken = default(CancellationToken))
        {
            entity.Flag = ObjectState.Deleted;
            return SaveAsync(entity, cancellationToken);
        }

        /// <summary>
        /// This is the same cutoff the session interceptor uses to turn older DateTime values into
        /// null.
        /// </summary>
        private readonly DateTime sqlMinDate = new DateTime(1800, 1, 1);

        /// <summary>
        /// This clamps a date up to the cutoff: a date in the year 1753 becomes 1800-01-01, while
        /// later dates come back unchanged.
        /// </summary>
        protected DateTime SqlMinDate(DateTime date)
        {
            if (date >= sqlMinDate)
                return date;
            return sqlMinDate;
        }

        /// <summary>
        /// The total count is taken on a clone before the search filters are added, so TotalItems
        /// reports the unfiltered row count and replaces the total GetPagedData computes. With
        /// isDisjunction true, a row matches when any filter matches; otherwise every filter must
        /// match. With no filters, no junction is added. The same query object serves as both the
        /// data query and the sorting query.
        /// </summary>
        protected virtual PagedDataDto<S> GetPagedDataWithSearch<S>(TableInfoDto tableInfo, ICriteria query, IEnumerable<ICriterion> filters, bool isDisjunction = true)
        {
            ICriteria countQuery = CriteriaTransformer.Clone(query);
            countQuery.SetProjection(Projections.RowCount());
            countQuery.ClearOrders();
            int count = countQuery.UniqueResult<int>();

            if (filters.Any())
            {
                Junction filter;
                if (isDisjunction)
                {
                    filter = Restrictions.Disjunction();
                }
                else
                {
                    filter = Restrictions.Conjunction();
                }

                foreach (var f in filters)
                {
                    filter.Add(f);
                }
                query.Add(filter);
            }

            var dto = this.GetPagedData<S>(tableInfo.PagingInfo, tableInfo.SortingInfo.FirstOrDefault(), ref query, ref query);
            dto.TotalItems = count;

            return dto;
        }

		protected virtual PagedDataDto<S> GetPagedData<S>(PagingInfoDto pi, SortingInfoDto si, ref ICriteria query, ref ICriteria sortingquery)
        {
            // The count clone is taken before sorting and paging are applied, and its orders are
            // cleared, so it counts every row the query matches.
            ICriteria countQuery = CriteriaTransformer.Clone(query);
            countQuery.SetProjection(Projections.RowCount());
            countQuery.ClearOrders();

            // The sorting info is cloned so the "$" replacement does not change the caller's
            // object; for example, "$.Name" with query alias "a" becomes "a.Name".
            si = si?.Clone();

            if (!string.IsNullOrEmpty(si?.SortingColumn))
            {
                si.SortingColumn = si.SortingColumn.Replace("$", query.Alias);
            }
           
			sortingquery = GetSortedData(si, sortingquery);

            if (pi == null)
            {
                pi = new PagingInfoDto();
            }


            // Offset wins when it is positive; otherwise PageIndex 2 with PageSize 20 gives a
            // first result of 40.
            int firstresult = pi.Offset > 0 ? pi.Offset : pi.PageIndex * pi.PageSize;

            // A PageSize of zero or less turns paging off, and every matching row is loaded.
            if (pi.PageSize > 0)
            {
				query.SetFirstResult(firstresult).SetMaxResults(pi.PageSize);
            }

            //query
            Stopwatch w1 = Log.IsEnabled(Serilog.Events.LogEventLevel.Debug) ? Stopwatch.StartNew() : null;
            IList<S> data = query.List<S>();

            if (w1 != null)
            {
                w1.Stop();
                Log.Debug("GetPagedData query {Time}ms", w1.ElapsedMilliseconds);
            }

            //end query

            int totalrows;
            // The count query runs only when the total cannot be inferred. An empty first page
            // gives 0. A short page that is non-empty, or is page 0, gives firstresult plus the
            // rows read: first result 40 with 7 rows at size 20 gives 47. A full page, or an empty
            // later page, falls back to the count query.
            if (pi.PageSize > 0)
            {
                if (firstresult == 0 && data.Count == 0)
                {
                    totalrows = 0;
                }
                else
                {
                    if (pi.PageSize > data.Count && (data.Count != 0 || pi.PageIndex == 0))
                    {
                        totalrows = firstresult + data.Count;
                    }
                    else
                    {
                        totalrows = countQuery.UniqueResult<int>();
                    }
                }
            }
            else
            {
                totalrows = data.Count;
            }


            return new PagedDataDto<S>(data, totalrows);
        }

		protected virtual ICriteria GetSortedData(SortingInfoDto si, ICriteria sortingquery)
		{
			//SORTING
			if (!string.IsNullOrEmpty(si?.SortingColumn))
			{
				// SortingColumn holds entries separated by ";". Each entry is a dotted path whose
				// last segment may carry a "|direction" suffix that overrides si.SortDirection.
				// Only "asc" in any case means ascending; any other suffix means descending. For
				// example, "Customer.Name|desc" gives the path Customer, Name sorted descending.
				foreach (var sorting in si.SortingColumn.Split(';'))
				{
					var sortingColumn = sorting;
					var sortingparams = sorting.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

					string dataType = null;
					var lastSegment = sortingparams.Last().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

					if (lastSegment.Length > 1)
					{
						sortingparams[sortingparams.Length - 1] = lastSegment[0];
						dataType = lastSegment[1];
						sortingColumn = lastSegment[0];
					}


					var crit = QueryHelper.GetSubCriteria(sortingquery, sortingparams);

					SortDirection sortingDirection = si.SortDirection;

					if (!string.IsNullOrEmpty(dataType))
					{
						sortingDirection = "asc".Equals(dataType, StringComparison.InvariantCultureIgnoreCase) ? SortDirection.Ascending : SortDirection.Descending;
					}

					// When GetSubCriteria returns a criteria for the path, the order is added
					// there by the last segment alone; otherwise it is added to sortingquery by
					// the column text.
					if (crit != null)
					{						
                        sortingquery = crit.AddOrder(sortingDirection == SortDirection.Ascending ? Order.Asc(sortingparams.Last()) : Order.Desc(sortingparams.Last()));
					}
					else
                    {                       
                        sortingquery = sortingquery.AddOrder(sortingDirection == SortDirection.Ascending ? Order.Asc(sortingColumn) : Order.Desc(sortingColumn));					
					}				
				}

			}

			return sortingquery;
		}

		protected virtual PagedDataDto<T> GetPagedData(PagingInfoDto pi, SortingInfoDto si, ref ICriteria query, ref ICriteria sortingquery)
        {
            // This overload calls the generic GetPagedData with S equal to T.
            return GetPagedData<T>(pi, si, ref query, ref sortingquery);
        }

        [Obsolete]
        protected virtual PagedDataDto<T> GetPagedData(int pageIndex, int pageSize, string sortColumn, SortDirection sortDirection, ref ICriteria query, ref ICriteria sortingquery)
        {
            // Unlike GetPagedData<S>, this overload applies one direction to every ";"-separated
            // column, does no "$" or path handling and has no shortcut for an empty first page;
            // the total is pageIndex times pageSize plus the rows read when the page is short.
            ICriteria countQuery = CriteriaTransformer.Clone(query);
            countQuery.SetProjection(Projections.RowCount());
            countQuery.ClearOrders();

            if (!string.IsNullOrEmpty(sortColumn))
            {
                foreach (var sorting in sortColumn.Split(';'))
                {
                    sortingquery = sortingquery.AddOrder(sortDirection == SortDirection.Ascending ? Order.Asc(sorting) : Order.Desc(sorting));
                }
            }

            if (pageSize > 0)
            {
                query.SetFirstResult(pageIndex * pageSize).SetMaxResults(pageSize);
            }

            //query
            Stopwatch w1 = Log.IsEnabled(Serilog.Events.LogEventLevel.Debug)
                                   ? Stopwatch.StartNew()
                                   : null;
            IList<T> total = query.List<T>();

            if (w1 != null)
            {
                w1.Stop();
                Log.Debug("GetPagedDataObsolete query {Time}ms", w1.ElapsedMilliseconds);
            }

            //end query

            int totalrows;

            if (pageSize > 0)
            {
                if (pageSize > total.Count && (total.Count != 0 || pageIndex == 0))
                {
                    totalrows = pageIndex * pageSize + total.Count;
                }
                else
                {
                    totalrows = countQuery.UniqueResult<int>();
                }
            }
            else
            {
                totalrows = total.Count;
            }

            return new PagedDataDto<T>(total, totalrows);
        }

        protected virtual DataSet ExecuteNativeQuery(string storedProcedure, IEnumerable<SqlParameter> parameters, CancellationToken token = default(CancellationToken))
        {
            // A token cancelled before the call throws OperationCanceledException before any
            // database work starts.
            token.ThrowIfCancellationRequested();

            return QueryHelper.ExecuteNativeQuery(DoGetSession(true), storedProcedure, parameters, CommandType.StoredProcedure, token);
        }


        protected void GetDateFilter(TableInfoDto info, List<ICriterion> filter, string[] columns)
        {
            DateTime value;

            // The phrase is parsed with the current culture and must fall strictly between the
            // years 1800 and 9000. A phrase naming day D adds, for each column, a range from D
            // 00:00:00 to D 23:59:59. A phrase that does not parse adds nothing.
            if (DateTime.TryParse(info.SearchPhrase, out value) && value > new DateTime(1800, 1, 1) && value < new DateTime(9000, 1, 1))
            {
                foreach (var c in columns)
                {
                    filter.Add(Restrictions.Between(c, value.Date, value.Date.AddDays(1).AddSeconds(-1)));
                }
            }
        }

        protected void GetNumberFilter(TableInfoDto info, List<ICriterion> filter, string[] columns)
        {
            Decimal value;

            // The phrase is parsed as a decimal with the current culture, and each column gets an
            // equality criterion; unparsable text leaves the filter list unchanged.
            if (Decimal.TryParse(info.SearchPhrase, out value))
            {
                foreach (var c in columns)
                {
                    filter.Add(Restrictions.Eq(c, value));
                }
            }
        }

        public IList<T> GetChangedRecords(DateTime from)
        {
            // There is no Flag restriction, so soft-deleted rows changed at or after from are
            // returned as well.
            return DoGetSession(true).CreateCriteria<T>()
                .Add(Restrictions.Ge("Changedate", from))
                .List<T>();
        }

        protected string BuildInParameter<TItem>(IEnumerable<TItem> items, bool surroundWithApostrophes = true)
        {
            // This builds the text of a SQL IN list. When surroundWithApostrophes is set, strings
            // and Guids are quoted, and a quote inside a string is doubled, so "a" and "o'b" give
            // 'a', 'o''b'. Other types are formatted with the invariant culture, so decimals give
            // "1.5, 2". An empty sequence gives an empty string.
            if (items == null)
                return null;

            var inValueStart = String.Empty;
            var inValueEnd = String.Empty;

            if (surroundWithApostrophes)
            {
                if (typeof(TItem)==typeof(string) || typeof(TItem) == typeof(Guid))
                {
                    inValueStart = "'";
                    inValueEnd = "'";
                }
            }

            if (typeof(TItem) == typeof(string))
            {
                return String.Join(", ", items.Select(i => $"{inValueStart}{(inValueStart.Length > 0 ? Convert.ToString(i).Replace("'", "''") : Convert.ToString(i))}{inValueEnd}"));
            }
            else
            {
                // Any TItem other than string must implement IFormattable, or the cast throws
                // InvalidCastException.
                return String.Join(", ", items.Select(i => String.Format("{1}{0}{2}", ((IFormattable)i).ToString(null, CultureInfo.InvariantCulture), inValueStart, inValueEnd)));
            }
        }

        [Transaction(ReadOnly = true)]
        public IQueryable<T> GetActive(bool validity = false)
        {
            // AddActiveFlag is always applied, and AddValidityFilter is added only when validity
            // is true.
            var q = this.DoGetSession(true).Query<T>().AddActiveFlag();

            if (validity)
            {
                return q.AddValidityFilter();
            }

            return q;
        }
    }
}
