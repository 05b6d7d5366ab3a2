/*
 * Flat record of identifiers, dates and amounts for one investor's contract state, named in the
 * module's own terms. NettoCastkaValueId and NettoCastkaValue come as an id and value pair;
 * BruttoZiskSyteviaValueId carries an id only.
 */
using System;

namespace Dalnetix.SYTEVIA.Service.Contract;

public class SyteviaNettoDto
{
    #region Properties

    public Guid InvestorId { get; set; }
    public string InvestorName { get; set; }

    public string PapiroveCisloSmlouvy { get; set; }

    public Guid ParentId { get; set; }

    /// <summary>
    /// A byte, so only whole numbers from 0 to 255 fit.
    /// </summary>
    public byte VyseProvize { get; set; }
    public decimal PredchoziCistaCastka { get; set; }

    public DateTime PredchazejiciDatum { get; set; }
    public decimal Pohyby { get; set; }

    public Guid SmlouvaStavId { get; set; }
    public DateTime StavDatum { get; set; }

    public decimal AktualniBruttoStav { get; set; }

    public string ContractType { get; set; }

    public Guid ContractTypeId { get; set; }

    public decimal VyseInvestice { get; set; }

    public Guid NettoCastkaValueId { get; set; }
    public decimal NettoCastkaValue { get; set; }

    public Guid BruttoZiskSyteviaValueId { get; set; }

    #endregion
}
