/*
 * Maps the ParsedStock entity onto the ParsedStock table: its scalar properties become columns of
 * the same name, and four many-to-one references are stored as foreign key columns.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
    public class ParsedStockMap : ClassMap<ParsedStock>
    {
        public ParsedStockMap()
        {
            Table("ParsedStock");

            // The key column is named ParsedStockId rather than the default Id.
            Id(x => x.Id, "ParsedStockId");
            Map(x => x.Date);
            Map(x => x.ToMarket);
            Map(x => x.InMarket);
            Map(x => x.OutMarket);
            Map(x => x.DalnetixProductId);
            Map(x => x.Stock);
            Map(x => x.PharmacyId);
            Map(x => x.Batch);
            // ExpiryDate is the only property this map marks as nullable.
            Map(x => x.ExpiryDate).Nullable();
            // Passing the column name as the second argument is the same as calling .Column(), the
            // form used below.
            References(x => x.ReportFile, "ReportFileId");
            References(x => x.DistributorBranch, "DistributorBranchId");
            References(x => x.TempInstitution).Column("TempInstitutionId");
            References(x => x.TempProduct).Column("TempProductId");
        }
    }
}
