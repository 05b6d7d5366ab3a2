/*
 * Maps PlaceholderValue keyed by its placeholder string, with a value and a type, so rows that
 * share a placeholder become one object in a session.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;
using NHibernate.Type;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class PlaceholderValueMapping : ClassMap<PlaceholderValue>
    {
        public PlaceholderValueMapping()
        {
            Id(x => x.Placeholder, "PLACEHOLDER");
            Map(x => x.Value, "VALUE");
            Map(x => x.Type, "Type");
        }
    }
}
