using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Runs an ordered chain of ICalculation steps over a transfer order. It also supplies the
    /// offers and discounts that the calculation uses.
    /// </summary>
    public interface ICalculator
    {
        /// <summary>
        /// List of Calculations in desired order
        /// </summary>
        IList<ICalculation> Calculations { get; set; }

        /// <summary>
        /// Calculations by key (calculation is registered with key) and ordered by Order
        /// </summary>
        IDictionary<string, List<ICalculation>> SpecialCalculations { get; set; }

        /// <summary>
        /// Must run before Calculate so that every registered calculation is initialized.
        /// </summary>
        void Initilize();

        /// <summary>
        /// Calculates order.
        /// </summary>
        /// <param name="order">Order to calculate.</param>
        TransferOrderDto Calculate(TransferOrderDto order);

        /// <summary>
        /// Calculates item info.
        /// </summary>
        /// <param name="item">Item to calculate - returned item changed is merged into current item</param>
        IDictionary<string, object> CalculateItemInfo(TOrder.Service.Contract.Dto.SpecialOffersSearchFilterDto filter, TransferOrderItemDto item);

        /// <summary>
        /// Adds calculation.
        /// </summary>
        /// <param name="cal">Calculation.</param>
        /// <param name="key">Key of registered calculation - if null registered with Id.</param>
        void AddCalculation(ICalculation cal, string key = null);

        /// <summary>
        /// Removes calculation.
        /// </summary>
        /// <param name="id">Id or Key.</param>
        /// <param name="key">null - remove using id, otherwise use key.</param>
        void RemoveCalculation(string id, string key = null);

        /// <summary>
        /// Resets calculator to initial state.
        /// </summary>
        void Reset();

        /// <summary>
        /// Serializes object - calculator will add calculation if necessary.
        /// </summary>
        /// <returns>Serializable object.</returns>
        object ExportSettings();

        /// <summary>
        /// Generates sales discounts.
        /// </summary>
        IEnumerable<SpecialOfferDetailDto> GenerateSalesDiscounts(TransferOrderDto order);

        /// <summary>
        /// List of special offers for template.
        /// </summary>
        /// <param name="list">List of special offers can be external.</param>
        IList<SpecialOfferDetailDto> GetSpecialOffers(TOrder.Service.Contract.Dto.SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list);

        /// <summary>
        /// Returns specific G2N attributes that are set for specific order
        /// </summary>
        TransferOrderDto GetG2NDetail(Guid distributor, string code, TransferOrderDto order);

        /// <summary>
        /// Recalculates order without commit
        /// </summary>
        TransferOrderDto PreCalculate(TransferOrderDto order);
    }
}
