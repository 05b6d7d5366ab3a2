/*
 * Handles PersonChangedMessage by evicting cached person details. It removes the entry for the
 * person's own Id and one entry per workplace Id, each keyed as "PersonDetail_" followed by the
 * Id.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Bus;
using Serilog;
using System;
using System.Linq;

namespace Dalnetix.Common.Service.Bus
{
    public class PersonChangedMessageConsumer : BaseMessageConsumer<PersonChangedMessage>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<PersonChangedMessageConsumer>();

        public static readonly string CacheSection = "PersonDetail_";

        public ICacheService CacheService { get; set; }

        public IWorkplaceDao WorkplaceDao { get; set; }

        public override object Consume(PersonChangedMessage msg)
        {
            var wpls = msg.Workplaces != null ? string.Join(",", msg.Workplaces.Select(g => g.ToString()).ToArray()) : "";
            Log.Information("Message recieved: {0}, wpls: {1}", msg.Id, wpls);
            // When no workplaces are listed, they are looked up by the person's Id and written
            // back into the message before eviction. new Guid throws when Id is not a valid Guid
            // string.
            if (msg.Workplaces == null || msg.Workplaces.Length == 0)
            {
                msg.Workplaces = WorkplaceDao.PersonFindWithWorkplace(new Guid(msg.Id)).Select(x => x.Id).ToArray();
                Log.Information("Found workplaces: {0}", string.Join(",", msg.Workplaces.Select(g => g.ToString()).ToArray()));
            }
            // The person's own entry needs a non-empty Id; the workplace entries are removed
            // either way.
            if (!string.IsNullOrEmpty(msg.Id))
            {
                CacheService.Remove(CacheSection + msg.Id);
            }
            foreach (var g in msg.Workplaces)
            {
                CacheService.Remove(CacheSection + g.ToString());
            }
            return true;
        }
    }
}
