/*
 * Exposes a settable binding list of discount boundaries and a read-only flag for showing market
 * share.
 */
using System.ComponentModel;

using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels;

public interface IDiscountBoundariesViewModel
{
    BindingList<G2NDiscountBoundaryDto> Boundaries { get; set; }

    bool DisplayMarketShare { get; }
}
