namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    /// <summary>
    /// Login data for the Fedicom OAuth query; holds a plain password, so keep it out of logs and
    /// serialized output.
    /// </summary>
    public class FedicomOAuthQuery
    {
        public string Nif { get; set; }
        public string Password { get; set; }
    }
}
