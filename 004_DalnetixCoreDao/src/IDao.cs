/*
 * Declares the data-access contracts for entities derived from BaseObject. IDao<T> covers
 * per-entity lookup by Guid, saving, deleting, evicting, listing and querying, with async variants
 * that take a cancellation token. IHibernateDaoSupportImpl offers generic versions of similar
 * operations and exposes the underlying NHibernate session.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.Core.Dao;

using NHibernate;

public interface IDao<T> where T : BaseObject
{
    #region regular IDao interface

    void Evict(T entity);
    void Delete(Guid id);
    void Delete(T entity);
    Task DeleteAsync(Guid id, CancellationToken cancellationToken = default);
    Task DeleteAsync(T entity, CancellationToken cancellationToken = default);
    T Find(Guid id, bool shouldLock = false);
    Task<T> FindAsync(Guid id, bool shouldLock = false, CancellationToken cancellationToken = default);
    IList<T> List(bool flagfilter = true);
    IQueryable<T> Query(bool flagfilter = true);
    T Save(T entity);
    Task<T> SaveAsync(T entity, CancellationToken cancellationToken = default);

    #endregion

    IList<T> GetChangedRecords(DateTime from);
    IQueryable<T> GetActive(bool validity = false);
}

public interface IHibernateDaoSupportImpl
{
    IQueryable<T> GetActive<T>() where T : BaseObject;
    TResult GetActive<TObject, TResult>(Func<IQueryable<TObject>, TResult> query) where TObject : BaseObject;
    IQueryable<T> GetQuery<T>() where T : BaseObject;
    object CreateSQLQuery(string queryString);
    T Save<T>(T entity) where T : BaseObject;
    void Delete<T>(T entity) where T : BaseObject;
    /// <summary>
    /// Returns the NHibernate ISession itself, so callers can work with the session directly.
    /// </summary>
    ISession GetSession();
}
