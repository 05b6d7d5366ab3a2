/*
 * Maps ReportFile by reusing the no-content column mappings and then adding the binary Content
 * column.
 */
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
    public class ReportFileMap : FluentNHibernate.Mapping.ClassMap<ReportFile>
    {
        public ReportFileMap()
        {
            ReportFileNoContentMap.Map<ReportFile>(this);
            // ReadOnly leaves Content out of inserts and updates, so it is only loaded.
            Map(x => x.Content).ReadOnly().CustomSqlType("varbinary(max)").Length(int.MaxValue);
        }
    }
}
