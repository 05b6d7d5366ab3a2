/*
 * Maps CLMPresentation to T0350_CLMPRESENTATION, the row that CLMDataDefinition points to. Besides
 * plain columns, two properties are computed in SQL at load time, the status is stored as enum
 * text, and the presentation keeps two nullable links to its published and latest versions.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using NHibernate.Type;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class CLMPresentationMapping : BaseMap<CLMPresentation>
    {
        public CLMPresentationMapping(): base(350, Cluster.VersionId_1, true, true)
        {
            this.Table("`T0350_CLMPRESENTATION`");
            this.Schema("dbo");
            _ = this.Map(x => x.Name).Column("NAME_0350");
            _ = this.Map(x => x.Url).Column("URL_0350");
            _ = this.Map(x => x.Type).Column("TYPE_0350");
            _ = this.Map(x => x.Version).Column("VERSION_0350");
            _ = this.Map(x => x.Icon).Column("ICON_0350");
            // Size is a formula, so the database returns DATALENGTH(DATA_0350), the byte count of
            // that column, while the data itself is not loaded. Formula properties are never
            // written back.
            _ = this.Map(x => x.Size).Formula("DATALENGTH(DATA_0350)");
            _ = this.Map(x => x.Manifest).Column("MANIFEST_0350");
            // This is a SQL Server XML query on the manifest column: it takes the first
            // /clm-app/settings/group node as nvarchar(400). If that node is absent, the result is
            // NULL.
            _ = this.Map(x => x.FolderName).Formula("MANIFEST_0350.value('(/clm-app/settings/group)[1]', 'nvarchar(400)')").ReadOnly();
            _ = this.Map(x => x.Description).Column("DESCR_0350");
            _ = this.References(x => x.Questionaire).Class(typeof(StdQuestionaire)).Column("ID_0300_STDQUESTIONAIRE").Fetch.Select();
            // EnumStringType stores the enum member name as text instead of its number, in a
            // column declared with length 5.
            _ = this.Map(x => x.StatusCode).Column("STATUS_CODE_0350").CustomType<EnumStringType<ClmStatus>>().Length(5);
            _ = this.Map(x => x.JobCodeRoot).Column("JOBCODE_ROOT_0350");
            // Both version links allow NULL, for example when no version has been published yet,
            // and both point to the same CLMPresentationVersion type.
            _ = this.References(x => x.PublishedVersion).Class(typeof(CLMPresentationVersion)).Nullable().Column("ID_0355_PUBLISHED").Fetch.Select();
            _ = this.References(x => x.LatestVersion).Class(typeof(CLMPresentationVersion)).Nullable().Column("ID_0355_LATEST").Fetch.Select();

        }
    }
}
