namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the PrintTemplate business object
    /// </summary>
    public class PrintTemplateMapping : BaseMap<PrintTemplate>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintTemplateMapping"/> class.
        /// </summary>
        public PrintTemplateMapping() : base(150, Cluster.VersionId_1)
        {
            // Quoted table name, kept verbatim by NHibernate.
            this.Table("`T0150_PRINTTEMPLATE`");
            this.Schema("dbo");
            this.LazyLoad();

            // Fields
            this.Map(x => x.Data, "DATA_0150");
            this.Map(x => x.Name, "NAME_0150");
            this.Map(x => x.Extension, "EXTENSION_0150");
            // Compressed is stored next to Data, so readers need it to know whether Data must be
            // decompressed; the mapping does not convert.
            this.Map(x => x.Compressed, "COMPRESSED_0150");

            // References
            this.References(x => x.PrintTemplateType).Class(typeof(DramerexType)).Column("ID_0023_PRINTTEMPLATETYPE").Fetch.Select();
        }

        #endregion

    }
}
