/*
 * Sends a notification email when an order owner in one of two configured user groups gives a
 * product a discount above that group's level. Group ids, levels and the template come from the
 * settings provider, and managers and addresses come from the org structure service. The result is
 * whatever the email provider returns when a mail is sent, and true when no mail is needed.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Security.Service.Contract.ET;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class EmailByLimitsValidator : BaseValidator
    {
        public IManageOrgStructureService ManageOrgStructureService { get; set; }
        public ISettingsProvider<TONotificationDiscountLevelsDto> SettingsProvider { get; set; }
        public ISendEmailProvider SendEmailProvider;

        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams,
                                      IValidationErrors errors)
        {
            var order = (TransferOrderDto)objectToValidate;
            var result = true;

            var groups = UserGroups.ET[order.Owner];

            bool isA = groups.Any(x => x.Id == SettingsProvider.Settings.UserGroupAId);
            bool isB = groups.Any(x => x.Id == SettingsProvider.Settings.UserGroupBId);
            if (!isA && !isB) return result;

            bool needsNotification = false;
            foreach (TransferOrderItemDto item in order.Items)
            {
                NotificationDiscountLevelDto level;
                // Products without a configured level never trigger a mail; the first item over
                // its group's level stops the scan, and an owner in both groups triggers on either
                // level.
                if (!SettingsProvider.Settings.Levels.TryGetValue(item.ProductId, out level)) continue;

                if ((isA && item.DiscountNoleg > level.LevelA) || (isB && item.DiscountNoleg > level.LevelB))
                {
                    needsNotification = true;
                    break;
                }
            }

            if (!needsNotification) return result;

            string emailTo = null;

            var requestor = ManageOrgStructureService.GetEmployee(order.Owner, default(DateTime?), default(Guid?), false);
            var managers = ManageOrgStructureService.FindManagers(requestor.Id, true);
            if (managers != null && managers.Any())
            {
                foreach (var manager in managers)
                {
                    var mgr = ManageOrgStructureService.GetEmployee(null, default(DateTime?), manager, false);
                    // Addresses are joined with ';' and a missing email becomes an empty entry:
                    // managers with emails m1 and none, then requestor r, give "m1;;r".
                    emailTo = emailTo + (emailTo == null ? (mgr.Email ?? "") : ";" + (mgr.Email ?? ""));
                }
            }

            // The requestor's address is always appended last, also when no managers are found.
            emailTo = emailTo + (emailTo == null ? (requestor.Email ?? "") : ";" + (requestor.Email ?? ""));

            return SendEmailProvider.SendEmail(
                SettingsProvider.Settings.NotificationTemplate,
                order, 
                "",
                emailTo,
                new List<string>()); 
        }
    }
}
