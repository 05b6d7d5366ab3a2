using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class PersonAttachmentDao : HibernateDao<PersonAttachment>, IPersonAttachmentDao
{
    /// <summary>
    /// Searches the specified person id.
    /// </summary>
    /// <param name="personId">The person id.</param>
    /// <param name="typeKey">The attachment type key.</param>
    /// <param name="dataownerfilter">The data owner filter.</param>
    public IList<PersonAttachment> Search(Guid? personId, string typeKey = null, DataOwnerInfo dataownerfilter = null)
    {
        ICriteria pac = DoGetSession(true).CreateCriteria<PersonAttachment>();

        pac.Add(Restrictions.Eq("Flag", ObjectState.Active));

        if (personId.HasValue)
        {
            // Without a personId, attachments of all persons are searched.
            pac.Add(Restrictions.Eq("PersonId", personId.Value));
        }

        if (typeKey is not null)
        {
            pac.CreateAlias("Type", "Type");
            pac.Add(Restrictions.Eq("Type.Key", typeKey));
        }

        // The owner filter applies only when it carries roles; otherwise no ownership restriction
        // is added.
        if (dataownerfilter is not null && dataownerfilter.HasRoles)
        {
            DetachedCriteria dc = DataOwnerCacheDao.GetDataOwnerSubQuery(dataownerfilter.Watcher, dataownerfilter.Roles);
            pac.Add(Subqueries.PropertyIn("OwnerId", dc));

        }

        return pac.List<PersonAttachment>();
    }

    /// <summary>
    /// Finds the attachment by the specified binary data id.
    /// </summary>
    /// <param name="id">The id.</param>
    public PersonAttachment FindByAttId(Guid id)
    {
        ICriteria pac = DoGetSession(true).CreateCriteria<PersonAttachment>();

        pac.Add(Restrictions.Eq("Flag", ObjectState.Active));
        pac.Add(Restrictions.Eq("BinaryDataId", id));

        // UniqueResult throws if several live attachments share the binary data id.
        return pac.UniqueResult<PersonAttachment>();
    }

    /// <summary>
    /// Renames the specified id.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="name">The name.</param>
    public bool Rename(Guid id, string name)
    {
        // Native SQL bypasses the session, so a PersonAttachment already loaded keeps its old
        // name, and the deleted flag is not checked.
        string sql = "UPDATE T0171_PERSON_ATTACHMENT SET NAME_0171 = :name WHERE ID_0171 = :id";

        int res = DoGetSession(true).CreateSQLQuery(sql)
                .SetParameter("id", id)
                .SetParameter("name", name)
                .ExecuteUpdate();

        // True only when exactly one row was updated; an unknown id gives false.
        return res == 1;
    }
}
