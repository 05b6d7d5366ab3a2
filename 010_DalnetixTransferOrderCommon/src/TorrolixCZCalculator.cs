/*
 * The calculator runs the base best-ratio calculation and then SpecialCalculation on its result,
 * and exports the settings object as is. TorrolixCZSettings adds nothing to BestRatioSettings.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System.Diagnostics.CodeAnalysis;

namespace Dalnetix.TransferOrder.Common
{
	[ExcludeFromCodeCoverage]
	class TorrolixCZCalculator : BestRatioCalculator, ICalculator
	{
		public override object ExportSettings()
		{
			return SettingsProvider.Settings;
		}
		public override TransferOrderDto Calculate(TransferOrderDto order)
		{
			order = base.Calculate(order);
			SpecialCalculation(order, null);
			return order;
		}
	}

	public class TorrolixCZSettings : BestRatioSettings
	{
	}
}
