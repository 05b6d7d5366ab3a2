/*
 * Holds a pair of counts, paid and free, stored as one ratio.
 */
namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    public class Ratio
    {
        public int Paid { get; set; }
        public int Free { get; set; }
    }
}
