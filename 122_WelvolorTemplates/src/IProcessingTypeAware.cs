namespace Welvolor.Templates;

/// <summary>
/// Numeric values are explicit, so reordering members does not change stored values.
/// </summary>
public enum ProcessingType
{
	Normal = 0,
	Preview = 1,
	Edit= 2,
	ValidateEdit=3,
	/// <summary>
	/// Images are inlined as data URIs instead of being linked by Content-ID (EmailDataAdapter.GetImageUrl).
	/// </summary>
	Raw = 4,
	/// <summary>
	/// Renders without sending, for the list of placeholders (Dalnetix.Notification.DalnetixNotification).
	/// </summary>
	Placeholders = 5,
	/// <summary>
	/// Sends a template the user already previewed, without recording an activity or share
	/// (Dalnetix.ActivityCR.Service NotifyShareCommandHandler).
	/// </summary>
	Final = 6
}

public interface IProcessingTypeAware
 {
	ProcessingType ProcessType
	{
		get ;
	}
}
