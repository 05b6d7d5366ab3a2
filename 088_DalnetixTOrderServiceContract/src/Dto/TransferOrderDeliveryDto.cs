using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

using System;

namespace Dalnetix.TOrder.Service.Contract.Dto;

/// <summary>
///     Dodávka
/// </summary>
public class TransferOrderDeliveryDto : ObjectWithIdDto
{
    /// <summary>
    ///     Id doplňujúcich parametrov PK
    /// </summary>
    public Guid ToValueId { get; set; }
    /// <summary>
    ///     Datum
    /// </summary>
    public DateTime Date { get; set; }
    /// <summary>
    ///     Množstvo
    /// </summary>
    public int Amount { get; set; }

    /// <summary>
    ///     Vrátené množstvo
    /// </summary>
    public int ReturnedAmount { get; set; }
    /// <summary>
    ///     Poznamka
    /// </summary>
    public string Note { get; set; }

    /// <summary>
    ///     Cislo dokladu
    /// </summary>
    public string IdNo1 { get; set; }

    public virtual string ReturnNumber { get; set; }
    public virtual string OriginName { get; set; }
    public virtual string Reason { get; set; }
    /// <summary>
    /// Virtual, like the three properties above, so derived types can override them.
    /// </summary>
    public virtual string Alborigen { get; set; }

    public DramerexTypeDto DeliveryType { get; set; }
    public string BoxNumber { get; set; }
    public string Batch { get; set; }
    /// <summary>
    /// Not nullable, so an unset expiry arrives as DateTime.MinValue and not as null.
    /// </summary>
    public DateTime ExpiryDate { get; set; }
}
