using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// An alias under which a distributor branch appears in a source table.
    /// </summary>
    public class CodeMap
    {
        public virtual int Id { get; set; }
        public virtual string Alias { get; set; }
        public virtual string SourceTable { get; set; }
        public virtual DistributorBranch DistributorBranch { get; set; }
    }
}
