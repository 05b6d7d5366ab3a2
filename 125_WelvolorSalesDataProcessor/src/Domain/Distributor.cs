using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A distributor (wholesaler) sending sales data, identified by its key.
    /// </summary>
    public class Distributor
    {
        public virtual int Id { get; set; }
        public virtual string Name { get; set; }
        public virtual string Key { get; set; }
    }
}
