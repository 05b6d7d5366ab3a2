namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using FluentNHibernate.Mapping;
    using Dalnetix.Common.Domain;

    /// <summary>
    /// Mapování asociativí třídy PersonActivity
    /// </summary>
    public class PersonActivityMapping : SubclassMap<PersonActivity>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonActivityMapping"/> class.
        /// </summary>
        public PersonActivityMapping()
        {
            // Subclass of a discriminated hierarchy; lazy loading lets the Person and Workplace
            // references be proxies until used.
            this.LazyLoad();

            // The raw RELBE1 type value is mapped next to the Workplace reference on the RELBE1
            // key column.
            this.Map(x => x.Relbe1Type, "ID_0002_RELBE1");
            this.References(x => x.Person).Class(typeof(Person)).Column("ID_0001_REFBE").LazyLoad().Fetch.Select();
            this.References(x => x.Workplace).Class(typeof(Workplace)).Column("ID_0001_RELBE1").LazyLoad().Fetch.Select();

            // Rows whose discriminator equals 10 load as PersonActivity; the value must stay
            // unique within this hierarchy.
            this.DiscriminatorValue(10);
        }

        #endregion
    }
}
