namespace PRIVONOR.Core
{
    /// <summary>
    /// Content type of a file, found from its name's extension.
    /// </summary>
    public static class MimeTypeExt
    {
        public static string GetMimeType(string fileName)
        {
            return MimeTypes.GetMimeType(fileName);
        }
    }
}
