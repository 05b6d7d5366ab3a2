/*
 * Copies a warehouse module's limit and permission settings into a WHModuleSettingDto, each field
 * under the same name.
 */
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;

namespace Dalnetix.Warehouse.Service.Dto.Helper
{
    public static class WhSettingExt
    {
        public static WHModuleSettingDto CreateDto(this WhModuleSetting obj)
        {
            // No value is checked or defaulted here, so limits such as MaxPerYear and
            // MaxPerTransaction reach callers exactly as stored.
            return new WHModuleSettingDto()
            {
                MaxPerYear = obj.MaxPerYear,
                MaxPerTransaction = obj.MaxPerTransaction,
                MaxProductsInTransaction = obj.MaxProductsInTransaction,
                MaxProductPiecesInTransaction = obj.MaxProductPiecesInTransaction,
                TransferUseConfirmRole = obj.TransferUseConfirmRole,
                AllowTransactionOnInstitutionStatusChange = obj.AllowTransactionOnInstitutionStatusChange,
                Attachments = obj.Attachments,
                CanSign = obj.CanSign,
            };
        }
    }
}
