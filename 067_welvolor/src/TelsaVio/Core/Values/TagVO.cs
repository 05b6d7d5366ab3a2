/*
 * A named tag with a SeeAll flag. The Guid constructor passes its argument to the base and also
 * sets this class's own Id.
 */
#region Using Directives

using System;

#endregion
namespace TelsaVio.Core.Values
{
    public class TagVO : BaseVO
    {
        public string Name { get; set; }
        public bool SeeAll { get; set; }

        public Guid Id { get; set; }

        public TagVO()
        {
        }

        public TagVO(Guid pId): base(pId)
        {
            Id = pId;
           
        }
    }
}
