/*
 * Holds an uploaded file's name and its whole content read into memory.
 */
namespace Dalnetix.AspNetCore
{
    public class RequestFile
    {
        public string FileName { get; set; }
        public byte[] Content { get; set; }
    }
}
