using System;
using System.Collections.Generic;
using Dalnetix.Templates.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Templates.Dao.Contract
{
    public interface ITemplateStoreDao : IDao<TemplateStore>
    {
        /// <summary>
        /// A list, so several templates may share one name.
        /// </summary>
        IList<TemplateStore> FindByName(string key);

        /// <summary>
        /// Dato l'elenco dei ruoli, verifica se vi sono dei template con il nome indicato e associati ai ruoli indicati
        /// </summary>
        IList<TemplateStore> FindTemplatesForRoles(List<Guid> rolesId, string name);
    }
}
