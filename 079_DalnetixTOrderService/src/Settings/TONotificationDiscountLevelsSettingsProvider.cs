/*
 * Builds the notification discount-level DTO. TONotificationDiscountLevelsSetting reads the
 * ModuleSetting, and its user groups, template and product limits are copied into the DTO.
 */
using System.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Settings
{
    public class TONotificationDiscountLevelsSettingsProvider : BaseSettingsProvider<TONotificationDiscountLevelsDto>
    {

        public override TONotificationDiscountLevelsDto ParseSettings(Common.Domain.ModuleSetting ms)
        {
            var settings = new TONotificationDiscountLevelsSetting(ms);
            // Each ProductLimits tuple becomes one entry keyed by Item1, with Item2 and Item3 as
            // the level's two values; a repeated Item1 makes ToDictionary throw ArgumentException.
            return new TONotificationDiscountLevelsDto
            {
                UserGroupAId = settings.UserGroupA,
                UserGroupBId = settings.UserGroupB,
                NotificationTemplate = settings.NotificationTemplate,
                Levels = settings.ProductLimits.ToDictionary(x => x.Item1, x => new NotificationDiscountLevelDto(x.Item2, x.Item3)),
            };
        }
    }
}
