/*
 * Builds a SQL condition that matches rows whose two properties equal any of the given Guid/string
 * pairs. Each pair is written into the SQL as a literal, and the pairs are joined with "or". Since
 * nothing is bound as a parameter, GetTypedValues returns nothing, and an empty sequence gives
 * 1=0.
 */
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Engine;
using NHibernate.SqlCommand;

namespace Dalnetix.Core.Dao.Hibernate;

public class ParameterlessInGuidStringTupleExpression : AbstractCriterion
{
    private readonly string _propertyName1;
    private readonly string _propertyName2;
    private readonly IEnumerable<Tuple<Guid, string>> _values;

    public ParameterlessInGuidStringTupleExpression(string propertyName1, string propertyName2, IEnumerable<Tuple<Guid, string>> values)
    {
        _propertyName1 = propertyName1;
        _propertyName2 = propertyName2;
        _values = values;
    }

    public override SqlString ToSqlString(ICriteria criteria, ICriteriaQuery criteriaQuery)
    {
        // Count() enumerates the sequence here and again on every pass of the loop below, so the
        // sequence must give the same items each time it is enumerated.
        if (_values?.Count() == 0)
        {
            return new SqlString("1=0");
        }

        var sb = new SqlStringBuilder();
        var columns1 = CriterionUtil.GetColumnNames(_propertyName1, null, criteriaQuery, criteria);
        var columns2 = CriterionUtil.GetColumnNames(_propertyName2, null, criteriaQuery, criteria);
        sb.Add("(");
        var i = 0;
        foreach (var value in _values)
        {
            // Apostrophes in the string are doubled, and a null string becomes ''. The pair (g1,
            // "a'b") yields "(c1 = 'g1' and c2 = 'a''b')".
            sb.Add("(").Add(columns1[0]).Add(" = '" + value.Item1 + "'")
                .Add(" and ").Add(columns2[0]).Add(" = '" + value.Item2?.Replace("'", "''") + "'")
                .Add(")");
            // " or " goes between pairs only, so one pair gives "((c1 = 'g1' and c2 = 'x') ) ".
            if (++i < _values.Count())
                sb.Add(" or ");
        }

        sb.Add(" ) ");
        return sb.ToSqlString();
    }

    public override string ToString()
    {
        return "(" + _propertyName1 + "," + _propertyName2 + ") IN (" + string.Join(",", _values) + ")";
    }

    public override TypedValue[] GetTypedValues(ICriteria criteria, ICriteriaQuery criteriaQuery)
    {
        return [];
    }

    public override IProjection[] GetProjections()
    {
        return [];
    }
}
