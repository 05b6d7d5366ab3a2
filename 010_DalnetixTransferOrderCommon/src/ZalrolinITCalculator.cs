/*
 * Passes a transfer order back unchanged, but only once the inherited init flag is set.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
	internal class ZalrolinITCalculator : BaseCalculator
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinITCalculator>();

		public override TransferOrderDto Calculate(TransferOrderDto order)
		{
			// An uninitialized call throws instead of returning the order.
			if (!m_init)
			{
				throw new NotInitializedException();
			}
			return order;
		}
	}
}
