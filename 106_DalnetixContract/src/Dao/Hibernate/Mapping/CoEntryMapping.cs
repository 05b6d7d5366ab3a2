/*
 * Maps CoEntry to T3105_COENTRY, with number, amount, proposed amount, currency, due date and
 * amount description columns, plus references to a contract, a cost center and an AmountFor type.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoEntryMapping : BaseMap<CoEntry> 
{
    public CoEntryMapping() : base(3105, Cluster.VersionId_1, true, true)
    {
        Table("`T3105_COENTRY`");
        Schema("dbo");

        Map(x => x.Number, "NO_3105");
        Map(x => x.Amount, "AMOUNT_3105");
        Map(x => x.ProposedAmount, "PROPOSEDAMOUNT_3105");
        Map(x => x.Currency, "CURRENCY_3105");
        Map(x => x.DueDate, "DUEDATE_3100");
        Map(x => x.AmountDescription, "AMOUNTDESC_3100");

        // Each reference uses Fetch.Select, so the related row is loaded by its own query rather
        // than a join.
        References(x => x.Contract).Class(typeof(ContractDomain)).Column("ID_3100_CONTRACT").Fetch.Select();

        References(x => x.CostCenter).Class(typeof(CostCenter)).Column("ID_0700_COSTCENTER").Fetch.Select();

        // AmountFor is a DramerexType reference stored in the ID_0023_AMOUNTFOR column.
        References(x => x.AmountFor).Class(typeof(DramerexType)).Column("ID_0023_AMOUNTFOR").Fetch.Select();
    }
}
