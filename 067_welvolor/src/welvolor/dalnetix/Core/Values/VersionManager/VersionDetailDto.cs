namespace welvolor.dalnetix.Core.Values.VersionManager
{
    /// <summary>
    /// The version manager's answer to a version check: whether a newer package can be installed, and
    /// its version code, download id, size and SHA512 hash.
    /// </summary>
    public class VersionDetailDto
    {
        public enum Result
        {
            NoUpdate,
            CanUpdate
        }

        public Result CheckResult { get; set; }
        public long LatestVersionCode { get; set; }
        public string DownloadId { get; set; }
        public long VersionSize { get; set; }
        public byte[] VersionHash { get; set; }
    }
}
