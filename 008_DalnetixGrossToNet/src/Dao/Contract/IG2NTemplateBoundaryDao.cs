/*
 * DAO contract for G2NTemplateBoundary that adds a FindByTemplate lookup keyed by template ID.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    public interface IG2NTemplateBoundaryDao : IDao<G2NTemplateBoundary>
    {
        IList<G2NTemplateBoundary> FindByTemplate(Guid templateId);
    }
}
