namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A transaction file (by its period id) already imported for a distributor branch.
    /// </summary>
    public class TransactionFile
    {
        public virtual int Id { get; set; }
        public virtual string OriginalFilename { get; set; }
        public virtual DistributorBranch DistributorBranch { get; set; }
    }
}
