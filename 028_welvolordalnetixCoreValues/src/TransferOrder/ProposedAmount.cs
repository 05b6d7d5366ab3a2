/*
 * Holds a proposed quantity for the product in ProductId, where Amount may be null, plus a
 * System.Drawing color, a message and two flags.
 */
using System.Drawing;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class ProposedAmount
    {
        public System.Guid ProductId { get; set; }
        public int? Amount { get; set; }
        public Color Color { get; set; }
        public string Message { get; set; }
        public bool IsProposed { get; set; }
        public bool IsZeroSale { get; set; }
    }
}
