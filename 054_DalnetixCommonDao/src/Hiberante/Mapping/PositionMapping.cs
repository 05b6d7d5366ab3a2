namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the Position business object
    /// </summary>
    public class PositionMapping : BaseMap<Position>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionMapping"/> class.
        /// </summary>
        public PositionMapping() : base(15, Cluster.VersionId_1)
        {
            // Quoted table name, kept verbatim by NHibernate.
            this.Table("`T0015_POSITION`");
            this.Schema("dbo");
            this.LazyLoad();

            // Fields
            this.Map(x => x.Key, "KEY_0015");
            this.Map(x => x.Name, "NAME_0015");
            // Sorder is a plain column; any ordering by it happens in queries, not here.
            this.Map(x => x.Sorder, "SORDER_0015");

            // Sets
            this.HasMany(x => x.Workplaces).KeyColumn("ID_0015").Inverse().AsBag().Fetch.Select();
        }

        #endregion

    }
}
