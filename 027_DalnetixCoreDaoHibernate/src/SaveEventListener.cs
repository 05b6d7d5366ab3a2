/*
 * Stamps audit fields on NHibernate saves and updates, and turns read-only session entries back
 * into writable ones before the standard save-or-update handling. For BaseObject entities, the
 * acting user comes from the security principal; it falls back to DataAdmin when that name is
 * empty and is prefixed by UserPrefix when one is set. Each stamped save or update also runs the
 * "RefreshForSync" named query. OnSaveOrUpdate runs first for each event. It finds the entity's
 * entry, resets a read-only status and cascades ResetReadOnly, and then hands over to the base
 * listener, which calls PerformSave or PerformUpdate.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Core.Server;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Event;
using NHibernate.Event.Default;
using NHibernate.Persister.Entity;
using NHibernate.Proxy;
using Serilog;

namespace Dalnetix.Core.Dao.Hibernate
{
    [SuppressMessage("ReSharper", "NotAccessedField.Local")]
    public class SaveEventListener : DefaultSaveEventListener
    {
        /// <summary>
        /// User name recorded when the current principal yields no name; UserPrefix is still
        /// prepended to it.
        /// </summary>
        private const string DataAdmin = "data_admin";
        private static readonly ILogger Log = Serilog.Log.ForContext<SaveEventListener>();

        /// <summary>
        /// Shared cascade action that CascadeOnUpdate applies to associations after a read-only
        /// entry has been reset to Loaded.
        /// </summary>
        public static readonly CascadingAction ResetReadOnly = new ResetReadOnlyCascadeAction();

        /// <summary>
        /// Prepended to every resolved user name when non-empty, e.g. prefix "ext_" with an empty
        /// principal gives "ext_data_admin".
        /// </summary>
        public string UserPrefix { get; set; }
        public string Origin { get; set; }

        /// <summary>
        /// Only BaseObject entities are stamped and synced here; the base update runs for every
        /// entity either way.
        /// </summary>
        protected override void PerformUpdate(SaveOrUpdateEvent @event, object entity, IEntityPersister persister)
        {
            if (@event.Entity is BaseObject baseObject)
            {
                // Changedate always takes this time, unlike PerformSave, which keeps a Changedate
                // the caller already set.
                var dt = DateTime.Now.ToUtcKind();
                var user = SecurityPrincipalHelper.Context.CurrentPrincipal.GetName();
                // A null or empty principal name falls back to DataAdmin, and a warning is logged.
                if (string.IsNullOrEmpty(user))
                {
                    user = DataAdmin;
                    Log.Warning("Thread.CurrentPrincipal is empty.");
                }

                if (!string.IsNullOrEmpty(UserPrefix))
                    user = UserPrefix + user;
                // Changedate is always set to the current time.
                baseObject.Changedate = dt;
                baseObject.Changeuser = user;
                ((ISession)@event.Session).GetNamedQuery("RefreshForSync")
                        .SetParameter("id", baseObject.Id)
                        .SetParameter("idtab", baseObject.BeTypeNumber)
                        .SetParameter("user", user)
                        .SetParameter("sync", 1)
                        .SetParameter("flag", DescribedEnumHelper<ObjectState>.GetDescriptionOf(baseObject.Flag))
                        .UniqueResult();

                Log.Debug("---- Save {0},{1}", @event.Entity.GetType().Name, baseObject.Id);
            }
            base.PerformUpdate(@event, entity, persister);
        }

        /// <summary>
        /// Handles inserts; only BaseObject entities other than Object001 whose Id is Guid.Empty
        /// receive a new Guid, audit fields, origin and Active flag.
        /// </summary>
        protected override object PerformSave(object entity, object id, IEntityPersister persister, bool useIdentityColumn, object anything, IEventSource source, bool requiresImmediateIdAccess)
        {
            var baseObject = entity as BaseObject;
            // The null-conditional means a missing principal also ends in the DataAdmin fallback.
            var user = SecurityPrincipalHelper.Context.CurrentPrincipal?.GetName();
            Guid? guid = null;
            if (string.IsNullOrEmpty(user))
            {
                Log.Warning("Thread.CurrentPrincipal is empty.");
                user = DataAdmin;
            }
            if (!string.IsNullOrEmpty(UserPrefix))
                user = UserPrefix + user;
            // Entities that are not BaseObject, and Object001 instances, skip stamping and are
            // saved with the identifier they arrived with.
            if (baseObject != null && !(baseObject is Object001))
            {
                if (baseObject.Id == Guid.Empty)
                {
                    guid = Guid.NewGuid();
                    // ??= keeps an Adddate or Changedate the caller already set and fills only
                    // missing ones.
                    baseObject.Adddate ??= DateTime.Now.ToUtcKind();
                    baseObject.Changedate ??= DateTime.Now.ToUtcKind();

                    if (string.IsNullOrEmpty(user))
                        user = DataAdmin;

                    baseObject.Adduser = user;
                    baseObject.Changeuser = user;

                    var appInfo = AppInfoContext.Get();
                    var origin = ObjectOrigin.Default;

                    // Origin is Web only when an AppInfoContext exists and reports IsWeb; in every
                    // other case it stays Default.
                    if (appInfo != null && appInfo.IsWeb)
                    {
                        origin = ObjectOrigin.WEB;
                    }
                    baseObject.Origin = origin;
                    // Flag is set before the query below, so its "flag" parameter always carries
                    // the Active description for new rows.
                    baseObject.Flag = ObjectState.Active;

                    ((ISession)source).GetNamedQuery("RefreshForSync")
                        .SetParameter("id", guid.Value)
                        .SetParameter("idtab", baseObject.BeTypeNumber)
                        .SetParameter("user", user)
                        .SetParameter("sync", 1)
                        .SetParameter("flag", DescribedEnumHelper<ObjectState>.GetDescriptionOf(baseObject.Flag))
                        .UniqueResult();
                }

                Log.Debug("---- Save {0},{1}", entity.GetType().Name, baseObject.Id);
                // guid is non-null only when a new Guid was generated, so a new entity is saved
                // under that Guid and an existing one under the id that was passed in.
                return base.PerformSave(entity, guid ?? id, persister, useIdentityColumn, anything, source, requiresImmediateIdAccess);
            }

            return base.PerformSave(entity, id, persister, useIdentityColumn, anything, source, requiresImmediateIdAccess);
        }

        private void Set(IEntityPersister persister, object[] state, string propertyName, object value)
        {
            int index = Array.IndexOf(persister.PropertyNames, propertyName);
            if (index == -1)
                return;
            state[index] = value;
        }

        /// <summary>
        /// This override resets read-only entries and then hands the event to the base
        /// OnSaveOrUpdate.
        /// </summary>
        public override void OnSaveOrUpdate(SaveOrUpdateEvent @event)
        {
            var entity = @event.Entity;
            var newSession = @event.Session;

            // The entry decides whether a read-only reset is needed; a null entry means the
            // instance is not tracked in this session.
            var checkstatus = newSession.PersistenceContext.GetEntry(entity);

            // A proxy has no entry of its own, so the lookup is repeated on the unproxied target.
            if (checkstatus == null && entity is INHibernateProxy)
            {
                var proxy = entity as INHibernateProxy;
                var target = newSession.PersistenceContext.Unproxy(proxy);
                checkstatus = newSession.PersistenceContext.GetEntry(target);
            }

            // Only tracked entities that are read-only and whose persister is mutable are switched
            // back.
            if (checkstatus != null && checkstatus.Persister.IsMutable && checkstatus.IsReadOnly)
            {
                // Here we are just changing the object status, so that it would be
                // a read-write instance.
                checkstatus.BackSetStatus(Status.Loaded);

                // After the status reset, the cascade lets associated entities be handled the same
                // way.
                CascadeOnUpdate(@event, checkstatus.Persister, entity);
            }

            base.OnSaveOrUpdate(@event);
        }

        private static void CascadeOnUpdate(SaveOrUpdateEvent @event, IEntityPersister persister, object entity)
        {
            var session = @event.Session;
            // The finally block keeps the cascade level balanced even when CascadeOn throws.
            session.PersistenceContext.IncrementCascadeLevel();
            try
            {
                new Cascade(ResetReadOnly, CascadePoint.AfterUpdate, session).CascadeOn(persister, entity);
            }
            finally
            {
                session.PersistenceContext.DecrementCascadeLevel();
            }
        }
    }
}
