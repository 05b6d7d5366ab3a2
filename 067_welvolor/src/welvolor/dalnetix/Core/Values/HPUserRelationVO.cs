/*
 * Links an object identified by HPObjectId to a user, storing the user's Guid and a text User
 * value together.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class HPUserRelationVO : BaseVO
    {
        public HPUserRelationVO()
        {
        }

        public HPUserRelationVO(Guid pId)
        {
            Id = pId;
        }

        public Guid HPObjectId { get; set; }

        public Guid UserId { get; set; }

        public string User { get; set; }
    }
}
