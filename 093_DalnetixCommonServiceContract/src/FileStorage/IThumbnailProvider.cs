namespace Dalnetix.Common.Service.Contract.FileStorage;

/// <summary>
/// Generates thumbnails
/// </summary>
public interface IThumbnailProvider
{
    /// <summary>
    /// width sets the thumbnail size; fileName is passed alongside the data.
    /// </summary>
    byte[] GenerateThumbnail(byte[] data, string fileName, int width);
}
