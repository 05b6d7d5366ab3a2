#region Using Directives

using System;

#endregion
namespace TelsaVio.Core.Values
{
    public class UserTagVO : BaseVO
    {
        public Guid Id { get; set; }
        public Guid TagId { get; set; }
        public Guid UserId { get; set; }

        /// <summary>
        /// Both bounds are nullable; null means that side of the validity range is not set.
        /// </summary>
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }

        public UserTagVO()
        {
        }
        
    }
}
