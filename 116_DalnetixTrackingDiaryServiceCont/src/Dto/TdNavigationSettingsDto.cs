/*
 * Holds display settings: a full and a short format, a separator for each, and an
 * IgnoreSameAddress flag.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.Dto
{
    public class TdNavigationSettingsDto
    {
        public string Format { get; set; }
        public string FormatShort { get; set; }
        public string Separator { get; set; }
        public string ShortSeparator { get; set; }
        public bool IgnoreSameAddress { get; set; }
    }
}
