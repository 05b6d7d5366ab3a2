using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A report file received from a distributor branch, without its content: the period of sale
    /// it covers, what it holds and where it is in processing.
    /// </summary>
    public class ReportFileNoContent
    {
        public virtual int Id { get; set; }
        public virtual string OriginalFilename { get; set; }
        public virtual DistributorBranch DistributorBranch { get; set; }
        public virtual TypeOfFile FileType { get; set; }
        public virtual ProcessStateType ProcessState { get; set; }
        public virtual DateTime DateOfSale { get; set; }
        public virtual DateTime LastDateOfSale { get; set; }
        public virtual DateTime? CreatedDate { get; set; }
        public virtual string CreatedActor { get; set; }
        public virtual DateTime? ModifiedDate { get; set; }
        public virtual string ModifiedActor { get; set; }
        public virtual int? RowsProcessed { get; set; }
        public virtual long? UnitsProcessed { get; set; }
        public virtual bool ErrorNotificationSent { get; set; }
    }
}
