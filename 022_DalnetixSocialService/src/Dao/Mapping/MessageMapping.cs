/*
 * Maps Message to T0900_MESSAGE with its scalar columns, two DramerexType references and three
 * child collections, each loaded by separate selects rather than joins.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Social.Service.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Social.Service.Dao.Mapping
{
    public class MessageMapping : BaseMap<Message>
    {
        public MessageMapping()
            : base(900, Cluster.VersionId_3, true, true)
        {
            Table("`T0900_MESSAGE`");
            Schema("dbo");
            Map(x => x.Title, "TITLE_0900");
            Map(x => x.Description, "DESCRIPTION_0900");
            Map(x => x.Content, "CONTENT_0900");
            Map(x => x.Author, "AUTHOR_0900");
            Map(x => x.Submitter, "SUBMITTER_0900");
            Map(x => x.Published, "PUBLISHED_0900");
            Map(x => x.Priority, "PRIORITY_0900");
            Map(x => x.Delay, "DELAY_0900");
            References(x => x.Location)
                .Class(typeof(DramerexType))
                .Column("ID_0023_LOCATION")
                .Fetch.Select();
            // MessageDao filters on Application.Id, which resolves through this reference's
            // ID_0023_APPLICATION column.
            References(x => x.Application)
                .Class(typeof(DramerexType))
                .Column("ID_0023_APPLICATION")
                .Fetch.Select();


            // The collections are keyed on ID_0900_MESSAGE, the same column the MessageButton,
            // MessageRelation and MessageResult mappings use for their Message reference. The
            // numbers 906, 901 and 907 match those mappings' base numbers; Relations is the
            // collection MessageDao joins through.
            HasManyActive(x => x.Buttons, "ID_0900_MESSAGE", 906).AsBag()
                .Fetch.Select();

            HasManyActive(x => x.Relations, "ID_0900_MESSAGE", 901)
                .AsBag()
                .Fetch.Select();

            HasManyActive(x => x.Results, "ID_0900_MESSAGE", 907)
                .AsBag()
                .Fetch.Select();
        }
    }
}
