namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using FluentNHibernate.Mapping;
    using Dalnetix.Common.Domain;

    /// <summary>
    /// Mapování asociativí třídy PersonActivityTarget
    /// </summary>
    public class PersonActivityTargetMapping : SubclassMap<PersonActivityTarget>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonActivityTargetMapping"/> class.
        /// </summary>
        public PersonActivityTargetMapping()
        {
            // Lazy subclass, so the Person reference is proxied until first access.
            this.LazyLoad();

            this.References(x => x.Person).Class(typeof(Person)).Column("ID_0010_PERSON").LazyLoad().Fetch.Select();

            // Rows with discriminator "PERSON" load as PersonActivityTarget; changing it orphans
            // existing rows.
            this.DiscriminatorValue("PERSON");
        }

        #endregion
    }
}
