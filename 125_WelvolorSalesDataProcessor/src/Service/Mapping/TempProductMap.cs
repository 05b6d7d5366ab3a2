/*
 * Maps TempProduct onto the Product table with key column ProductId, puts code, name and sale date
 * in columns named after their properties, and references the report file and distributor branch
 * through ReportFileId and DistributorBranchId.
 */
using Antlr.Runtime;
using Welvolor.SalesDataProcessor.Domain;
using FluentNHibernate.Mapping;

namespace Welvolor.SalesDataProcessor.Service.Mapping
{
    public class TempProductMap : ClassMap<TempProduct>
    {
        public TempProductMap()
        {
            Table("Product");
            Id(x => x.Id).Column("ProductId");
            Map(x => x.Code);
            Map(x => x.Name);
            Map(x => x.DateOfSale);
            References(x => x.File).Column("ReportFileId");
            References(x => x.DistributorBranch).Column("DistributorBranchId");
        }
    }
}
