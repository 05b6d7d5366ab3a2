/*
 * Media icon kinds, with Unknown at zero, then Doc, Excel, PowerPoint, Pdf, Image, Video and Lms.
 */
namespace welvolor.dalnetix.Client.Win.App.Media;

public enum MediaIconType
{
    Unknown,
    Doc,
    Excel,
    PowerPoint,
    Pdf,
    Image,
    Video,
    Lms
}
