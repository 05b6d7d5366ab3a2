/*
 * Holds one activity item, the type that IAppAdapter returns from its timeline, search and get
 * calls and that ISocialStorageAdapter.Store accepts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Social.Service.Contract.Dto
{
    public class ActivityDto
    {
        /// <summary>
        /// Six properties carry lower-camel DataMember names: Id, UserId, Body, StreamTitle, Title
        /// and MediaItems. AppId, UserName, Date, Tags, Place and IsStored carry no attribute.
        /// </summary>
        [DataMember(Name = "id")]
        public virtual string Id { get; set; }

        public string AppId { get; set; }

        [DataMember(Name = "userId")]
        public string UserId { get; set; }

        public string UserName { get; set; }

        [DataMember(Name = "body")]
        public string Body { get; set; }

        [DataMember(Name = "streamTitle")]
        public string StreamTitle { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "mediaItems")]
        public IEnumerable<MediaItem> MediaItems { get; set; }

        public DateTime Date { get; set; }

        public IDictionary<string, string> Tags { get; set; }

        public AddressDto Place { get; set; }

        public bool IsStored { get; set; }

    }
}
