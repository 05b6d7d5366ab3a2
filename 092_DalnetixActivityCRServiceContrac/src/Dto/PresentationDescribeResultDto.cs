/*
 * Describes one presentation by id, name, version and download details. It embeds the full
 * PresentationConfigDto, which repeats Url, IsSingleFile, Compressed and DownloadUrl.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;

    public class PresentationDescribeResultDto
    {
        public System.Guid PresentationId { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }

        public string Url { get; set; }

        public bool IsSingleFile { get; set; }

        public bool Compressed { get; set; }

        public string DownloadUrl { get; set; }

        public PresentationConfigDto Config { get; set; }
    }
}
