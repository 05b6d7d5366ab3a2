/*
 * Maps TransactionFile with FluentNHibernate: the key column is TransactionFileId, and the branch
 * is referenced through DistributorBranchId.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Service.Mapping
{
    public class TransactionFileMap : ClassMap<TransactionFile>
    {
        public TransactionFileMap()
        {
            Id(x => x.Id).Column("TransactionFileId");
            Map(x => x.OriginalFilename);
            References(x => x.DistributorBranch).Column("DistributorBranchId");
        }
    }
}
