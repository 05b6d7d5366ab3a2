namespace Dalnetix.Common.Service.Contract.Dto
{

    /// <summary>
    /// DTO for target group capacity
    /// </summary>
    public class TargetGroupCapacityDto
    {

        /// <summary>
        /// Total (max) amount of customer allocation (maximum count of allocation for territory planning)
        /// </summary>
        public virtual int Total { get; set; }

        /// <summary>
        /// How much capacity is currently used.
        /// </summary>
        public virtual int CurrentlyUsed { get; set; }
    }
}
