/*
 * Maps an attachment row for a person. The person, binary data and owner are kept as plain id
 * columns, while the questionnaire result and the attachment type are references loaded by
 * separate selects. The questionnaire result may be null.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the PersonAttachment business object
    /// </summary>
    public class PersonAttachmentMapping : BaseMap<PersonAttachment>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonAttachmentMapping"/> class.
        /// </summary>
        public PersonAttachmentMapping() : base(171, Cluster.VersionId_1)
        {
            this.Table("`T0171_PERSON_ATTACHMENT`");
            this.Schema("dbo");
            this.LazyLoad();

            // Fields
            this.Map(x => x.PersonId, "ID_0010_PERSON");
            // Like PersonId, these ids are stored as raw values, so NHibernate loads no entity for
            // them and the caller must set them.
            this.Map(x => x.BinaryDataId, "ID_9140_BINARYDATA");
            this.Map(x => x.Name, "NAME_0171");
            this.Map(x => x.OwnerId, "ID_0090_OWNER");

            // References
            this.References(x => x.StdQnrResult).Class(typeof(StdQnrResult)).Nullable().Column("ID_0301_STDQNRRESULT").Fetch.Select();
            this.References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_BEITYPE").Fetch.Select();
        }

        #endregion

    }
}
