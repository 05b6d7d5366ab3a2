/*
 * Defines the key and value types for a dictionary table that maps a state, group box and type
 * triple to a list of role rights. Each right carries a role id, a role name and an editable flag.
 * The table itself is resolved once from the service locator, and its lookups come from its base
 * class.
 */
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using PRIVONOR.Eforms.Contract.Dto;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Dalnetix.Common.Dao.Contract;
using Spring.Util;

namespace PRIVONOR.Eforms.ET
{
    /// <summary>
    /// Dictionary key made of three ids; it has value equality so that separately built keys find
    /// the same entry.
    /// </summary>
    public class GroupBoxRightsKey
    {
        public GroupBoxRightsKey(Guid stateid, Guid groupbox, Guid type)
        {
            State = stateid;
            GroupBox = groupbox;
            Type = type;
        }

        public Guid State { get; }
        public Guid GroupBox { get; }
        public Guid Type { get; }

        /// <summary>
        /// Keys are equal only when all three ids match, and the comparison stops at the first
        /// mismatch.
        /// </summary>
        public override bool Equals(object obj)
        {
            GroupBoxRightsKey other = obj as GroupBoxRightsKey;
            if (other == null)
                return false;            

            bool result = State.Equals(other.State);
            if (result)
            {
                result = GroupBox.Equals(other.GroupBox);
                if (result)
                {
                    result = Type.Equals(other.Type);
                }
            }

            return result;
        }

        public override int GetHashCode()
        {
            // Equal keys give equal sums. The sum wraps on overflow under default unchecked
            // arithmetic, and ids in swapped positions collide, but Equals still tells those keys
            // apart.
            return State.GetHashCode() + GroupBox.GetHashCode() + Type.GetHashCode();
        }
    }

    public class FormGroupBoxRight
    {
        public FormGroupBoxRight(Guid id, string role, bool miseditable)
        {
            RoleId = id;
            Role = role;
            IsEditable = miseditable;
        }

        public Guid RoleId { set; get; }
        public string Role { set; get; }
        public bool IsEditable { set; get; }

    }

    public class FormGroupBoxRights : AbstractDictionaryTable<GroupBoxRightsKey, IList<FormGroupBoxRight>>
    {
        static FormGroupBoxRights _tet;
        /// <summary>
        /// Resolved from the service locator on first use; only one instance is published even
        /// under a race.
        /// </summary>
        public static FormGroupBoxRights ET => LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<FormGroupBoxRights>());

        static FormGroupBoxRights()
        {
            StaticInitialize();
        }

        public static void StaticInitialize() { }
    }
}
