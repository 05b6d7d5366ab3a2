/*
 * Stamps audit data on entities as they are merged and lifts the read-only status that
 * PostLoadEventListener gives loaded entries. On the plain merge path, PrepareOnMerge fills the
 * id, the prefixed user name, dates, origin and state on a BaseObject and records the id in the
 * event's RequestedId. It then builds the named query RefreshForSync, which OnMerge runs before
 * handing the event to the base listener. On the path that carries a dictionary of already copied
 * objects, the merged object's session entry is looked up, unwrapping a proxy if needed. If that
 * entry is mutable but read-only, it is set back to Loaded and ResetReadOnly is cascaded to
 * associated objects before the base merge runs. The sync and async overloads repeat the same
 * steps.
 */
#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Server;
using NHibernate;
using NHibernate.Collection;
using NHibernate.Engine;
using NHibernate.Engine.Loading;
using NHibernate.SqlTypes;
using NHibernate.Type;
using ILogger = Serilog.ILogger;

// Zatim je to ucinene na UTC datum

namespace Dalnetix.Core.Dao.Hibernate;
using NHibernate.Event.Default;
using NHibernate.Event;
using System.Collections;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Core;
using NHibernate.Engine;
using NHibernate.Proxy;
using Dalnetix.Common.Domain;

public class MergeEventListener : DefaultMergeEventListener
{
    /// <summary>
    /// Fallback editor name, used when the current principal has no name.
    /// </summary>
    private const string DATA_ADMIN = "data_admin";
    private static readonly ILogger Log = Serilog.Log.ForContext<MergeEventListener>();

    /// <summary>
    /// One shared cascade action; it keeps no per-call state, so a static instance serves every
    /// merge.
    /// </summary>
    private static readonly CascadingAction ResetReadOnly = new ResetReadOnlyCascadeAction();

    /// <summary>
    /// Default prefix for stamped user names; an entry in UserPrefixMap under "C" or "W" overrides
    /// it.
    /// </summary>
    public string? UserPrefix { get; set; }
    public Dictionary<string, string> UserPrefixMap = [];

    private IQuery? PrepareOnMerge(MergeEvent @event)
    {
        // Original is preferred over Entity; an object that is not a BaseObject becomes null here,
        // and no stamping and no query happen for it.
        var entity = @event.Original as BaseObject ?? @event.Entity as BaseObject;
        if (entity is not Object001 && entity != null)
        {
            var name = SecurityPrincipalHelper.Context.CurrentPrincipal?.GetName();
            if (string.IsNullOrEmpty(name))
            {
                Log.Warning("Thread.CurrentPrincipal is empty.");
                name = DATA_ADMIN;
            }

            var appInfo = AppInfoContext.Get();
            // For example, with UserPrefix "X", map entry "W" to "Y" and a web app, "user1"
            // becomes "Yuser1"; a non-web app with no "C" entry gets "Xuser1".
            name = GetUserWithPrefix(name, appInfo);

            Guid id;
            // An empty Id marks a new record. It gets a fresh Guid, creator, editor, origin and
            // state Active, and dates that are already set are kept.
            if (entity.Id == Guid.Empty)
            {
                id = Guid.NewGuid();
                if (entity.Adddate == null) entity.Adddate = DateTime.Now.ToUtcKind();
                if (entity.Changedate == null) entity.Changedate = DateTime.Now.ToUtcKind();
                if (string.IsNullOrEmpty(name))
                {
                    name = DATA_ADMIN;
                }

                entity.Adduser = name;
                entity.Changeuser = name;
                var origin = ObjectOrigin.Default;
                // Origin is WEB only when app info is present and IsWeb is true; a null AppInfo
                // gives the default origin.
                if (appInfo is { IsWeb: true })
                {
                    origin = ObjectOrigin.WEB;
                }
                entity.Origin = origin;
                entity.Flag = ObjectState.Active;

            }
            else
            {
                // An existing record keeps its id, and Changeuser is always overwritten.
                // Changedate is only filled when it is null, so a date that is already set is not
                // refreshed.
                id = entity.Id;
                if (entity.Changedate == null) entity.Changedate = DateTime.Now.ToUtcKind();
                entity.Changeuser = name;
            }

            // The id chosen above is stored on the event, and the query below reads it back from
            // there.
            @event.RequestedId = id;

            // For a new record this logs Guid.Empty, because the fresh Guid goes only into
            // RequestedId, not into entity.Id.
            Log.Debug("Saving {Type},{Id}", entity.GetType().Name, entity.Id);
            // The named query must be mapped in the session factory. It receives the id, the type
            // number, the editor name, sync 1 and the description text of the Flag enum value.
            return ((ISession)@event.Session).GetNamedQuery("RefreshForSync")
                .SetParameter("id", @event.RequestedId)
                .SetParameter("idtab", entity.BeTypeNumber)
                .SetParameter("user", entity.Changeuser)
                .SetParameter("sync", 1)
                .SetParameter("flag", DescribedEnumHelper<ObjectState>.GetDescriptionOf(entity.Flag));
        }

        return null;
    }

