/*
 * Maps a period with its date range, key, name and a required type, plus the org unit links that
 * point back to it. The links collection is inverse: PeriodOrgUnitMapping's Period reference
 * writes the shared ID_3800_PERIOD column, while this collection only reads it and loads by a
 * separate select.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the Period business object
    /// </summary>
    public class PeriodMapping : BaseMap<Period>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PeriodMapping"/> class.
        /// </summary>
        public PeriodMapping() : base(3800, Cluster.VersionId_1)
        {
            this.Table("`T3800_PERIOD`");
            this.Schema("dbo");
            this.LazyLoad();

            // Fields
            this.Map(x => x.DateFrom, "DATE_FROM_3800").CustomType<UtcDateTimeTypeWithConversion>();
            // Like DateFrom, the end date passes through the custom UTC date type rather than the
            // default DateTime handling.
            this.Map(x => x.DateTo, "DATE_TO_3800").CustomType<UtcDateTimeTypeWithConversion>();
            this.Map(x => x.Key, "KEY_3800");
            this.Map(x => x.Name, "NAME_3800");

            // References
            this.References(x => x.PeriodType).Class(typeof(DramerexType)).Not.Nullable().Column("ID_0023_PERIODTYPE").Fetch.Select();

            // Sets
            this.HasMany(x => x.PeriodOrgUnits).KeyColumn("ID_3800_PERIOD").Inverse().AsBag().Fetch.Select();
        }

        #endregion

    }
}
