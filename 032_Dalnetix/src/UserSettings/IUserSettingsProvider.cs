/*
 * Declares settings get and set keyed by an optional, nullable user id.
 */
namespace Dalnetix.UserSettings;

public interface IUserSettingsProvider<T, K> where K : struct
{
    T? Settings { get; set; }

    T? GetSettings(K? userid);

    void SetSettings(K? userid, T? settings);
}
