using Dalnetix.Core.Dto;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Per-FSM-type configuration; a non-null UsePriceHistory overrides the module-wide
    /// PriceHistory in TOModuleSettingDto.GetUsePriceHistory.
    /// </summary>
    public class FSMConfigDto : ObjectWithIdDto
    {
        public string Name { get; set; }
        /// <summary>
        /// Discount limit per item as a decimal; its scale, percent or fraction, is not fixed here.
        /// </summary>
        public decimal MaxItemDiscount { get; set; }
        public UiSettingsDto UiSettings { get; set; }
        public ProductPriceHistoryConfig UsePriceHistory { get; set; }
        public bool CalculateBestRatio { get; set; }
        public bool SaveCalculatedDiscount { get; set; }
        /// <summary>
        /// Node JS custom validation
        /// </summary>
        public string JsCustomValidation { get; set; }
        /// <summary>
        /// Node JS custom calculation
        /// </summary>
        public string JsCustomCalculation { get; set; }
        /// <summary>
        /// Node JS Debug env settings, used for debugging 
        /// </summary>
        public string JsCustomCalculationSettings { get; set; }
        /// <summary>
        /// do not filter out B2B inactive items (disabled products)
        /// </summary>
        public bool KeepB2BInactiveProducts { get; set; }
    }
}
