/*
 * Copies the four show flags of a module setting entity into a new settings DTO, one to one.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dto.Helper
{
    public static class MyWorkExt
    {
        public static MWModuleSettingDto CreateDto(this MwModuleSetting obj)
        {
            return new MWModuleSettingDto() { 
                 ShowMyActivity = obj.ShowMyActivity,
                 ShowOrders = obj.ShowOrders,
                 ShowTransactions = obj.ShowTransactions,
                 ShowDirectSales = obj.ShowDirectSales
                 };
        }
    }
}
