/*
 * Maps an account row: its name, number, bank codes, IBAN, SWIFT and currency code. It also maps
 * the collection of account-to-geounit link rows that point back to each account.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class AccountMapping : BaseMap<Account>
    {
        public AccountMapping()
            : base(3200, Cluster.VersionId_1)
        {
            Table("`T3200_ACCOUNT`");
            Schema("dbo");

            Map(x => x.Name, "NAME_3200");
            Map(x => x.Number, "NUMBER_3200");
            Map(x => x.BankNo, "BANKNO_3200");
            Map(x => x.Iban, "IBAN_3200");
            Map(x => x.Swift, "SWIFT_3200");
            Map(x => x.Currency, "CODE_3600_CURRENCY");

            // Inverse means the link rows' own Account reference writes ID_3200_ACCOUNT, so adding
            // to this bag alone persists nothing. The bag is loaded by a separate select.
            HasMany(x => x.AccountGeounits)
                .KeyColumn("ID_3200_ACCOUNT")
                .Inverse()
                .Fetch
                .Select()
                .AsBag();
        }
    }
}
