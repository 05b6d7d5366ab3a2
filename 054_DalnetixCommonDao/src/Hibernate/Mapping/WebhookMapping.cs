/*
 * Maps Webhook records with ClassMap, not BaseMap, so the id and every column, including the add
 * date, are declared in this constructor.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class WebhookMapping : ClassMap<Webhook>
    {
        public WebhookMapping()
        {
            Table("`T0184_WEBHOOK`");
            Schema("dbo");

            // With GeneratedBy.Assigned, NHibernate produces no id itself, so the caller must set
            // Id before saving a webhook.
            Id(x => x.Id).Column("ID_0184").GeneratedBy.Assigned();

            Map(x => x.Adddate).Column("ADDDATE_0184").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.EnvelopeId).Column("ENVELOPE_ID_0184");
            Map(x => x.RecipientId).Column("RECIPIENT_ID_0184");
            Map(x => x.Event).Column("EVENT_0184");
            Map(x => x.Time).Column("TIMEUTC_0184").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Status).Column("STATUS_0184");
            // Flag is stored through DescribedEnumStringType<ObjectState>, a string-based enum
            // type. Add date and time both go through UtcDateTimeTypeWithConversion.
            Map(x => x.Flag).Column("FLAG_0184").CustomType<DescribedEnumStringType<ObjectState>>();
            Map(x => x.ContractId).Column("ID_3100_CONTRACT");
            Map(x => x.Recipient).Column("RECIPIENT_0184");
        }
    }
}
