/*
 * Extends NHibernate's LIKE criterion so that an optional collation name is appended after the SQL
 * it generates. Each constructor passes its arguments to the base LIKE expression and stores only
 * the collation, or null. ToSqlString and ToString add the collation only when it is non-empty.
 */
using System;

using NHibernate.Criterion;
using NHibernate.SqlCommand;

using NHibernate;

namespace Dalnetix.Core.Dao.Hibernate {
	[Serializable]
	public class CollateLikeExpression : LikeExpression {
		private readonly string collate;

		public CollateLikeExpression(IProjection projection, string value, MatchMode matchMode) : base(projection, value, matchMode) {
			collate = null;
		}

		public CollateLikeExpression(IProjection projection, string value, MatchMode matchMode, string collate) : base(projection, value, matchMode) {
			this.collate = collate;
		}

		public CollateLikeExpression(string propertyName, string value) : base(propertyName, value) {
			collate = null;
		}

		/// <summary>
		/// The match mode is applied here, so the base receives a pattern that is already wrapped:
		/// "ab" with MatchMode.Start becomes "ab%".
		/// </summary>
		public CollateLikeExpression(string propertyName, string value, MatchMode matchMode) : base(propertyName, matchMode.ToMatchString(value)) {
			collate = null;
		}

		public CollateLikeExpression(string propertyName, string value, MatchMode matchMode, string collate) : base(propertyName, matchMode.ToMatchString(value)) {
			this.collate = collate;
		}

		public override SqlString ToSqlString(ICriteria criteria, ICriteriaQuery criteriaQuery) {
			SqlString result = base.ToSqlString(criteria, criteriaQuery);

			if (!string.IsNullOrEmpty(collate))
				result = result
					.Append(" COLLATE ")
					.Append(collate);

			return result;
		}

		public override string ToString() {
			if (string.IsNullOrEmpty(collate))
				return base.ToString();

			return base.ToString() +
				"collate " + collate;
		}
	}
}
