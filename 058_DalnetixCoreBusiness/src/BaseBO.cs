/*
 * Generic business layer that forwards find, list, save and delete calls for BaseObject entities
 * to an injected data access object. The Dao property must be set before any call, because each
 * method dereferences the dao field, which starts null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Core.Business
{
    public interface IBo<T> where T : BaseObject
    {
        T Find(System.Guid id);
        IList<T> List();
        T Save(T entity);
        void Delete(System.Guid id);
        void Delete(T entity);
    }

    public class BaseBo<T> : IBo<T> where T : BaseObject
    {
        public IDao<T> Dao { get { return dao; } set { dao = value; } }
        protected IDao<T> dao = null; 

        public T Find(Guid id)
        {
            // The second argument is false here, while List passes true.
            return dao.Find(id, false);
        }

        public IList<T> List()
        {
            return dao.List(true);
        }

        public T Save(T entity)
        {
            // The caller gets the dao's returned entity, not necessarily the instance passed in.
            return dao.Save(entity);
        }

        public void Delete(Guid id)
        {
            dao.Delete(id);
        }

        public void Delete(T entity)
        {
            dao.Delete(entity);
        }
    }
}
