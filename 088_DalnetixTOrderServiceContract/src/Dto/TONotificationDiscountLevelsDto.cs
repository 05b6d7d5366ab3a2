/*
 * Carries discount level pairs keyed by Guid, along with two user group ids and a notification
 * template string.
 */
namespace Dalnetix.TOrder.Service.Contract.Dto;

public class TONotificationDiscountLevelsDto
{
    public Dictionary<Guid, NotificationDiscountLevelDto> Levels { get; set; }
    public Guid UserGroupAId { get; set; }
    public Guid UserGroupBId { get; set; }

    public string NotificationTemplate { get; set; }
}
