using System.Collections.Generic;

namespace Welvolor.PharmInfoSk.Model
{
    /// <summary>
    /// A supplier as returned by the suppliers API; Stocks is filled only when includeStocks is
    /// requested.
    /// </summary>
    public class Supplier
    {
        public int Id { get; set; }
        public string UniqueName { get; set; }
        public string Name { get; set; }
        public SupplierFlags Flags { get; set; }
        public List<Stock> Stocks { get; set; }
    }
}
