/*
 * Extends IDao<CLMVisitedLink> with a lookup of one visited link by URL.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICLMVisitedLinkDao : IDao<CLMVisitedLink>
    {
        CLMVisitedLink FindByUrl(string url);
    }
}
