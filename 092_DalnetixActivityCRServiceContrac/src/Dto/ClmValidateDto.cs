/*
 * Holds the visibility flags and file type that ClmEditDto also carries under the same names, so
 * one can be filled from the other field by field.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
     public class ClmValidateDto
    {
        public  bool DefaultDeviceVisible { get; set; }
        public  bool OnlineDirectDownloadVisible { get; set; }
        public  bool ViewLinkEmailVisible { get; set; }
        public  bool ViewLinkCopyVisible { get; set; }
        public  bool DownloadLinkCopyVisible { get; set; }
        public  bool DownloadLinkEmailVisible { get; set; }
        public  string FileType { get; set; }
    }
}
