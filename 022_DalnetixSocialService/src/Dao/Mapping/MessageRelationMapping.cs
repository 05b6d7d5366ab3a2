/*
 * Maps MessageRelation to T0901_MSGRELATION. User, OrgUnit, Type, Institution and Person are plain
 * id columns, so queries compare them to Guids directly. Only Message is an entity reference, and
 * queries reach it as Message.Id.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Social.Service.Domain;

namespace Dalnetix.Social.Service.Dao.Mapping
{
    public class MessageRelationMapping : BaseMap<MessageRelation>
    {
        public MessageRelationMapping() : base(901, Cluster.VersionId_1, true, true)
        {
            Table("`T0901_MSGRELATION`");
            Schema("dbo");
            Map(x => x.User, "ID_0090_USER");
            Map(x => x.OrgUnit, "ID_0100_ORGUNIT");
            Map(x => x.Type, "ID_0023_BEITYPE");
            Map(x => x.Institution, "ID_0012_INSTITUTION");
            Map(x => x.Person, "ID_0010_PERSON");
            References(x => x.Message)
                .Class(typeof(Message))
                .Column("ID_0900_MESSAGE")
                .Fetch.Select();
        }
    }
}
