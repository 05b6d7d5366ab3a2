using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Print templates.
    /// </summary>
    public interface IPrintTemplateDao : IDao<PrintTemplate>
    {
    }
}
