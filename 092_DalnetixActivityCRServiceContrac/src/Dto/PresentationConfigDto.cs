namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Parsed presentation manifest. Its SharingSettings mirror the sharing flags on ClmEditDto.
    /// </summary>
    public class PresentationConfigDto
    {
        public string Id { get; set; }

        public string Configuration { get; set; }

        public IList<PresentationActionConfigDto> Actions { get; set; }

        public string ServerUrl { get; set; }

        public string DownloadUrl { get; set; }

        public string Runner { get; set; }

        public string Url { get; set; }

        public bool IsSingleFile { get; set; }

        public bool Compressed { get; set; }

        /// <summary>
        /// Tells if the presentation supports being shared as multiple documents (bulk sharing).
        /// </summary>
        public bool SupportBulkSharing { get; set; }

        /// <summary>
        /// Hash text for the package as stated in the manifest.
        /// </summary>
        public string Sha1 { get; set; }

        /// <summary>
        /// The group of an presentation is used to identify similar presentations of different versions.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// The settings for sharing.
        /// </summary>
        public Sharing SharingSettings { get; set; }

        /// <summary>
        /// Tells if the presentation has content that should be shown in pages.
        /// </summary>
        public bool Paginate { get; set; }
   }

    /// <summary>
    /// One manifest action. The IsInitialAction and IsFinalAction flags mark entry and exit points.
    /// </summary>
    public class PresentationActionConfigDto
    {
        public string Id { get; set; }

        public string Action { get; set; }

        public bool IsInitialAction { get; set; }

        public bool IsFinalAction { get; set; }

        /// <summary>
        /// Values are typed as object and may hold nested structures after deserialization.
        /// </summary>
        public IDictionary<string, object> Parameters { get; set; }

        public IDictionary<string, string> Expressions { get; set; }
    }

    /// <summary>
    /// Sharing options from the manifest. -1 is the default when no landing site is chosen.
    /// </summary>
    public class Sharing
    {
        public bool Active { get; set; }

        public bool DownloadLinkCopy { get; set; }

        public bool DownloadLinkEmail { get; set; }

        public bool NativeDevice { get; set; }

        public bool OnlineDirectDownload { get; set; }

        public int LandingSiteCopyLink { get; set; } = -1;

        public int LandingSiteServerEmail { get; set; } = -1;
    }
}
