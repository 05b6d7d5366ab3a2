/*
 * Maps the same three columns as PlaceholderValue plus PLACEHOLDER_TO_REPLACE, again keyed by the
 * placeholder.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;
using NHibernate.Type;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class PlaceholderValueWithReplaceMapping : ClassMap<PlaceholderValueWithReplace>
    {
        public PlaceholderValueWithReplaceMapping()
        {
            Id(x => x.Placeholder, "PLACEHOLDER");
            Map(x => x.Value, "VALUE");
            Map(x => x.Type, "Type");
            // PlaceholderToReplace is a plain value, not a reference to another placeholder row.
            Map(x=>x.PlaceholderToReplace, "PLACEHOLDER_TO_REPLACE");
        }
    }
}
