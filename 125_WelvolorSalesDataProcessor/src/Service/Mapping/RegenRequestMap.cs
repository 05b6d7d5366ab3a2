/*
 * Maps RegenRequest onto the RegenerationRequest table: the key, the requested, processed and
 * acknowledged dates, and the RequestFrom to RequestTo range, each in a column named after its
 * property.
 */
using Welvolor.SalesDataProcessor.Domain;
using FluentNHibernate.Mapping;

namespace Welvolor.SalesDataProcessor.Service.Mapping
{
    public class RegenRequestMap : ClassMap<RegenRequest>
    {
        public RegenRequestMap()
        {
            Table("RegenerationRequest");
            Id(x => x.Id);
            Map(x => x.DateRequested);
            Map(x => x.DateProcessed);
            Map(x => x.DateAcknowledged);
            Map(x => x.RequestFrom);
            Map(x => x.RequestTo);
        }
    }
}
