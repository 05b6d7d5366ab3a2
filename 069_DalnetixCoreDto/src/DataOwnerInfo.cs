/*
 * Builds a description of who owns or watches data: a watcher, user and role ids, and optional
 * state and type ids. The With methods change this instance and return it, so calls chain, e.g.
 * DataOwnerInfo.Watching(u).WithRole(r).WithState(s).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Core.Dto
{
    public class DataOwnerInfo
    {
        public DataOwnerInfo() { Users = new List<Guid>(); Roles = new List<Guid>(); }
        public DataOwnerInfo(Guid watcher)
        {
            Users = new List<Guid>(); Roles = new List<Guid>();
            this.Watcher = watcher;
        }
        public List<Guid> Roles { get; set; }
        public List<Guid> Users { get; set; }
        public Guid? State { get; set; }

        public Guid? Type { get; set; }
        public DataOwnerInfo WithUsers(IEnumerable<Guid> users)
        {
            // Null is ignored; ids are appended as given, so duplicates are kept.
            if (users != null) { Users.AddRange(users.ToList()); }
            return this;
        }

        public DataOwnerInfo WithState(Guid state)
        {
            State = state;
            return this;
        }

        public DataOwnerInfo WithType(Guid etype)
        {
            Type = etype;
            return this;
        }


        public Guid Watcher { get; set; }
        public static DataOwnerInfo Watching(Guid user)
        {
            return new DataOwnerInfo(user);
        }

        public DataOwnerInfo WithRole(Guid? role)
        {
            if (role.HasValue) { Roles.Add(role.Value); }
            return this;
        }

        public DataOwnerInfo WithRoles(List<Guid> role)
        {
            if (role != null) 
                { Roles.AddRange(role); }
            return this;
        }

        /// <summary>
        /// Also false when Roles was set to null, since the null count does not compare as greater
        /// than zero.
        /// </summary>
        public bool HasRoles => Roles?.Count > 0;
        public bool HasOneRole => HasRoles && Roles.Count == 1;

        /// <summary>
        /// Throws when Roles is empty; check HasRoles first.
        /// </summary>
        public Guid GetRole()
        {
            return Roles.First();
        }
        /// <summary>
        /// Copies the lists into new ones, so adding to the clone leaves this instance unchanged; a
        /// null list here leaves the clone with the empty list from its constructor.
        /// </summary>
        public DataOwnerInfo Clone()
        {
            DataOwnerInfo clone = new DataOwnerInfo(Watcher);
            if (Roles != null)
            {
                clone.Roles = new List<Guid>(Roles);
            }

            if (Users != null)
            {
                clone.Users = new List<Guid>(Users);
            }

            clone.State = State;
            clone.Type = Type;

            return clone;
        }
    }
}
