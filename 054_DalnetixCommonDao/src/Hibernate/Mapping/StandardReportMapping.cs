/*
 * Maps StandardReport to dbo.T9400_STANDARDREPORT, with a report type reference and plain columns
 * for key, names, description, URL and path, MIME type, stored data and display settings.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;
using NHibernate.Type;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class StandardReportMapping : BaseMap<StandardReport>
    {
        public StandardReportMapping() : base(9400, Cluster.VersionId_1, true, true)
        {
            Table("`T9400_STANDARDREPORT`");
            Schema("dbo");

            // Rssetting is mapped as a raw id value, while ReportType right after it is a DramerexType
            // reference.
            Map(x => x.Rssetting, "ID_9401_RSSETTING");
            // ReportType is read by its own select and is not marked Not.Nullable, so the mapping
            // allows a report with no type.
            References(x => x.ReportType).Class<DramerexType>().Column("ID_0023_REPORTTYPE").Fetch.Select();
            Map(x => x.Key, "KEY_9400");
            Map(x => x.Name, "NAME_9400");
            Map(x => x.Desc, "DESC_9400");
            Map(x => x.Attribs, "ATTRIBS_9400");
            Map(x => x.ReportUrl, "REPORTURL_9400");
            Map(x => x.RsReportPath, "RSREPORTPATH_9400");
            Map(x => x.Description, "DESCRIPTION_9400");
            Map(x => x.MimeType, "MIMETYPE_9400");
            // Data and ZipData are mapped as plain properties with no Length set, unlike the
            // binary column in LocalBinaryData.
            Map(x => x.Data, "DATA_9400");
            Map(x => x.IsSubReport, "IS_SUBREPORT_9400");
            Map(x => x.DefaultZoom, "DEFAULTZOOM_9400");
            Map(x => x.ZipData, "ZIPDATA_9400");
        }
    }
}
