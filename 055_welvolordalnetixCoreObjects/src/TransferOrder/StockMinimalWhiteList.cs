/*
 * Plain data holder pairing an institution ICO and a product with a count of reserved pieces and
 * an optional validity window.
 */
using System;

namespace welvolor.dalnetix.Core.Objects.TransferOrder;

public class StockMinimalWhiteList
{
    public string InstitutionICO { get; set; }
    public Guid ProductId { get; set; }
    public int PiecesReserved { get; set; }
    public DateTime? ValidFrom { get; set; }
    public DateTime? ValidTo { get; set; }
}
