/*
 * Maps MessageButton to the quoted table T0906_MSGBUTTON in dbo: a reference back to its Message
 * through ID_0900_MESSAGE, loaded with a separate select, plus the Key and Text columns.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Social.Service.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Social.Service.Dao.Mapping
{
    public class MessageButtonMapping : BaseMap<MessageButton>
    {
        public MessageButtonMapping() : base(906, Cluster.VersionId_1, true, true)
        {
            Table("`T0906_MSGBUTTON`");
            Schema("dbo");

            References(x => x.Message)
                .Class(typeof(Message))
                .Column("ID_0900_MESSAGE")
                .Fetch.Select();

            Map(x => x.Key, "KEY_0906");
            Map(x => x.Text, "TEXT_0906");
        }
    }
}
