using System.Runtime.Serialization;

namespace Dalnetix.Social.Service.Contract.Dto
{
    /// <summary>
    /// A media item of an activity (ActivityDto.MediaItems); no caller reads its members yet.
    /// </summary>
    [DataContract]
    public class MediaItem
    {
    }
}
