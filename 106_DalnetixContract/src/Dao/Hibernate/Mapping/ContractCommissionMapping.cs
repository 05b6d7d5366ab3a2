/*
 * Maps ContractCommission to T3140_CONTRACTCOMMISSION, with a commission base, amount, currency,
 * date, note and a system-calculated flag, tied to a commission type and to two contracts.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class ContractCommissionMapping : BaseMap<ContractCommission>
{
    public ContractCommissionMapping() : base(3140, Cluster.VersionId_1, true, true)
    {
        Table("`T3140_CONTRACTCOMMISSION`");
        Schema("dbo");
        
        Map(x => x.CommissionBase, "COMMISSIONBASE_3140");
        Map(x => x.Amount, "AMOUNT_3140");
        Map(x => x.Currency, "CURRENCY_3140");
        Map(x => x.Date, "DATE_3140");
        Map(x => x.SystemCalculated, "SYSTEMCALCULATED_3140");
        Map(x => x.Note, "NOTE_3140");

        // Both references point to ContractDomain but use separate columns, so one row can hold
        // different source and profiting contracts.
        References(x => x.SourceContract).Class(typeof(ContractDomain)).Column("ID_3100_SOURCE").Fetch.Select();
        References(x => x.ProfitingContract).Class(typeof(ContractDomain)).Column("ID_3100_PROFITING").Fetch.Select();

        References(x => x.CommissionType).Class(typeof(DramerexType)).Column("ID_0023_COMMISSIONTYPE").Fetch.Select();
    }
}
