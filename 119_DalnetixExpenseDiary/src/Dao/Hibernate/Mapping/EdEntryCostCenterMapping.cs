/*
 * Maps the link between an EdEntry and a CostCenter; both references are join-fetched, so loading
 * a row also loads its entry and cost center in one query.
 */
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class EdEntryCostCenterMapping : BaseMap<Contract.Domain.EdEntryCostCenter>
    {
        public EdEntryCostCenterMapping()
            : base(3011)
        {
            Table("`T3011_EDENTRYCOSTCENTER`");
            Schema("dbo");
            References(x => x.EdEntry).Class(typeof(Contract.Domain.EdEntry)).Column("ID_3002_EDENTRY").Fetch.Join();
            References(x => x.CostCenter).Class(typeof(Common.Domain.CostCenter)).Column("ID_0700_COSTCENTER").Fetch.Join();
        }
    }
}
