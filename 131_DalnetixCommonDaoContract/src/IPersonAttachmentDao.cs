/*
 * Person attachment contract with a search over a nullable person id, an optional type key and a
 * data owner filter, a lookup by attachment id, and a rename that returns a bool.
 */
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using System;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IPersonAttachmentDao : IDao<PersonAttachment>   
    {
        IList<PersonAttachment> Search(Guid? personId, string typeKey = null, DataOwnerInfo dataownerfilter = null);

        PersonAttachment FindByAttId(Guid id);

        bool Rename(Guid id, string name);
    }
}
