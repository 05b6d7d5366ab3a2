/*
 * Maps change-log entries from table T9200 as G2NHistory. Each entry holds the table, change time,
 * change type, column name, old and new value, user name and product code.
 */
using FluentNHibernate.Mapping;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    /// <summary>
    /// Derives from ClassMap directly instead of BaseMap, so it declares its own Id on the column
    /// named ID.
    /// </summary>
    public class G2NHistoryMapping : ClassMap<G2NHistory>
    {
        public G2NHistoryMapping()
        {
            Table("`T9200_CHANGELOG`");
            Schema("dbo");

            Id(x => x.Id).Column("ID");
            Map(x => x.Table).Column("TAB_ID_9200");
            Map(x => x.Changed).Column("ADDDATE_9205").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.ChangeType).Column("CHANGETYPE_9200");
            Map(x => x.ColumnName).Column("COL_NAME_9205");
            Map(x => x.OldValue).Column("VAL_OLD_9205");
            Map(x => x.NewValue).Column("VAL_NEW_9205");
            Map(x => x.UserName).Column("NAME_0090");
            Map(x => x.ProductCode).Column("PRODUCT_CODE");
        }
    }

}
