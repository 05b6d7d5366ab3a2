/*
 * Assigns a tag to a user, with optional ValidFrom and ValidTo bounds. Id reads and writes the
 * inherited Id rather than keeping separate storage.
 */
#region Using Directives

using System;

#endregion
namespace TelsaVio.Core.Values
{
    public class UserTagVO : BaseVO
    {
        public new Guid Id { get => base.Id; set => base.Id = value; }
        public Guid TagId { get; set; }
        public Guid UserId { get; set; }

        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }

        public UserTagVO()
        {
        }
        
    }
}
