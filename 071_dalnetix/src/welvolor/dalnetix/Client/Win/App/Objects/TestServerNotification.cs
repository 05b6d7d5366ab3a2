namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// Warns that the client synchronizes with a test server, so its data is not the live data.
    /// Stays in the list for the whole session; one at a time.
    /// </summary>
    public class TestServerNotification : Notification
    {
        private readonly string _text;

        public TestServerNotification(string text)
        {
            _text = text;
        }

        public override string Text => _text;

        public override NotificationImportance Importance => NotificationImportance.High;
    }
}
