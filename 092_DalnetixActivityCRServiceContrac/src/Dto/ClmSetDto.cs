/*
 * Pairs a manifest update request (id, raw XML and a force flag) with the settings saved for a
 * file. These settings mirror ClmEditDto, but they add a nullable id and an IsMlr flag, type
 * activity types as Guid, and drop the visibility flags and manifest.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ClmSetManifestDto
    {
        public Guid Id { get; set; }
        public string RawXml { get; set; }
        public bool ForceUpdate { get; set; }
    }
    public class ClmSetDto
    {
        public Guid? Id { get; set; }
        public string LinkToFile { get; set; }

        public string LinkedFileName { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }
        public DateTimeOffset? FileValidFrom { get; set; }

        public DateTimeOffset? FileValidTo { get; set; }
         
        public bool IsMlr { get; set; }

        public bool Paginate { get; set; }

        public bool AllowSharing { get; set; }

        public bool NativeDevice { get; set; }

        public bool OnlineDirectDownload { get; set; }

        public bool DownloadLinkCopy { get; set; }

        public bool DownloadLinkEmail { get; set; }

        public List<string> AllowedUserTypes { get; set; }

        public List<string> AllowedOrgUnits { get; set; }

        /// <summary>
        /// Unlike ClmEditDto, activity types are Guid values here. The other allow-lists are
        /// strings in both.
        /// </summary>
        public List<Guid> AllowedActivityTypes { get; set; }

        public List<string> AllowedSpecializations { get; set; }

        public List<string> AllowedPersonTypes { get; set; }

        public List<string> AllowedInstitutionTypes { get; set; }

        /// <summary>
        /// Both default to -1, as in ClmEditDto, so an unset value keeps that marker when copied
        /// between the two.
        /// </summary>
        public int LandingSiteCopyLink { get; set; } = -1;

        public int LandingSiteServerEmail { get; set; } = -1;
    }
}
