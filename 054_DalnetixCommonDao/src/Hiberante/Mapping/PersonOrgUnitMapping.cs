namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using FluentNHibernate.Mapping;
    using Dalnetix.Common.Domain;

    /// <summary>
    /// Mapování asociativí třídy PersonOrgUnit
    /// </summary>
    public class PersonOrgUnitMapping : SubclassMap<PersonOrgUnit>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonOrgUnitMapping"/> class.
        /// </summary>
        public PersonOrgUnitMapping()
        {

            // Read-only: NHibernate never writes this column through this reference, so setting
            // Person has no effect on save.
            this.References(x => x.Person).Class(typeof(Person)).Column("ID_0001_BE").Fetch.Select().ReadOnly();

            // Rows with discriminator "ORGUNITLOC" load as PersonOrgUnit.
            this.DiscriminatorValue("ORGUNITLOC");
        }

        #endregion
    }
}
