/*
 * After each load, marks the session entry of the loaded entity as ReadOnly, looking through a
 * proxy when the object itself has no entry. MergeEventListener and ResetReadOnlyCascadeAction
 * later set such entries back to Loaded.
 */
using NHibernate.Engine;
using NHibernate.Event;
using NHibernate.Proxy;
using NHibernate.UserTypes;
using ILogger = Serilog.ILogger;

namespace Dalnetix.Core.Dao.Hibernate;

public class PostLoadEventListener : IPostLoadEventListener
{
    public void OnPostLoad(PostLoadEvent @event)
    {
        var entity = @event.Entity;
        var session = @event.Session;
        var entry = session.PersistenceContext.GetEntry(entity);
        if (entry == null && entity is INHibernateProxy proxy)
        {
            var unproxied = session.PersistenceContext.Unproxy(proxy);
            entry = session.PersistenceContext.GetEntry(unproxied);
        }

        entry.BackSetStatus(Status.ReadOnly);
    }
}
