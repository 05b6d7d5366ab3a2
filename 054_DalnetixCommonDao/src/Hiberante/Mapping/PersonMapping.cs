/*
 * Maps a person's names, identifiers, consent fields, birth data and a free data column, with
 * country and person type as references loaded by separate selects. Workplaces and users are
 * inverse bags, both keyed by ID_0010_PERSON on their own tables. Adding to them here writes
 * nothing, because the child's own mapping sets that column.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the Person business object
    /// </summary>
    public class PersonMapping : BaseMap<Person>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonMapping"/> class.
        /// </summary>
        public PersonMapping() : base(10, Cluster.VersionId_2)
        {
            // The number in the table name and the column suffixes is the 10 passed to the base
            // constructor, padded to four digits.
            this.Table("`T0010_PERSON`");
            this.Schema("dbo");
            // LazyLoad lets NHibernate hand out an uninitialized proxy for a person and load the
            // row on first access.
            this.LazyLoad();

            // Fields
            this.Map(x => x.Data, "DATA_0010");
            this.Map(x => x.FirstName, "FNAME_0010");
            this.Map(x => x.Gender, "GENDER_0010");
            this.Map(x => x.Idno1, "IDNO1_0010");
            this.Map(x => x.Idno2, "IDNO2_0010");
            this.Map(x => x.Idno3, "IDNO3_0010");
            this.Map(x => x.LastName, "LNAME_0010");
            this.Map(x => x.MiddleName, "MNAME_0010");
            this.Map(x => x.Pdagree, "PDAGREE_0010");
            // Pdagreedate uses the default date handling, while BirthDate below goes through the
            // custom UTC date type.
            this.Map(x => x.Pdagreedate, "PDAGREEDATE_0010");
            this.Map(x => x.PrintName, "PRINTNAME_0010");
            this.Map(x => x.SortName, "SORTNAME_0010");
            this.Map(x => x.Title1, "TITLE1_0010");
            this.Map(x => x.Title2, "TITLE2_0010");

            this.Map(x => x.BirthNumber, "RC_0010");
            this.Map(x => x.Ico, "ICO_0010");

            this.Map(x => x.BirthDate, "BIRTHDATE_0010").CustomType<UtcDateTimeTypeWithConversion>();

            // References
            this.References(x => x.Country, "ID_0110_COUNTRY").Class(typeof(GeoUnit)).Fetch.Select();

            // References
            this.References(x => x.PersonType).Class(typeof(DramerexType)).Column("ID_0023_PERSONTYPE").Fetch.Select();

            // Sets
            this.HasMany(x => x.Workplaces).KeyColumn("ID_0010_PERSON").Inverse().AsBag().Fetch.Select();
            this.HasMany(x => x.Users).KeyColumn("ID_0010_PERSON").Inverse().AsBag().Fetch.Select();
        }

        #endregion

    }
}
