/*
 * String-keyed values, such as Id and Data, stored with each notification record.
 */
namespace Welvolor.Notification;

public class PersistentData : Dictionary<string, object> { }
