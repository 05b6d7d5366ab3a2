/*
 * Holds string settings: the DF entries for group, agreed and actual unit, value, bonus and bonus
 * percentage, DFRatVip and DFPromo, plus a calculation configuration.
 */
namespace Dalnetix.BrandPromoter.Service.Contract.Settings;

public class BrandPromoterSettings
{
   public string DFGroup { get; set; }

   public string DFAgrUnit { get; set; }

   public string DFAgrValue { get; set; }

   public string DFAgrBonus { get; set; }

   public string DFAgrBonusPerc { get; set; }

   public string DFActUnit { get; set; }

   public string DFActValue { get; set; }

   public string DFActBonus { get; set; }

   public string DFActBonusPerc { get; set; }

   public string DFRatVip { get; set; }

   public string DFPromo { get; set; }

   public string CalculationConfiguration { get; set; }
}
