/*
 * DAO contract for G2NTemplateChain that adds a FindByTemplate lookup keyed by template ID.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    public interface IG2NTemplateChainDao : IDao<G2NTemplateChain>
    {
        IList<G2NTemplateChain> FindByTemplate(Guid templateId);
    }
}
