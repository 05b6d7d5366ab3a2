/*
 * One distributor's share of a discount item's sales. The four-argument constructor copies the
 * discount into both G2NDiscount and G2NDiscountOriginal. The original keeps the loaded value as a
 * weight, while G2NDiscount is rewritten by redistribution. DistributorName is looked up by id in
 * the shared distributor table on every read.
 */
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using System;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class SalesViewModel : BaseViewModel
    {
        public Guid DistributorId { get; set; }
        public int Sales { get; set; }
        public decimal Volume { get; set; }
        public decimal G2NDiscount { get; set; }
        public decimal G2NDiscountOriginal { get; set; }
        public string DistributorName
        {
            get => Distributors.ET[DistributorId].Name;
        }
        public SalesViewModel()
        {

        }

        public SalesViewModel(Guid distributorId, int sales, decimal volume, decimal discount)
        {
            this.DistributorId = distributorId;
            this.Sales = sales;
            this.Volume = volume;
            this.G2NDiscount = discount;
            this.G2NDiscountOriginal = discount;
        }
    }
}
