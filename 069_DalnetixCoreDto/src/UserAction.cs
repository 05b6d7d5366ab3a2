/*
 * Action offered to a user, with a key, text, parameters, an id and extra data.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Core.Dto
{
    public class UserAction
    {
        public UserAction()
        {
        }

        public UserAction(string key, Guid id)
        {
            Key = key;
            // Stored as the Guid's default hyphenated text.
            Id = id.ToString();
        }

        public string Key { get; set; }

        public string Desc { get; set; }

        public string Parameters { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Each instance starts with its own empty dictionary.
        /// </summary>
        public Dictionary<string, object> Data { get; set; } = new Dictionary<string, object>();
    }
}
