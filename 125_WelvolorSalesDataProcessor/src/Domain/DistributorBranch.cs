using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A branch of a distributor: how its files are recognised (e-mail subject, file names) and
    /// which converter (ProviderClass) reads them.
    /// </summary>
    public class DistributorBranch
    {
        public virtual int Id { get; set; }
        public virtual string Name { get; set; }
        public virtual string Key { get; set; }
        public virtual string FileBranchKey { get; set; }
        public virtual string ModifiedActor { get; set; }
        public virtual DateTime? ModifiedDate { get; set; }
        public virtual string ProviderClass { get; set; }
        public virtual PeriodType Period { get; set; }
        public virtual string EmailSubject { get; set; }
        public virtual string SalesFile { get; set; }
        public virtual string AddressFile { get; set; }
        public virtual string ProductFile { get; set; }
        public virtual string IgnoredFiles { get; set; }
        public virtual Distributor Distributor { get; set; }
    }
}
