/*
 * Maps the link row between an org unit and a period, with a relation type and its own validity
 * range. All three references are required, and each loads by a separate select.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the PeriodOrgUnit business object
    /// </summary>
    public class PeriodOrgUnitMapping : BaseMap<PeriodOrgUnit>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PeriodOrgUnitMapping"/> class.
        /// </summary>
        public PeriodOrgUnitMapping() : base(3803, Cluster.VersionId_1)
        {
            this.Table("`T3803_ORGUNITPERIODREL`");
            this.Schema("dbo");
            this.LazyLoad();


            // Fields
            this.Map(x => x.ValidFrom, "VALID_FROM_3803").CustomType<UtcDateTimeTypeWithConversion>();
            // Both validity ends use the same custom UTC date type as the period's own range.
            this.Map(x => x.ValidTo, "VALID_TO_3803").CustomType<UtcDateTimeTypeWithConversion>();

            // References
            this.References(x => x.RelationType).Class(typeof(DramerexType)).Not.Nullable().Column("ID_0023_PERIODRELTYPE").Fetch.Select();
            this.References(x => x.OrgUnit).Class(typeof(OrgUnit)).Not.Nullable().Column("ID_0100_ORGUNIT").Fetch.Select();
            // PeriodMapping's inverse PeriodOrgUnits collection is keyed on this same column, so
            // this reference alone decides which period lists the link.
            this.References(x => x.Period).Class(typeof(Period)).Not.Nullable().Column("ID_3800_PERIOD").Fetch.Select();
        }

        #endregion

    }
}
