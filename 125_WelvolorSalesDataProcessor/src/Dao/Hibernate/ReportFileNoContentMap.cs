/*
 * Fluent NHibernate mapping of the ReportFile table for the entity without content. The static Map
 * holds the shared columns, so the mapping of the full entity calls it and adds only its content.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
    /// <summary>
    /// Maps a report file without its content; Map maps the same columns for ReportFile, which
    /// adds the content.
    /// </summary>
    public class ReportFileNoContentMap : ClassMap<ReportFileNoContent>
    {
        public ReportFileNoContentMap()
        {
            // Explicit polymorphism keeps queries for ReportFileNoContent from also loading
            // ReportFile, its subtype mapped to the same table.
            Polymorphism.Explicit();
            Map(this);
        }

        /// <summary>
        /// The constraint lets the map of any type derived from ReportFileNoContent reuse these
        /// columns.
        /// </summary>
        public static void Map<T>(ClassMap<T> map) where T : ReportFileNoContent
        {
            map.Table("ReportFile");
            map.Id(x => x.Id).Column("ReportFileId");
            map.Map(x => x.OriginalFilename);
            map.Map(x => x.FileType);
            map.Map(x => x.ProcessState);
            map.Map(x => x.DateOfSale);
            map.Map(x => x.LastDateOfSale);
            map.Map(x => x.CreatedDate);
            map.Map(x => x.CreatedActor);
            map.Map(x => x.ModifiedDate);
            map.Map(x => x.ModifiedActor);
            map.Map(x => x.RowsProcessed);
            map.Map(x => x.UnitsProcessed);
            map.Map(x => x.ErrorNotificationSent);
            // The branch is loaded through the foreign key DistributorBranchId.
            map.References(x => x.DistributorBranch).Column("DistributorBranchId");
        }
    }
}
