/*
 * File identity as a Guid, a file name and a Crc held as a string.
 */
using System;

namespace WebClient.Mobile.Queries.Sync
{
    public class BinaryFileInfo
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
        public string Crc { get; set; }
    }
}
