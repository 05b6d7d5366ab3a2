/*
 * Maps OpenBalance rows of dbo.T3004_OPENBALANCE to their diary, balance amount and currency.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class OpenBalanceMapping: BaseMap<OpenBalance>
    {
        public OpenBalanceMapping()
            : base(3004u, Cluster.VersionId_1, true, true)
        {
            // Backticks make NHibernate quote the table name in generated SQL.
            Table("`T3004_OPENBALANCE`");
            Schema("dbo");

            // Fetch.Join loads the diary in the same SQL query via an outer join.
            References(x => x.Diary).Class(typeof(Dalnetix.ExpenseDiary.Dao.Contract.Domain.ExpenseDiary)).Column("ID_3000_DIARY").Fetch.Join();
            Map(x => x.Openbalance, "OPENBALANCE_3004");
            Map(x => x.Currency, "CURRENCY_3004");
        }
    }
}
