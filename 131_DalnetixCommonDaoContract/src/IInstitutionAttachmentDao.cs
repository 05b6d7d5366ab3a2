/*
 * Adds a search of InstitutionAttachment rows by nullable institution id, with an optional
 * DataOwnerInfo filter, and a lookup by attachment id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IInstitutionAttachmentDao : IDao<InstitutionAttachment>
    {
        IList<InstitutionAttachment> Search(Guid? institutionId, DataOwnerInfo dataownerfilter = null);
        InstitutionAttachment FindByAttId(Guid id);
    }
}
