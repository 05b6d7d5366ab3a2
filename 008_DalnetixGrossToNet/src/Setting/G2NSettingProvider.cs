/*
 * Turns a stored ModuleSetting into the gross-to-net module settings DTO. The raw setting is
 * wrapped in G2NModuleSetting, which exposes the typed values. Each of those values is then copied
 * one to one onto the DTO. A missing setting yields an empty DTO, so callers always get an object
 * rather than null.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Setting
{
    public class G2NSettingProvider : BaseSettingsProvider<G2NModuleSettingDto>
    {
        public override G2NModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            // With no stored setting, every DTO property keeps its default value, so collections
            // and flags read as unset rather than throwing.
            if (ms == null)
            {
                return new G2NModuleSettingDto();
            }
            // G2NModuleSetting does the actual reading of the setting; this method only transfers
            // its properties.
            var moduleSetting = new G2NModuleSetting(ms);
            // Each property is copied by name, with one exception: Chains1ProfileId takes its
            // value from ChainsProfileId. A new setting added to G2NModuleSetting reaches callers
            // only once it is also assigned here, because nothing copies properties automatically.
            return new G2NModuleSettingDto
            {
                StatesForCalculation= moduleSetting.StatesForCalculation,
                StatesForImportBinding = moduleSetting.StatesForImportBinding,
                DiscountType_G2NColumnMapping = moduleSetting.DiscountType_G2NColumnMapping,
                Chains = moduleSetting.Chains,
                Chains1ProfileId = moduleSetting.ChainsProfileId,
                HoldingsProfileId = moduleSetting.HoldingsProfileId,
                Chains2ProfileId = moduleSetting.Chains2ProfileId,
                ExcludedChains = moduleSetting.ExcludedChains,
                StatesForImportOverlapCheck = moduleSetting.StatesForImportOverlapCheck,
                ParentChildTypePairs = moduleSetting.ParentChildTypePairs,
                ParentPossibleStates = moduleSetting.ParentPossibleStates,
                CheckCollisionWithTheSameDiscountTypes = moduleSetting.CheckCollisionWithTheSameDiscountTypes,
                CheckCollision_StatesToConsider = moduleSetting.CheckCollision_StatesToConsider,
                CheckCollision_TypeList = moduleSetting.CheckCollision_TypeList,
                UseSelectedDistribInstForG2NTypeList = moduleSetting.UseSelectedDistribInstForG2NTypeList,
                ListDegresivniMarze = moduleSetting.ListDegresivniMarze,
                GlobalMinMargin = moduleSetting.GlobalMinMargin,
                GlobalMaxBonus = moduleSetting.GlobalMaxBonus,
                TypesWithMultipleClientCodes = moduleSetting.TypesWithMultipleClientCodes,
                OnlyDiscountedSalesForZeroType = moduleSetting.OnlyDiscountedSalesForZeroType,
                LoadSalesByDistributorForZeroType = moduleSetting.LoadSalesByDistributorForZeroType,
                EmailsToNotifyFromCalculator = moduleSetting.EmailsToNotifyFromCalculator,
                BccEmailsToNotifyFromCalculator = moduleSetting.BccEmailsToNotifyFromCalculator,
                UserGroupName_ToNotifyFromCalculator = moduleSetting.UserGroupName_ToNotifyFromCalculator,
                CheckCollision_SkipDeactivationOnViewModel = moduleSetting.CheckCollision_SkipDeactivationOnViewModel,
                CheckCollision_DisableOldFB_Edinding_DNS = moduleSetting.CheckCollision_DisableOldFB_Edinding_DNS,
                CheckCollision_DisableFB_DNS_Ending_Tender = moduleSetting.CheckCollision_DisableFB_DNS_Ending_Tender,
                UserGroupName_ToNotifyFromCalculatorSimple = moduleSetting.UserGroupName_ToNotifyFromCalculatorSimple,
                EmailTemplatesForStateShifts = moduleSetting.EmailTemplatesForStateShifts,
                DynamicTypesWithDisabledProducts = moduleSetting.DynamicTypesWithDisabledProducts,
                HideProductIdno = moduleSetting.HideProductIdno,
                ShowProductCode = moduleSetting.ShowProductCode,
                NulledFinBonusPeriods = moduleSetting.NulledFinBonusPeriods,
                BulkImportTypesMapping = moduleSetting.BulkImportTypesMapping,
                BulkImporterTypeName = moduleSetting.BulkImporterTypeName,
                CheckCollision_InformAboutChains = moduleSetting.CheckCollision_InformAboutChains


            };
        }
    }
}
