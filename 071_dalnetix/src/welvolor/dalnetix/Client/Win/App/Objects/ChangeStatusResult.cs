namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>Outcome of one state change of the multi state change form.</summary>
    public class ChangeStatusResult
    {
        public bool Success { get; set; }

        /// <summary>Why the change failed, or the server's messages of a change that succeeded.</summary>
        public string Message { get; set; }
    }
}
