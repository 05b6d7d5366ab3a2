namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using FluentNHibernate.Mapping;
    using Dalnetix.Common.Domain;

    /// <summary>
    /// Mapování asociativí třídy PersonNote
    /// </summary>
    public class PersonNoteMapping : SubclassMap<PersonNote>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonNoteMapping"/> class.
        /// </summary>
        public PersonNoteMapping()
        {
            // Every note needs an owning user; the reference is not nullable.
            this.References(x => x.Owner).Class(typeof(User)).Not.Nullable().Column("ID_0001_OWNER").Fetch.Select();
            this.References(x => x.Person).Class(typeof(Person)).Column("ID_0001_REFBE").Fetch.Select();
            // The result reference shares the RELBE1 column naming used by PersonActivity.
            this.References(x => x.Result).Class(typeof(StdQnrResult)).Column("ID_0001_RELBE1").Fetch.Select();

            // Discriminator 10 selects PersonNote; it must not collide with another subclass in
            // the same hierarchy.
            this.DiscriminatorValue(10);
        }

        #endregion
    }
}
