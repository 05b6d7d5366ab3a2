/*
 * Maps the EdEntry entity to the dbo T3002_EDENTRY table for NHibernate through FluentNHibernate.
 * Its many-to-one references are loaded by an outer join in the same query as the entry, and its
 * three child collections are loaded by separate selects. Those collections are inverse, so the
 * child rows own the ID_3002_EDENTRY key, and their own mappings must set it. The number passed to
 * the base constructor matches the 3002 in the table name and in the column suffixes.
 */
using FluentNHibernate.Mapping;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using ED = Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class EdEntryMapping : BaseMap<EdEntry>
    {
        public EdEntryMapping() : base(3002, Cluster.VersionId_1, true, true)
        {
            // The backticks make NHibernate quote the table name as an identifier, whatever the
            // dialect.
            Table("`T3002_EDENTRY`");

            Schema("dbo");

            // Not.Nullable puts a NOT NULL constraint on ID_3000_DIARY, so an entry cannot be
            // saved without its diary. Fetch.Join loads the diary in the same SELECT as the entry.
            References(x => x.Diary)
                .Class(typeof(ED.ExpenseDiary))
                .Column("ID_3000_DIARY")
                .Not.Nullable()
                .Fetch.Join();

            // EdEntryType and PaymentType below both point at DramerexType, told apart only by their
            // column, so swapping the column names would silently swap the meanings.
            References(x => x.EdEntryType)
                .Class(typeof(DramerexType))
                .Column("ID_0023_EDENTRYTYPE")
                .Fetch.Join();

            Map(x => x.Date, "DATE_3002")
                .Not.Nullable()
                .CustomType<UtcDateTimeTypeWithConversion>();

            Map(x => x.ReviewDate, "REVIEWDATE_3002")
                .CustomType<UtcDateTimeTypeWithConversion>();

            Map(x => x.Status, "STATUS_3002")
                .CustomType<DescribedEnumStringType<EdEntryStatus>>();

            References(x => x.CostCenter)
                .Class(typeof(CostCenter))
                .Column("ID_0700_COSTCENTER")
                .Fetch.Join();

            References(x => x.Product)
                .Class(typeof(Dalnetix.Common.Domain.Product))
                .Column("ID_0600_PRODUCT")
                .Fetch.Join();

            References(x => x.Brand)
                .Class(typeof(Brand))
                .Column("ID_0601_BRAND")
                .Fetch.Join();

            Map(x => x.No, "NO_3002");

            // Scale(2) declares two digits after the decimal point. AmountNet and AmountGross do
            // the same, while AmountVat below sets no scale.
            Map(x => x.Amount, "AMOUNT_3002")
                .Scale(2);

            Map(x => x.Currency, "CURRENCY_3002");

            Map(x => x.Description, "DESCR_3002");

            Map(x => x.RevisionNote, "REVNOTE_3002");

            Map(x => x.Vat, "VAT_3002");

            Map(x => x.AmountNet, "AMOUNTNET_3002")
                .Scale(2);

            Map(x => x.AmountGross, "AMOUNTGROSS_3002")
                .Scale(2);

            Map(x => x.UseGrossAmt, "USEGROSSAMT_3002");

            Map(x => x.InVoiceNo, "INVOICENO_3002");

            // Unlike Date, ReviewDate and ApprovedDate, InVoiceDate has no custom type and uses
            // NHibernate's default mapping for its property type.
            Map(x => x.InVoiceDate, "INVOICEDATE_3002");

            Map(x => x.SupplNo, "SUPPLNO_3002");

            Map(x => x.AmountVat, "AMOUNTVAT_3002");

            Map(x => x.SapAccount, "SAPACCOUNT_3002");

            // AnsiString stores Approved as a non-Unicode string column, varchar rather than
            // nvarchar, and Nullable allows it to be empty.
            Map(x => x.Approved, "APPROVED_3002")
                .CustomType("AnsiString")
                .Nullable();

            Map(x => x.ApprovedDate, "APPROVEDATE_3002")
                .CustomType<UtcDateTimeTypeWithConversion>();

            Map(x => x.PaidVisa, "PAIDVISA_3002");

            References(x => x.PaymentType)
                .Class(typeof(DramerexType))
                .Column("ID_0023_PAYMENTTYPE")
                .Fetch.Join();

            References(x => x.GeoUnit)
                .Class(typeof(GeoUnit))
                .Column("ID_0110_GEOUNIT")
                .Fetch.Join();

            References(x => x.EdEntryDescription)
                .Class(typeof(EdEntryDescription))
                .Column("ID_3006_EDENTRYDESCRIPTION")
                .Fetch.Join();

            // ReviewBy and ApprovedBy both point at User and are told apart only by their columns.
            References(x => x.ReviewBy)
                .Class(typeof(User))
                .Column("ID_0090_REVIEWBY")
                .Fetch.Join();

            References(x => x.ApprovedBy)
                .Class(typeof(User))
                .Column("ID_0090_APPROVEDBY")
                .Fetch.Join();

            Map(x => x.Supplier, "SUPPLIER_3002");

            // Because the bag is inverse, adding an item to it writes no key by itself. The link
            // is saved through EdEntryTrackingEntry's own EdEntry reference on the same
            // ID_3002_EDENTRY column. AsBag allows duplicates and keeps no order.
            HasMany(x => x.EdEntryTrackingEntry)
                .KeyColumn("ID_3002_EDENTRY")
                .Inverse()
                .Fetch.Select()
                .AsBag();

            HasMany(x => x.EdUpValues)
                .KeyColumn("ID_3002_EDENTRY")
                .Inverse()
                .Fetch.Select()
                .AsBag();

            // Paired with EdEntryTarget's EdEntry reference on the same ID_3002_EDENTRY column,
            // which must be set for a target to appear here.
            HasMany(x => x.Targets)
                .KeyColumn("ID_3002_EDENTRY")
                .Inverse()
                .Fetch.Select()
                .AsBag();
        }
    }
}
