/*
 * Supplies TransferOrderSettingsProvider behaviour under another type name, adding no members.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Settings
{
    public class CalculationOrderSettingsProvider : TransferOrderSettingsProvider
    {
    }
}