    /// <summary>
    /// Key "C" is used for non-web callers and "W" for web callers. A map entry wins over
    /// UserPrefix, a null map is skipped, and with neither the name comes back unchanged.
    /// </summary>
    private string GetUserWithPrefix(string? user, AppInfo? appInfo)
    {
        var userId = "C";
        if (appInfo is { IsWeb: true }) userId = "W";

        var prefix = string.Empty;
        if (!string.IsNullOrEmpty(UserPrefix))
        {
            prefix = UserPrefix;
        }

        if (UserPrefixMap?.TryGetValue(userId, out var userPrefixRaw) ?? false)
        {
            prefix = userPrefixRaw;
        }

        return prefix + user;
    }

    /// <summary>
    /// The query is run with UniqueResult and its result is discarded, so it executes before the
    /// base merge writes anything.
    /// </summary>
    public override void OnMerge(MergeEvent @event)
    {
        PrepareOnMerge(@event)?.UniqueResult();
        base.OnMerge(@event);
    }

    public override async Task OnMergeAsync(MergeEvent @event, CancellationToken cancellationToken)
    {
        var query = PrepareOnMerge(@event);
        if (query != null)
        {
            await query.UniqueResultAsync(cancellationToken).ConfigureAwait(false);
        }

        await base.OnMergeAsync(@event, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the session entry for Original or Entity, retrying with the unproxied object for a
    /// proxy; it returns null when the session does not track the object.
    /// </summary>
    private EntityEntry? PrepareOnMergeWithDictionary(MergeEvent @event)
    {
        var entity = @event.Original ?? @event.Entity;
        var source = @event.Session;

        var entry = source.PersistenceContext.GetEntry(entity);
        if (entry == null)
        {
            // Proxy 
            if (entity is INHibernateProxy proxy)
            {
                var unproxied = source.PersistenceContext.Unproxy(proxy);
                entry = source.PersistenceContext.GetEntry(unproxied);
            }
        }

        return entry;
    }

    public override void OnMerge(MergeEvent @event, IDictionary copiedAlready)
    {
        var entry = PrepareOnMergeWithDictionary(@event);
        // Only mutable entities that are read-only are reset; the cascade then frees associated
        // objects as well, before the base merge handles them.
        if (entry != null && entry.Persister.IsMutable && entry.IsReadOnly)
        {
            entry.BackSetStatus(Status.Loaded);
            CascadeOnUpdate(@event, entry.Persister, @event.Original);
        }

        base.OnMerge(@event, copiedAlready);
    }

    public override async Task OnMergeAsync(MergeEvent @event, IDictionary copiedAlready,
        CancellationToken cancellationToken)
    {
        var entry = PrepareOnMergeWithDictionary(@event);
        if (entry != null && entry.Persister.IsMutable && entry.IsReadOnly)
        {
            entry.BackSetStatus(Status.Loaded);
            await CascadeOnUpdateAsync(@event, entry.Persister, @event.Original, cancellationToken)
                .ConfigureAwait(false);
        }

        await base.OnMergeAsync(@event, copiedAlready, cancellationToken).ConfigureAwait(false);
    }


    /// <summary>
    /// The cascade level is raised for the duration of the cascade; the finally block lowers it
    /// again even when the cascade throws, so the level stays balanced.
    /// </summary>
    private static void CascadeOnUpdate(MergeEvent @event, NHibernate.Persister.Entity.IEntityPersister persister,
        object entity)
    {
        var source = @event.Session;
        var persistenceContext = source.PersistenceContext;
        persistenceContext.IncrementCascadeLevel();
        try
        {
            // Runs ResetReadOnly over the entity's cascading associations at the after-update
            // point.
            new Cascade(ResetReadOnly, CascadePoint.AfterUpdate, source)
                .CascadeOn(persister, entity);
        }
        finally
        {
            persistenceContext.DecrementCascadeLevel();
        }
    }

    private static async Task CascadeOnUpdateAsync(MergeEvent @event,
        NHibernate.Persister.Entity.IEntityPersister persister, object entity, CancellationToken cancellationToken)
    {
        var source = @event.Session;
        var persistenceContext = source.PersistenceContext;
        persistenceContext.IncrementCascadeLevel();
        try
        {
            await new Cascade(ResetReadOnly, CascadePoint.AfterUpdate, source)
                .CascadeOnAsync(persister, entity, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            persistenceContext.DecrementCascadeLevel();
        }
    }
}
