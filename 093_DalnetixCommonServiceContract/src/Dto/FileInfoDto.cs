/*
 * A dictionary with typed properties over fixed keys, so file request options can also travel as
 * loose key/value pairs. Most getters use TryGetValue and as-casts, which turn a missing key or a
 * value of another type into null or false.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class FileInfoDto : Dictionary<string, object>
    {
        public FileInfoDto()
        { }

        /// <summary>
        /// A missing key, a null value and a non-bool value all read as false. The as bool? yields
        /// null in each case, and GetValueOrDefault turns that null into false.
        /// </summary>
        public bool Thumbnail { get { return (this.TryGetValue("thumbnail", out object value) ? value as bool? : null).GetValueOrDefault(); } set { this["thumbnail"] = value; } }
        public bool InfoOnly { get { return (this.TryGetValue("infoonly", out object value) ? value as bool? : null).GetValueOrDefault(); } set { this["infoonly"] = value; } }
        /// <summary>
        /// A value stored as anything other than a boxed Guid, for example a Guid written as a
        /// string, reads back as null.
        /// </summary>
        public Guid? RelatedId { get => (this.TryGetValue("related", out object value) ? value as Guid? : null); set => this["related"] = value; }
        public Guid? Id { get => (this.TryGetValue("id", out object value) ? value as Guid? : null); set => this["id"] = value; }
        public Guid? QnrResultId { get => (this.TryGetValue("qnrresult", out object value) ? value as Guid? : null); set => this["qnrresult"] = value; }
        public string Filename { get { return (this.TryGetValue("filename", out object value) ? value as string : null); } set { this["filename"] = value; } }
        /// <summary>
        /// Unlike the other getters, Created and Updated cast directly. A missing key gives null,
        /// and unboxing null to DateTime throws. Their keys are capitalized while all others are
        /// lowercase, and the default comparer is case-sensitive, so "created" would not be found.
        /// </summary>
        public DateTime Created { get { return (DateTime)(this.TryGetValue("Created", out object value) ? value : null); } set { this["Created"] = value; } }
        public DateTime Updated { get { return (DateTime)(this.TryGetValue("Updated", out object value) ? value : null); } set { this["Updated"] = value; } }
        public string Mimetype { get { return (this.TryGetValue("mimetype", out object value) ? value as string : null); } set { this["mimetype"] = value; } }

        public string RootFolder { get { return (this.TryGetValue("rootfolder", out object value) ? value as string : null); } set { this["rootfolder"] = value; } }
    }
}
