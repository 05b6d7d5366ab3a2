/*
 * Identifies a rights entry by its role, owner and user Guids, the key type IRightsCache works
 * with. Two keys are equal when all three Guids match.
 */
using System;

namespace Dalnetix.Security.Service.Contract
{
    public class DataOwnerKey
    {
        private string m_key;

        public DataOwnerKey(Guid role, Guid owner, Guid user)
        {
            this.Role = role;
            this.Owner = owner;            
            this.User = user;
            // Key is built only here, from the three Guids' default string forms, 108 characters
            // in all; later assignments to Role, Owner or User leave it unchanged.
            this.m_key = $"{role}{owner}{user}";
        }
        public string Key
        {
            get { return m_key; }
        }
        public Guid Role { get; set; }
        public Guid Owner { get; set; }
        public Guid User { get; set; }

        public override bool Equals(object obj)
        {
            var dok = obj as DataOwnerKey;
            if (dok == null) return false;

            if (!Role.Equals(dok.Role)) return false;
            if (!Owner.Equals(dok.Owner)) return false;
            return User.Equals(dok.User);
        }

        public override int GetHashCode()
        {
            // The sum does not depend on order, so swapping Role and Owner keeps the hash while
            // Equals returns false.
            return Role.GetHashCode()+Owner.GetHashCode()+User.GetHashCode();
        }
    }
}
