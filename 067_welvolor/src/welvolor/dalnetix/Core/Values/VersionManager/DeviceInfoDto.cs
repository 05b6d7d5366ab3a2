namespace welvolor.dalnetix.Core.Values.VersionManager
{
    /// <summary>
    /// The device and application a version check is asked for (posted to the version manager's VersionInfo).
    /// </summary>
    public class DeviceInfoDto
    {
        public string Id { get; set; }
        public string AppBundle { get; set; }
        public long AppVersion { get; set; }
        public string GenerateUID { get; set; }
        public string Model { get; set; }
        public string OsVersion { get; set; }
        public string Platform { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
