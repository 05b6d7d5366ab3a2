/*
 * Maps presentation versions onto the T0355_CLMPRESENTATIONVERSION table in the dbo schema. Each
 * foreign key is mapped twice: once as a writable id property and once as a read-only reference
 * loaded by a separate select. Code can therefore set the id without loading the related row. A
 * version can also point to the version it replaces.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping;

public class CLMPresentationVersionMapping : BaseMap<CLMPresentationVersion>
{
    public CLMPresentationVersionMapping() : base(355, Cluster.VersionId_1)
    {
        Table("`T0355_CLMPRESENTATIONVERSION`");
        Schema("dbo");
        // PRESENTATION
        Map(x => x.PresentationId).Column("ID_0350_CLMPRESENTATION");
        // ReadOnly stops NHibernate from writing this column a second time, so PresentationId is
        // the property that gets saved.
        References(x => x.Presentation).Class<CLMPresentation>().Column("ID_0350_CLMPRESENTATION").Fetch.Select().ReadOnly();

        Map(x => x.Version).Column("VERSION_0355");
        Map(x => x.Seq).Column("SEQ_0355");
        Map(x => x.IsMajor).Column("IS_MAJOR_0355");
        Map(x => x.Type).Column("TYPE_0355");
        Map(x => x.Url).Column("URL_0355");
        Map(x => x.Icon).Column("ICON_0355");
        Map(x => x.Manifest).Column("MANIFEST_0355");
        // SQL Server evaluates DATALENGTH inside the select, so the byte size is read without
        // loading the data column. A formula cannot be written, hence ReadOnly.
        Map(x => x.Size).Formula("DATALENGTH(DATA_0355)").ReadOnly();
        Map(x => x.StateCode).Column("STATE_CODE_0355");

        Map(x => x.ReplacesId).Column("ID_0355_REPLACES");
        // This is a self-reference that is only written through ReplacesId. When that id is null,
        // the reference loads as null.
        References(x => x.Replaces).Class<CLMPresentationVersion>().Nullable().Column("ID_0355_REPLACES").Fetch.Select().ReadOnly();

        Map(x => x.JobCode).Column("JOBCODE_0355");
        Map(x => x.DateOfPreparation).Column("DATE_OF_PREPARATION_0355");
        Map(x => x.DigiSignRef).Column("DIGISIGN_REF_0355");
        // QNR
        Map(x => x.QnrOrgUnitList).Column("QNR_ORGUNIT_IDLST_0355");
        Map(x => x.QnrSpecializationList).Column("QNR_SPEC_IDLST_0355");
        Map(x => x.QnrActivityTypeList).Column("QNR_ACTTYPE_IDLST_0355");
        Map(x => x.QnrDramerexTypeList).Column("QNR_BEITYPE_IDLST_0355");
        Map(x => x.QnrPersonOrInstitutionTypeList).Column("QNR_PERSINSTTYPE_IDLST_0355");
        Map(x => x.QnrVisitFrequencyList).Column("QNR_VISITFREQUENCY_LST_0355");
        Map(x => x.QnrActiveFrom).Column("QNR_DATEACTIVEFROM_0355");
        Map(x => x.QnrActiveTo).Column("QNR_DATEACTIVETO_0355");
        Map(x => x.QnrMandatory).Column("QNR_MANDATORY_0355");
        Map(x => x.QnrClosed).Column("QNR_CLOSED_0355");
        Map(x => x.QnrActive).Column("QNR_ACTIVE_0355");
    }
}
