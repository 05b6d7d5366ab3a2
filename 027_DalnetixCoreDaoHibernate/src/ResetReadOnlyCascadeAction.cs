/*
 * Cascading action that sets read-only session entries of associated objects back to Loaded;
 * MergeEventListener runs it after update. Uninitialized proxies and collections are skipped, so
 * the cascade never forces a load.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Event;
using NHibernate.Proxy;
using NHibernate.Type;
using System.Threading;

namespace Dalnetix.Core.Dao.Hibernate;

public class ResetReadOnlyCascadeAction : CascadingAction
{
    /// <summary>
    /// The reset only changes in-memory entry state, so the async form calls the sync version and
    /// returns a completed task.
    /// </summary>
    public override Task CascadeAsync(IEventSource session, object child, string entityName, object anything,
        bool isCascadeDeleteEnabled, CancellationToken cancellationToken)
    {
        Cascade(session, child, entityName, anything, isCascadeDeleteEnabled);
        return Task.CompletedTask;
    }

    public override void Cascade(IEventSource session, object child, string entityName, object anything,
        bool isCascadeDeleteEnabled)
    {
        if (NHibernateUtil.IsInitialized(child))
        {
            // A proxy is replaced by its target, because the session entry belongs to the real
            // object.
            object entity = session.PersistenceContext.Unproxy(child);

            var entry = session.PersistenceContext.GetEntry(entity);
            // Immutable entities stay read-only, and entries that are not read-only are left as
            // they are.
            if (entry != null && entry.Persister.IsMutable && entry.IsReadOnly)
            {
                entry.BackSetStatus(Status.Loaded);
            }
        }
    }

    public override IEnumerable GetCascadableChildrenIterator(IEventSource session,
        NHibernate.Type.CollectionType collectionType, object collection)
    {
        // Only the collection's elements that are already loaded are visited.
        return GetLoadedElementsIterator(session, collectionType, collection);
    }

    public override bool DeleteOrphans
    {
        get { return true; }
    }
}
