/*
 * Maps ToChangeLog with a plain ClassMap over the dbo change-log table. Each change exposes the
 * table, time, change type, column, old and new values, user name and product name.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToChangeLogMapping : ClassMap<ToChangeLog>
    {

        public ToChangeLogMapping()
        {
            Table("`T9200_CHANGELOG`");
            Schema("dbo");

            Id(x => x.Id, "ID");
            Map(x => x.Table, "TAB_ID_9200");
            // The change time uses the same UtcDateTimeTypeWithConversion custom type as the stock
            // dates.
            Map(x => x.Changed, "ADDDATE_9205").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.ChangeType, "CHANGETYPE_9200");
            Map(x => x.ColumnName, "COL_NAME_9205");
            Map(x => x.OldValue, "VAL_OLD_9205");
            Map(x => x.NewValue, "VAL_NEW_9205");
            Map(x => x.UserName, "NAME_0090");
            Map(x => x.ProductName, "NAME_0600");
        }
    }
}
