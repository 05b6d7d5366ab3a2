/*
 * Builds a SQL IN restriction whose Guid values are written into the SQL as quoted literals
 * instead of bound parameters, which is why GetTypedValues returns nothing. An empty list turns
 * into the always-false condition 1=0.
 */
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Engine;
using NHibernate.SqlCommand;

namespace Dalnetix.Core.Dao.Hibernate;

public class ParameterlessIn : AbstractCriterion
{
    private readonly string _propertyName;
    private readonly IList<Guid> _values;

    public ParameterlessIn(string propertyName, IList<Guid> values)
    {
        _propertyName = propertyName;
        _values = values;
    }

    public override SqlString ToSqlString(ICriteria criteria, ICriteriaQuery criteriaQuery)
    {
        if (_values?.Count == 0)
        {
            return new SqlString("1=0");
        }

        var sb = new SqlStringBuilder();
        // Only the first column mapped to the property is used.
        var columns = CriterionUtil.GetColumnNames(_propertyName, null, criteriaQuery, criteria);
        sb.Add(columns[0] + " in ( ");
        var i = 0;
        foreach (var value in _values)
        {
            if (i > 0) sb.Add(",");
            // For two values g1 and g2 the result is "col in ( 'g1','g2' ) ".
            sb.Add("'" + value + "'");
            i++;
        }

        sb.Add(" ) ");
        return sb.ToSqlString();
    }

    public override string ToString()
    {
        // Text for logging only; it is not the SQL that actually runs.
        return _propertyName + "IN (" + string.Join(",", _values) + ")";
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
