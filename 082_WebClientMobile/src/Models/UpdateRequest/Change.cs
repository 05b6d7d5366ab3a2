namespace WebClient.Mobile.Models.UpdateRequest
{
    /// <summary>
    /// One change listed in an update request summary. The summary keeps its changes private and
    /// reads nothing from them, so the change holds no members yet.
    /// </summary>
    public class Change
    {
    }
}
