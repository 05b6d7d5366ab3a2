/*
 * Extension methods that add common filters to NHibernate criteria, QueryOver and LINQ queries: an
 * active-flag test, validity on one date, and overlap of a date range with each row's
 * ValidFrom/ValidTo. There are also helpers for joins, IN lists and a tag EXISTS subquery.
 * Criteria variants name properties by string, so "Flag", "ValidFrom" and "ValidTo" must match the
 * mapped names. LINQ variants rely on BaseObject's properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.SqlCommand;

using Serilog;

namespace Dalnetix.Core.Dao.Hibernate {
	public static class CriteriaExt {
		private static readonly ILogger Log = Serilog.Log.ForContext(typeof(CriteriaExt));

		public static ICriteria AddActiveFlag(this ICriteria criteria) {
			return criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
		}

		public static DetachedCriteria AddActiveFlag(this DetachedCriteria criteria) {
			return criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
		}

		public static IQueryable<T> AddActiveFlag<T>(this IQueryable<T> query)
			where T : BaseObject {
			return query.Where(o => o.Flag == ObjectState.Active);
		}

		public static IQueryOver<T, T> AddActiveFlag<T>(this IQueryOver<T, T> query)
			where T : BaseObject {
			return query.Where(o => o.Flag == ObjectState.Active);
		}

		/// <summary>
		/// Uses the session bound to the current context. If GetCurrentSession throws a
		/// HibernateException, a new session is opened and the query runs on that one. An optional
		/// predicate is combined with the active test, and both must hold.
		/// </summary>
		public static IQueryable<T> GetActive<T>(this ISessionFactory factory, Expression<Func<T, bool>> where = null)
			where T : BaseObject {
			ISession session;
			try {
				session = factory.GetCurrentSession();
			}
			catch (HibernateException ex) {
				Log.Debug("No current NHibernate session, opening a new one");
				session = factory.OpenSession();
			}

			var result = session.Query<T>()
				.Where(o => o.Flag == ObjectState.Active);

			if (where != null)
				return result.Where(where);

			return result;
		}

		public static IEnumerable<T> AddActiveFlag<T>(this IEnumerable<T> query)
			where T : BaseObject {
			return query.Where(o => o.Flag == ObjectState.Active);
		}

		public static ICriteria AddValidityFilter(this ICriteria criteria, DateTime? date = null) {

			// Only the day is compared: null means today, and otherwise the time part is dropped
			// before ToUtcDate. A row matches when ValidFrom <= date <= ValidTo, and a null bound
			// counts as open.
			date = date is null ? DateTime.Today.ToUtcDate() : date.Value.Date.ToUtcDate();
			return criteria
				.Add(Restrictions.And(Restrictions.Or(Restrictions.Le("ValidFrom", date),
							Restrictions.IsNull("ValidFrom")),
						Restrictions.Or(Restrictions.Ge("ValidTo", date),
							Restrictions.IsNull("ValidTo"))));
		}

		/// <summary>
		/// Apply date range test where two ranges have an intersection
		/// </summary>
		/// <param name="criteria"></param>
		/// <returns></returns>
		public static ICriteria AreDateRangesIntersecting(this ICriteria criteria, DateTime? validFrom, DateTime? validTo) {
			// MinValue and MaxValue count as unbounded, like null. With no real bound on either
			// side, nothing is added.
			if ((!validFrom.HasValue || validFrom.Value == DateTime.MinValue)
				&& (!validTo.HasValue || validTo.Value == DateTime.MaxValue))
				return criteria;

			// Ranges overlap when each starts no later than the other ends. A row valid from 1 to
			// 10, tested against 5..20, passes because 10 >= 5 and 1 <= 20. A null bound on the
			// row always passes.
			if (validFrom.HasValue && validFrom.Value != DateTime.MinValue)
				criteria.Add(Restrictions.Or(Restrictions.IsNull("ValidTo"), Restrictions.Ge("ValidTo", validFrom.Value)));

			if (validTo.HasValue && validTo.Value != DateTime.MaxValue)
				criteria.Add(Restrictions.Or(Restrictions.IsNull("ValidFrom"), Restrictions.Le("ValidFrom", validTo.Value)));

			return criteria;
		}

		public static IQueryable<T> AddValidityFilter<T>(this IQueryable<T> query, DateTime? date = null)
			where T : BaseObject {
			date = date is null ? DateTime.Today.ToUtcDate() : date.Value.Date.ToUtcDate();
			return query
				.Where(e =>
					(
						(e.ValidFrom == null || e.ValidFrom <= date)
						&& (e.ValidTo == null || e.ValidTo >= date)));
		}

		/// <summary>
		/// Apply date range test where two ranges have an intersection
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="query"></param>
		/// <param name="validFrom"></param>
		/// <param name="validTo"></param>
		/// <returns></returns>
		public static IQueryable<T> AreDateRangesIntersecting<T>(this IQueryable<T> query, DateTime? validFrom, DateTime? validTo)
			where T : BaseObject {
			if ((!validFrom.HasValue || validFrom.Value == DateTime.MinValue)
				&& (!validTo.HasValue || validTo.Value == DateTime.MaxValue))
				return query;

			// Same overlap rule as the criteria overload, written as one predicate. A MinValue or
			// MaxValue bound that reaches here, because the other bound is real, passes every row
			// with a value on that side.
			return query
				.Where(obj =>
					(!validFrom.HasValue || !obj.ValidTo.HasValue || obj.ValidTo >= validFrom.Value)
					&& (!validTo.HasValue || !obj.ValidFrom.HasValue || obj.ValidFrom <= validTo.Value)
				);
		}

		public static DetachedCriteria AddValidityFilter(this DetachedCriteria criteria, DateTime? date = null,
			bool matchTime = false) {
			// With matchTime the full timestamp is kept (now when null) and ToUtcKind is applied.
			// Without it, only the day is used, as in the ICriteria overload.
			date = date is null
				? matchTime ? DateTime.Now.ToUtcKind() : DateTime.Today.ToUtcDate()
				: matchTime ? date.Value.ToUtcKind() : date.Value.Date.ToUtcDate();
			return criteria
				.Add(Restrictions.And(Restrictions.Or(Restrictions.Le("ValidFrom", date),
							Restrictions.IsNull("ValidFrom")),
						Restrictions.Or(Restrictions.Ge("ValidTo", date),
							Restrictions.IsNull("ValidTo"))));
		}

		/// <summary>
		/// Turns a lambda such as x =&gt; x.Address into the property name and opens a sub-criteria
		/// joined on it. A value-type property fails the MemberExpression check, because the body
		/// is then a conversion to object.
		/// </summary>
		public static ICriteria CreateSubCriteria<T>(this ICriteria criteria, Expression<Func<T, object>> propertyExpression, JoinType joinType = JoinType.InnerJoin) {
			if (propertyExpression == null) {
				throw new ArgumentNullException("propertyExpression");
			}
			MemberExpression memberExpression = propertyExpression.Body as MemberExpression;
			if (memberExpression == null) {
				throw new ArgumentException("Not a member", "propertyExpression");
			}
			PropertyInfo property = memberExpression.Member as PropertyInfo;
			if (property == null) {
				throw new ArgumentException("Expression is not a property", "propertyExpression");
			}

			if (property.GetGetMethod(true).IsStatic) {
				throw new ArgumentException("Static expression", "propertyExpression");
			}

			string propertyName = memberExpression.Member.Name;
			return criteria.CreateCriteria(propertyName, joinType);
		}

		/// <summary>
		/// Create a tuple in (a,b) in [..] filter.
		/// WARN: Uses HBM Queries! Only NH XML files
		/// </summary>
		/// <param name="criterion"></param>
		/// <param name="propertyName1"></param>
		/// <param name="propertyName2"></param>
		/// <param name="values"></param>
		/// <returns></returns>
		public static ICriterion WhereInGuidStringTuple(this ICriteria criterion, string propertyName1, string propertyName2, IEnumerable<Tuple<Guid, string>> values) {
			// Returns the criterion without adding it, so the caller must pass it to Add.
			return new ParameterlessInGuidStringTupleExpression(propertyName1, propertyName2, values);
		}

		/// <summary>
		/// Add an 'id in [..]' to the current criteria instead of a WHERE id=id1 OR id=id2 ...
		/// </summary>
		/// <param name="criteria"></param>
		/// <param name="propertyName"></param>
		/// <param name="values"></param>
		/// <returns></returns>
		public static DetachedCriteria WhereInEnumerated(this DetachedCriteria criteria, string propertyName, IList<Guid> values) {
			_ = criteria
				.Add(new ParameterlessIn(propertyName, values));
			return criteria;
		}

		public static ICriteria AddressTagsExists(this ICriteria q, string property, List<Guid> userTags) {
			// Correlated EXISTS that keeps outer rows having an active AddressTag whose AddressId
			// equals the given outer property and whose tag is in userTags.
			var sq = DetachedCriteria.For<AddressTag>("betag");
			sq.AddActiveFlag();
			sq
				.Add(Restrictions.EqProperty("betag.AddressId", property))
				.Add(Restrictions.In("Tag.Id", userTags))
				.SetProjection(Projections.Property<AddressTag>(x => x.Id));

			return q
				.Add(Subqueries.Exists(sq));
		}
	}
}
