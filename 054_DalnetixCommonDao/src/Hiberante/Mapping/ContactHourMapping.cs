/*
 * Maps ContactHour entities to the T0018_CONTACTHOURS table in the dbo schema through BaseMap,
 * whose first argument 18 matches the table number. Owner is stored as a plain id column, not as
 * an entity reference.
 */
using System.ComponentModel.DataAnnotations;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using FluentNHibernate.Mapping;
using NHibernate;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class ContactHourMapping : BaseMap<ContactHour>
    {
        #region Methods

        public ContactHourMapping() : base(18, Cluster.VersionId_1, true, true)
        {
            Table("`T0018_CONTACTHOURS`");
            Schema("dbo");

            Map(x => x.Day).Column("DAY_0018");
            // SQL Server smalldatetime keeps only whole minutes, so seconds on From are rounded
            // when saved; To below is stored the same way.
            Map(x => x.From).CustomSqlType("smalldatetime").Column("FROM_0018");
            Map(x => x.IsPrimary).Column("PRIMARY_0018");
            Map(x => x.Owner).Column("ID_0001_OWNER");
            Map(x => x.Seq).Column("SEQ_0018");
            Map(x => x.To).CustomSqlType("smalldatetime").Column("TO_0018");
        }

        #endregion
    }
}
