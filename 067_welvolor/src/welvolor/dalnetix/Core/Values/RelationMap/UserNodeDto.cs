/*
 * Relation-map node for a user, wrapping a UserVO built from the id and name; Label returns its
 * UserName.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public class UserNodeDto : GeneralNodeDto
    {
        public UserNodeDto(Guid id, string name)
        {
            this.User = new UserVO(id) { UserName = name };
        }
        public UserVO User { get; private set; }        
        public override Guid Id { get { return this.User.Id; } }
        public override GeneralNodeDto Clone()
        {
            // Reuses Id and Label and copies Relation, Importance and Rating; Connections stays
            // empty.
            var toReturn = new UserNodeDto(this.Id, this.Label);
            base.Clone(toReturn);
            return toReturn;
        }

        public override string Label
        {
            get
            {
                return User.UserName;
            }
        }
    }
}
