/*
 * Holds a pair of decimal discount levels, A and B, which the constructor sets together.
 */
namespace Dalnetix.TOrder.Service.Contract.Dto;

public class NotificationDiscountLevelDto
{
    public NotificationDiscountLevelDto(decimal levelA, decimal levelB)
    {
        LevelA = levelA;
        LevelB = levelB;
    }

    public decimal LevelA { get; set; }
    public decimal LevelB { get; set; }
}
