/*
 * Deletes a ServerFile by id by first loading it through Find and then deleting the loaded entity
 * in the current session.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using System;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ServerFileDao : HibernateDao<ServerFile>, IServerFileDao
    {
        public override void Delete(Guid id)
        {
            this.DoGetSession(true).Delete(this.Find(id, false));
        }
    }
}
