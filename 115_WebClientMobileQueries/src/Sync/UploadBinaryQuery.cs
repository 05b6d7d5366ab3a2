/*
 * A Guid, a filename and the raw file bytes in Data.
 */
using System;

namespace WebClient.Mobile.Queries.Sync
{
    public class UploadBinaryQuery
    {
        public Guid Id { get; set; }
        public string Filename { get; set; }
        public byte[] Data { get; set; }
    }
}
