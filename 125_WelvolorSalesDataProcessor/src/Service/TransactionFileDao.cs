using System.Linq;
using NHibernate;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Service.Factory;

namespace Welvolor.SalesDataProcessor.Service
{
    /// <summary>
    /// Lists the transaction files already imported, on the session of the current request.
    /// </summary>
    public static class TransactionFileDao
    {
        public static IQueryable<TransactionFile> List(DistributorBranch branch)
        {
            return SdpSessionManager.Instance.GetSession().Query<TransactionFile>()
                .Where(f => f.DistributorBranch.Id == branch.Id);
        }
    }
}
