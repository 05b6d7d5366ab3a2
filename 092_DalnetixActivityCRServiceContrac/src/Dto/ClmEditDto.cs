/*
 * Holds the edit-form state for a file: link and file location, an optional validity window,
 * sharing and download switches, allow-lists of identifiers as strings, visibility flags that
 * match ClmValidateDto by name, and the raw manifest text.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ClmEditDto
    {
        public string LinkToFile { get; set; }

        public string LinkedFileName { get; set; }

        public string FileName { get; set; }
        public string FilePath { get; set; }
        
        /// <summary>
        /// Both bounds are DateTimeOffset, so each keeps the offset it was entered with, and either
        /// one may be null.
        /// </summary>
        public DateTimeOffset? FileValidFrom { get; set; }
        
        public DateTimeOffset? FileValidTo { get; set; }
        public bool Paginate { get; set; }
        public bool AllowSharing { get; set; }
        public bool NativeDevice { get; set; }
        public bool OnlineDirectDownload { get; set; }
        public bool DownloadLinkCopy { get; set; }
        public bool DownloadLinkEmail { get; set; }
        public List<string> AllowedUserTypes { get; set; }
        
        public List<string> AllowedOrgUnits { get; set; }
        /// <summary>
        /// Activity types are strings here, while ClmSetDto holds them as Guid values, so copying
        /// between the two needs a conversion.
        /// </summary>
        public List<string> AllowedActivityTypes { get; set; }
        public List<string> AllowedSpecializations { get; set; }        
        public List<string> AllowedPersonTypes { get; set; }        
        public List<string> AllowedInstitutionTypes { get; set; }

        public bool DefaultDeviceVisible { get; set; }
        public bool OnlineDirectDownloadVisible { get; set; }
        public bool ViewLinkEmailVisible { get; set; }
        public bool ViewLinkCopyVisible { get; set; }
        public bool DownloadLinkCopyVisible { get; set; }
        public bool DownloadLinkEmailVisible { get; set; }
        public string FileType { get; set; }

        /// <summary>
        /// Both landing-site numbers start at -1 rather than 0, so an object built without setting
        /// them can be told apart from one set to zero. ClmSetDto and Sharing use the same default.
        /// </summary>
        public int LandingSiteCopyLink { get; set; } = -1;

        public int LandingSiteServerEmail { get; set; } = -1;

        public string Manifest { get; set; }
    }
}
