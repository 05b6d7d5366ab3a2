/*
 * Key/value tags attached to notifications, with factory methods for the fixed keys "u", "f",
 * "env" and "c", plus lookups that find a tag by key in a list.
 */
using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Notification
{
    public class NotificatonTag
    {
        public enum TagType
        {
            System,
            User
        }

        /// <summary>
        /// Type and Desc are not set here, so Type starts as TagType.System.
        /// </summary>
        public NotificatonTag(string key, string val)
        {
            Key = key;
            Value = val;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public NotificatonTag.TagType Type { get; set; }

        public string Desc { get; set; }

        public static NotificatonTag CreateUserToTag(Guid userid)
        {
            return new NotificatonTag("u", userid.ToString());
        }

        public static NotificatonTag CreateFromTag(Guid userid)
        {
            return new NotificatonTag("f", userid.ToString());
        }

        public static NotificatonTag CreateUserTag(string userid)
        {
            return new NotificatonTag("u", userid.ToString());
        }

        /// <summary>
        /// By default this is a non-production "env" tag valued "test"; passing true gives "live".
        /// </summary>
        public static NotificatonTag CreateEnvironmentTag(bool production = false)
        {
            if (!production)
            {
                return new NotificatonTag("env", "test");
            }

            return new NotificatonTag("env", "live");
        }

        /// <summary>
        /// Tets if notificaton has tag for enviroment (env)
        /// </summary>
        public static NotificatonTag HasEnvironmentTag(IList<NotificatonTag> set)
        {
            // Returns the first environment tag rather than a flag, and null when the list has
            // none.
            return set.FirstOrDefault(x => "env".Equals(x.Key));
        }

        public static NotificatonTag CreateCustomerTag(string customer, string code)
        {
            // Joins both parts with a hyphen, so ("north", "7") gives "north-7".
            return new NotificatonTag("c", customer + "-" + code);
        }

        public static NotificatonTag HasCustomerTag(IList<NotificatonTag> set)
        {
            return set.FirstOrDefault(x => "c".Equals(x.Key));
        }

        public static bool HasTag(IList<NotificatonTag> set, string tag)
        {
            // Key comparison is ordinal and case-sensitive.
            return set.FirstOrDefault(x => tag.Equals(x.Key)) != null;
        }
    }
}
