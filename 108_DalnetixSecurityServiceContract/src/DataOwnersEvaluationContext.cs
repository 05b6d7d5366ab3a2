/*
 * Describes one data-owner rights question as a string-keyed dictionary: a resource name, watcher,
 * owner, type and state, plus lists of user and role Guids. It is the input to
 * ISecurityService.EvaluateDataOwners and DataOwnerEvaluationStrategy.Eval. Instances come only
 * from the static factories, which call Resource and so start with both lists empty and non-null.
 * The fluent methods return the same instance, and Resource, Watching and WithOwner each replace
 * Users and Roles with new empty lists, so roles must be added after the last of those calls or
 * they are lost. Clone yields a copy whose lists can change without touching the source.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Contract
{
    public class DataOwnersEvaluationContext : Dictionary<string, object>
    {
        /// <summary>
        /// Private so that every instance starts from a factory, which guarantees that the Roles
        /// list WithRole and WithRoles append to exists.
        /// </summary>
        private DataOwnersEvaluationContext()
        {

        }
        public static DataOwnersEvaluationContext EformStateShiftRights()
        {
            var res = new DataOwnersEvaluationContext();
            return res.Resource("eformshiftrights");
        }

        public static DataOwnersEvaluationContext EformsNotificationRights()
        {
            var res = new DataOwnersEvaluationContext();
            return res.Resource("eformnotificationrights");
        }
        public DataOwnersEvaluationContext Resource(string resource)
        {
            this.Users = new List<Guid>();
            this.Roles = new List<Guid>();
            ResourceName = resource;
            return this;
        }

        public DataOwnersEvaluationContext Watching(Guid user)
        {

            this.Users = new List<Guid>();
            this.Roles = new List<Guid>();
            Watcher = user;
            return this;
        }

        public DataOwnersEvaluationContext WithOwner(Guid user)
        {

            this.Users = new List<Guid>();
            this.Roles = new List<Guid>();
            this.Owner = user;
            return this;
        }

        public DataOwnersEvaluationContext WithType(Guid t)
        {
            this.Type = t;
            return this;
        }

        public DataOwnersEvaluationContext WithState(Guid t)
        {
            this.State = t;
            return this;
        }
        public DataOwnersEvaluationContext WithRoles(List<Guid> roles)
        {
            // A null list is ignored, and duplicate Guids are appended as they come.
            if (roles != null)
            {
                foreach (var r in roles) { Roles.Add(r); }
            }
            return this;
        }
        public DataOwnersEvaluationContext WithRole(Guid? role)
        {
            if (role.HasValue) Roles.Add(role.Value);
            return this;
        }

        /// <summary>
        /// False when Roles is null, because the lifted comparison of null with 0 is false.
        /// </summary>
        public bool HasRoles { get { return Roles?.Count > 0; } }
        public bool HasOneRole { get { return HasRoles && Roles.Count == 1; } }

        public List<Guid> Users
        {
            get
            {
                object o;
                TryGetValue("user", out o);
                return o as List<Guid>;
            }
            set
            {
                this["user"] = value;
            }
        }

        public List<Guid> Roles
        {
            get
            {
                object o;
                TryGetValue("roles", out o);
                return o as List<Guid>;
            }
            set
            {
                this["roles"] = value;
            }
        }

        /// <summary>
        /// Assigning null stores a null entry, and the getter unboxes a stored Guid back to Guid?.
        /// </summary>
        public Guid? Watcher
        {
            get
            {
                object o;
                TryGetValue("watcher", out o);
                return o as Guid?;
            }
            set
            {
                this["watcher"] = value;
            }
        }

        public Guid? Owner
        {
            get
            {
                object o;
                TryGetValue("owner", out o);
                return o as Guid?;
            }
            set
            {
                this["owner"] = value;
            }

        }

        public string ResourceName
        {
            get
            {
                object o;
                // The value lives under the key "reource", so code that reads the dictionary
                // directly must use that exact string.
                TryGetValue("reource", out o);
                return o as string;
            }
            set
            {
                this["reource"] = value;
            }
        }


        public Guid? Type
        {
            get
            {
                object o;
                TryGetValue("type", out o);
                return o as Guid?;
            }
            set
            {
                this["type"] = value;
            }

        }

        public Guid? State
        {
            get
            {
                object o;
                TryGetValue("state", out o);
                return o as Guid?;
            }
            set
            {
                this["state"] = value;
            }

        }

        /// <summary>
        /// An ordinary property rather than a dictionary entry, so dictionary enumeration,
        /// including Clone's first loop, never sees it.
        /// </summary>
        public List<DataOwnerInfo> Infos { get; set; }

        public DataOwnersEvaluationContext Clone()
        {
            var clone = new DataOwnersEvaluationContext();
            foreach (var s in this)
            {
                // List<Guid> values are copied into new lists so the clone can gain users or roles
                // independently; every other value, such as a boxed Guid or the resource string,
                // is shared as is.
                var l = s.Value as List<Guid>;
                if (l != null)
                {
                    clone[s.Key] = new List<Guid>(l);
                }
                else
                {
                    clone[s.Key] = s.Value;
                }
            }
            if (Infos != null)
            {
                clone.Infos = new List<DataOwnerInfo>();
                // Each DataOwnerInfo is copied through its own Clone.
                foreach (var i in Infos) { clone.Infos.Add(i.Clone()); }
            }
            return clone;
        }
    }
}
