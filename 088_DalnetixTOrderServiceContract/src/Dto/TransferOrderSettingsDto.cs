/*
 * Holds calculation settings as an untyped object, along with validation and calculation
 * configuration strings.
 */
namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderSettingsDto
    {
        public object CalculationSettings { get; set; }
        public string ValidationConfiguration { get; set; }
        public string CalculationConfiguration { get; set; }
    }
}
