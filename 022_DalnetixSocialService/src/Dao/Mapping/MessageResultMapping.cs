/*
 * Maps MessageResult to T0907_MSGRESULT. Only Message is an entity reference; user, institution
 * and person are plain id values. This lets the query builders correlate InstitutionId and
 * PersonId directly with MessageRelation's Institution and Person columns.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Social.Service.Domain;

namespace Dalnetix.Social.Service.Dao.Mapping
{
    public class MessageResultMapping : BaseMap<MessageResult>
    {
        public MessageResultMapping() : base(907, Cluster.VersionId_1, true, true)
        {
            Table("`T0907_MSGRESULT`");
            Schema("dbo");
            References(x => x.Message)
                .Class(typeof(Message))
                .Column("ID_0900_MESSAGE")
                .Fetch.Select();
            Map(x => x.UserId, "ID_0090_USER");
            Map(x => x.InstitutionId, "ID_0012_INSTITUTION");
            Map(x => x.PersonId, "ID_0010_PERSON");
            Map(x => x.Key, "KEY_0906");
            Map(x => x.Description, "DESCRIPTION_0900");
            Map(x => x.Text, "TEXT_0906");
        }
    }
}
