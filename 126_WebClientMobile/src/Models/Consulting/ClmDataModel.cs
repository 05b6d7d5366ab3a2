/*
 * Holds a grouped, typed, timestamped action, and the CreateDto extension turns it into a
 * ClmDataDto for the service contract.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class ClmDataModel
    {
        public virtual string GroupKey { get; set; }
        public virtual string ActionType { get; set; }
        public virtual DateTime Value { get; set; }
    }

    public static class ClmDataModelExt
    {
        /// <summary>
        /// Copies GroupKey into both GroupKey and FrameKey and writes Value as a formatted string;
        /// obj must not be null, since reading its properties would throw.
        /// </summary>
        public static ClmDataDto CreateDto(this ClmDataModel obj)
        {
            return new ClmDataDto()
            {
                GroupKey = obj.GroupKey,
                FrameKey = obj.GroupKey,
                ActionType = obj.ActionType,
                Value = obj.Value.ToString("yyy-MM-dd HH:mm:ss.fff")
            };
        }
    }
}
