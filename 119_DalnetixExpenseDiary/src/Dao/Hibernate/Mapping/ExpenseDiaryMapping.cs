/*
 * Maps ExpenseDiary to dbo T3000_EXPENSEDIARY. Unlike EdEntry, its references to the period, the
 * owner and the reviewers use separate SELECTs instead of joins, so they are not pulled into the
 * diary's own query. An EdEntry, by contrast, joins its diary. Two inverse bags hold the reopen
 * records and the opening balances, and their key columns are owned by those child rows.
 */
using FluentNHibernate.Mapping;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using ED = Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class ExpenseDiaryMapping : BaseMap<ED.ExpenseDiary>
    {
        public ExpenseDiaryMapping() : base(3000, Cluster.VersionId_1, true, true)
        {
            Table("`T3000_EXPENSEDIARY`");

            Schema("dbo");

            References(x => x.Period)
                .Class(typeof(EdPeriod))
                .Column("ID_3001_PERIOD")
                .Fetch.Select();

            References(x => x.Owner)
                .Class(typeof(User))
                .Column("ID_0090_OWNER")
                .Fetch.Select();

            References(x => x.ReviewBy)
                .Class(typeof(User))
                .Column("ID_0090_REVIEWBY")
                .Fetch.Select();

            // These dates use NHibernate's default mapping, not the UtcDateTimeTypeWithConversion
            // used for the EdPeriod and EdEntry dates.
            Map(x => x.DateStart, "DATESTART_3000");

            Map(x => x.DateComplete, "DATECOMPL_3000");

            Map(x => x.DateRevision, "DATEREV_3000");

            // This uses DescribedEnumIgnoreStringUpperType, a different custom type from EdEntry's
            // DescribedEnumStringType, so the two status columns are converted by separate types.
            Map(x => x.Status, "STATUS_3000")
                .CustomType<DescribedEnumIgnoreStringUpperType<EdStatusTypes>>();

            Map(x => x.CloseBal, "CLOSEBAL_3000")
                .Scale(2);

            Map(x => x.TotalExp, "TOTALEXP_3000")
                .Scale(2);

            Map(x => x.TotalInc, "TOTALINC_3000")
                .Scale(2);

            Map(x => x.Currency, "CURRENCY_3000");

            // The property name PaymentNoCache differs from its column PAYMTNOCASH_3000, and only
            // the column name reaches the database.
            Map(x => x.PaymentNoCache, "PAYMTNOCASH_3000");

            Map(x => x.PaymentNoVisa, "PAYMTNOVISA_3000");

            Map(x => x.TransferStatus, "TRANSFER_STATUS_3000");

            Map(x => x.TransferDateRevision, "TRANSFER_DATEREV_3000");

            // TransferReviewBy is a third User reference alongside Owner and ReviewBy, told apart
            // from them only by its column.
            References(x => x.TransferReviewBy)
                .Class(typeof(User))
                .Column("ID_0090_TRANSFER_REVIEWBY")
                .Fetch.Select();

            Map(x => x.PostingDate, "POSTINGDATE_3000");

            HasMany(x => x.DiaryReopens)
                .KeyColumn("ID_3000_EXPENSEDIARY")
                .Inverse()
                .Fetch.Select()
                .AsBag();

            // The two bags use different key column names, ID_3000_EXPENSEDIARY and ID_3000_DIARY.
            // Each must match the column that its child's mapping writes, or the bag loads no
            // rows.
            HasMany(x => x.OpenBalances)
                .KeyColumn("ID_3000_DIARY")
                .Inverse()
                .Fetch.Select()
                .AsBag();
        }
    }
}
