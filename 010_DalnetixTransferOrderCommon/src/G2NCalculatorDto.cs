/*
 * Plain data record pairing a product id with a state, a type, a lowered price and a financial
 * bonus.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace Dalnetix.TransferOrder.Common
{
    public class G2NCalculatorDto
    {
        public Guid ProductId { get; set; }

        public DramerexTypeDto State { get; set; }

        public DramerexTypeDto Type { get; set; }

        public decimal LoweredPrice { get; set; }

        public decimal FinancialBonus { get; set; }
    }
}
