using System;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    /// <summary>
    /// Units of one product sold by one distributor under one customer code.
    /// </summary>
    public class SalesDataAmount
    {
        public Guid IdDistributor { get; set; }

        public string CustomerCode { get; set; }

        public Guid IdProduct { get; set; }

        public int SoldAmount { get; set; }
    }
}
