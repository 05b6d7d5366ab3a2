/*
 * Converts a stored ModuleSetting into the import settings DTO. It wraps the setting in
 * ToImportSetting and copies each field across, reshaping tuple lists into named DTO types.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Linq;
using Dalnetix.Core;

namespace Dalnetix.TOrder.Service.Settings
{
    public class TransferOrderImportSettingsProvider : BaseSettingsProvider<TOImportSettingDto>
    {
        public override TOImportSettingDto ParseSettings(ModuleSetting ms)
        {
            var ss = new ToImportSetting(ms);
            // Tuple items map by position. MappingIdno1ToTemplate items become Idno1 and
            // ToTemplateId, and FedicomEquivalenceList items become Fve, Fedicom and Nif. The
            // third item of each PharmacySoftwareList entry is parsed into ProductIdentifierType
            // by EnumHelper.Parse. The ToList calls give the DTO new list objects, while
            // ProductReplacements, DistributorOraclePaymentCodes and BackupSharePath are assigned
            // as returned.
            return new TOImportSettingDto()
            {
                UseListForIdno1 = ss.DIC_useListForIdno1,
                ListForIdno1 = ss.DIC_ListForIdno1.ToList(),
                Idno1ToTemplateMapping = ss.MappingIdno1ToTemplate.Select(x => new Idno1_TOTemplateId() { Idno1 = x.Item1, ToTemplateId = x.Item2 }).ToList(),
                PharmacySoftwareMapping = ss.PharmacySoftwareList.Select(x => new Contract.Dto.PharmacySoftware() { Id = x.Item1, Name = x.Item2, ProductIdentifiers = EnumHelper.Parse<ProductIdentifierType>(x.Item3) }).ToList(),
                FedicomEquivalenceList = ss.FedicomEquivalenceList.Select(x => new FedicomEquivalence() { Fve = x.Item1, Fedicom = x.Item2, Nif = x.Item3 }).ToList(),
                ToTemplatesWithoutDistributor = ss.ToTemplatesWithoutDistributor.ToList(),
                ProductReplacements = ss.ProductReplacements,
                DistributorOraclePaymentCodes = ss.DistributorOraclePaymentCodes,
                BackupSharePath = ss.BackupSharePath
            };
        }
    }
}
