/*
 * Links a tag to an address by their Guids, with an integer TaggedTargetType.
 */
#region Using Directives

using System;

#endregion
namespace TelsaVio.Core.Values
{
    public class AddressTagVO : BaseVO
    {
        public Guid Id { get; set; }
        public Guid TagID { get; set; }
        public Guid AddressId { get; set; }
        public int TaggedTargetType { get; set; }

        public AddressTagVO()
        {
        }

         public AddressTagVO(Guid pId): base(pId)
         {
             // This Id hides the inherited one, so it is set here as well as passed to base.
             Id = pId;
         }
    }
}
