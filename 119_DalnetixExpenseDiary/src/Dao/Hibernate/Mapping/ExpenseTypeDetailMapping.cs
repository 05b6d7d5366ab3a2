using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class ExpenseTypeDetailMapping : BaseMap<ExpenseTypeDetail>
    {
        public ExpenseTypeDetailMapping()
            : base(3005u, Cluster.VersionId_1, true, true)
        {

            // Fetch.Join loads the DramerexType in the same SQL query through an outer join, so no
            // extra select runs per detail.
            References(x => x.ExpType).Class(typeof(DramerexType)).Column("ID_0023_EXPTYPE").Fetch.Join();
            Map(x => x.SapAccount, "SAPACCOUNT_3005");
            Map(x => x.DefaultVat, "DEFAULTVAT_3005");
            // A null description column leaves EdEntryDescription null.
            References(x => x.EdEntryDescription).Class(typeof(EdEntryDescription)).Column("ID_3006_EDENTRYDESCRIPTION").Fetch.Join();
        }
    }
}
