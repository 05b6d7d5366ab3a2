/*
 * Helpers over the Spring Hibernate session for BaseObject entities: LINQ queries, optionally
 * narrowed by AddActiveFlag, raw SQL queries, and a save that flushes at once. The static
 * Save(entity, session) holds the shared save logic that HibernateDao.Save also calls. Delete is a
 * soft delete that marks the entity and saves it through that same path.
 */
using System;
using System.Linq;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Linq;
using Spring.Data.NHibernate.Support;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Core.Dao.Hibernate
{
	public class HibernateDaoSupportImpl : HibernateDaoSupport, IHibernateDaoSupportImpl
	{
		[Transaction(ReadOnly = true)]
		public TResult GetActive<TObject, TResult>(Func<IQueryable<TObject>, TResult> query) where TObject : BaseObject
		{
			var entityQuery = this.GetQuery<TObject>().AddActiveFlag();

			// The caller's function runs inside the read-only transaction, so any results it
			// materialises are read within it.
			return query.Invoke(entityQuery);
		}

		public IQueryable<T> GetActive<T>() where T : BaseObject
		{
			return this.GetQuery<T>().AddActiveFlag();
		}


		public ISession GetSession()
		{
			return this.DoGetSession(true);
		}

		public IQueryable<T> GetQuery<T>() where T : BaseObject
		{
			return this.Session.Query<T>();
		}

		public object CreateSQLQuery(string queryString)
		{
			return this.Session.CreateSQLQuery(queryString);
		}


		public virtual T Save<T>(T entity) where T : BaseObject
		{
			var session = this.DoGetSession(true);

			return Save(entity, session);
		}

        /// <summary>
        /// A non-empty Id keeps the stored Adddate, Adduser and Origin. An empty Id gets a fresh
        /// Adddate, and the generated Id is copied back from the merged instance. Both paths flush
        /// immediately.
        /// </summary>
        internal static T Save<T>(T entity, ISession session) where T : BaseObject
        {
            entity.Changedate = DateTime.Now.ToUtcKind();

            T res;
            if (entity.Id != Guid.Empty)
            {
                var old = session.Get<T>(entity.Id);
                if (old != null)
                {
                    entity.Adddate = old.Adddate;
                    entity.Adduser = old.Adduser;
                    if (entity.Changedate == old.Changedate)
                        entity.Changedate = null;
                    entity.Origin = old.Origin;
                }

                res = session.Merge(entity);
                session.Flush();
            }
            else
            {
                entity.Adddate = DateTime.Now.ToUtcKind();

                res = session.Merge(entity);
                session.Flush();
                entity.Id = res.Id;
            }

            return res;
        }

        public void Delete<T>(T entity) where T : BaseObject
        {
            // The row is kept and only its Flag changes, and the virtual Save performs the write.
            entity.Flag = ObjectState.Deleted;
            this.Save(entity);
        } 
	}
}
