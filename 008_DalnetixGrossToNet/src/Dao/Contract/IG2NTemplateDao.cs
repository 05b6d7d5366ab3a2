using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    /// <summary>
    /// Interface pro DAO tÅÃ­dy <see cref="G2NTemplate"/>.
    /// </summary>
    public interface IG2NTemplateDao : IDao<G2NTemplate>
    {
        /// <summary>
        /// Returns the templates of a discount type that are available to a user on the given date.
        /// </summary>
        IList<G2NTemplate> GetTemplates(DateTime date, Guid discountType, Guid userId);

        /// <summary>
        /// VrÃ¡tÃ­ poloÅ¾ky Å¡ablony
        /// </summary>
        IList<G2NTemplateItem> GetItems(Guid templateId);
        /// <summary>
        /// Finds templates by discount type and name.
        /// </summary>
        IList<G2NTemplate> GetTemplates(Guid discountType, string name);
    }
}
