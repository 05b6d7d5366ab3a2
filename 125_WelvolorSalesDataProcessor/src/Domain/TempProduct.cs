using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A product met in a report file that has no mapping yet, kept until it is mapped.
    /// </summary>
    public class TempProduct
    {
        public TempProduct()
        {
        }

        public TempProduct(string code, string name, ReportFile file, DateTime dateOfSale)
        {
            Code = code;
            Name = name;
            File = file;
            DateOfSale = dateOfSale;
        }

        public virtual int Id { get; set; }
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual DateTime DateOfSale { get; set; }
        public virtual ReportFile File { get; set; }
        public virtual DistributorBranch DistributorBranch { get; set; }
    }
}
