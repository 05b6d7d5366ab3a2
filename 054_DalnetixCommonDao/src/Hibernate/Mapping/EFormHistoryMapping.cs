/*
 * Maps EFormHistory rows with a plain ClassMap, so unlike the BaseMap mappings here it passes no
 * base arguments and sets no table or schema; the column names carry two different suffixes, 9200
 * and 9205.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;
using NHibernate.Type;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class EFormHistoryMapping : ClassMap<EFormHistory>
    {
        public EFormHistoryMapping()
        {
            // ID is the key, and since there is no Table call the table name comes from whatever
            // conventions apply.
            Id(x => x.Id, "ID");
            Map(x => x.ChangeUser, "CHANGEUSER_9200");
            Map(x => x.ChangeDate, "CHANGEDATE_9200");
            Map(x => x.ChangeType, "CHANGETYPE_9200");
            Map(x => x.ColumnName, "COL_NAME_9205");
            Map(x => x.ValueOld, "VAL_OLD_9205");
            Map(x => x.ValueNew, "VAL_NEW_9205");
        }
    }
}
