namespace Welvolor.Templates;

/// <summary>
/// Numeric values are explicit, so reordering members does not change stored values.
/// </summary>
public enum ProcessingType
{
	Normal = 0,
	Preview = 1,
	Edit= 2,
	ValidateEdit=3
}

public interface IProcessingTypeAware
 {
	ProcessingType ProcessType
	{
		get ;
	}
}
