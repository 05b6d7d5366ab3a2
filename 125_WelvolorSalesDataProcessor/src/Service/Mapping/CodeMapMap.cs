/*
 * Maps CodeMap with its key in column CodeMapId, Alias and SourceTable under their own names, and
 * DistributorBranch as a reference through DistributorBranchId.
 */
using Welvolor.SalesDataProcessor.Domain;
using FluentNHibernate.Mapping;

namespace Welvolor.SalesDataProcessor.Service.Mapping
{
    public class CodeMapMap : ClassMap<CodeMap>
    {
        public CodeMapMap()
        {
            Id(x => x.Id).Column("CodeMapId");
            Map(x => x.Alias);
            Map(x => x.SourceTable);
            References(x => x.DistributorBranch).Column("DistributorBranchId");
        }
    }
}
