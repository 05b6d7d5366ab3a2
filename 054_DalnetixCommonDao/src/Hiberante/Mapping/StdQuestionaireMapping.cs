/*
 * Maps the StdQuestionaire entity onto the dbo.T0300_STDQUESTIONAIRE table with FluentNHibernate,
 * pairing each scalar property with a column that ends in 0300. Two inverse bags hang results and
 * presentations off the questionnaire's key, and the questionnaire type is a many-to-one to
 * DramerexType. All three associations load by separate selects rather than inside the main query.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    using FluentNHibernate.Mapping;
    
    public class StdQuestionaireMapping : BaseMap<StdQuestionaire> 
    {
        public StdQuestionaireMapping() : base(300, Cluster.VersionId_1, true, true)
        {
            this.Table("`T0300_STDQUESTIONAIRE`");
            this.Schema("dbo");
            this.Map(x => x.Active).Column("ACTIVE_0300");
            this.Map(x => x.ActiveFrom).Column("DATEACTIVEFROM_0300");
            this.Map(x => x.ActiveTo).Column("DATEACTIVETO_0300");
            // The _IDLST columns are mapped with Map, not as collections, so each of these lists
            // is held in a single column of the questionnaire row.
            this.Map(x => x.ActivityTypeList).Column("ACTTYPE_IDLST_0300");
            this.Map(x => x.DramerexTypeList).Column("BEITYPE_IDLST_0300");
            this.Map(x => x.Closed).Column("CLOSED_0300");
            this.Map(x => x.Data).Column("DATA_0300");
            this.Map(x => x.Description).Column("DESCR_0300");
            this.Map(x => x.Key).Column("KEY_0300");
            this.Map(x => x.Mandatory).Column("MANDATORY_0300");
            this.Map(x => x.Name).Column("NAME_0300");
            this.Map(x => x.OrgUnitList).Column("ORGUNIT_IDLST_0300");
            this.Map(x => x.PersonOrInstitutionTypeList).Column("PERSINSTTYPE_IDLST_0300");
            this.Map(x => x.SpecializationList).Column("SPEC_IDLST_0300");
            // Inverse: results own ID_0300_STDQNR, so saving the questionnaire does not write their
            // foreign key.
            this.HasMany(x => x.StdQnrResults).KeyColumn("ID_0300_STDQNR").Inverse().Fetch.Select().AsBag();
            // The questionnaire type is read as a DramerexType row through ID_0023_QNRTYPE and loaded
            // by a separate select.
            this.References(x => x.QnrType).Class(typeof(DramerexType)).Column("ID_0023_QNRTYPE").Fetch.Select();
            // Also inverse, but the presentations table names its key to the questionnaire
            // ID_0300_STDQUESTIONAIRE, not ID_0300_STDQNR like the results do.
            this.HasMany(x => x.ClmPresentations).KeyColumn("ID_0300_STDQUESTIONAIRE").Inverse().Fetch.Select().AsBag();
            this.Map(x => x.VisitFrequencyList).Column("VISITFREQUENCY_LST_0300");
            this.Map(x => x.Sorder).Column("SORDER_0300");
        }
    }
}
