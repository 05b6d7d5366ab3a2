/*
 * These are static factories for LIKE criteria that build a CollateLikeExpression from a property
 * name or a projection. Each passes along an optional collation name, which is null by default.
 */
using NHibernate.Criterion;

namespace Dalnetix.Core.Dao.Hibernate
{
	public class ERestrictions
	{
		public static AbstractCriterion Like(IProjection projection, string value, MatchMode matchMode, string collate = null)
		{
			return new CollateLikeExpression(projection, value, matchMode, collate);
		}

		public static AbstractCriterion Like(string propertyName, string value, MatchMode matchMode, string collate = null)
		{
			return new CollateLikeExpression(propertyName, value, matchMode, collate);
		}

		public static AbstractCriterion NotLike(string propertyName, string value, MatchMode matchMode, string collate = null)
		{
			// NotLike builds the same expression as Like and negates it.
			return Restrictions.Not(new CollateLikeExpression(propertyName, value, matchMode, collate));
		}
	}
}
