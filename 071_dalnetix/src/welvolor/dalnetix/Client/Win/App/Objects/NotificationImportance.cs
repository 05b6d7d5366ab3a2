namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>How urgently a <see cref="Notification"/> asks for the user's attention.</summary>
    public enum NotificationImportance
    {
        Low,
        Normal,
        High,
    }
}
