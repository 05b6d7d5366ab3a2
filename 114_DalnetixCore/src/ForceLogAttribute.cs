namespace Dalnetix.Core;

/// <summary>
/// Marker attribute to <see cref="System.Enum"/> an result type to be flushed at the end of the call by the Record Log.
/// </summary>
public class ForceLogAttribute : System.Attribute
{
	/// <summary>
	/// This field is left null by the parameterless constructor.
	/// </summary>
	public string LogType;

	public ForceLogAttribute()
	{ }

	public ForceLogAttribute(string type) : this()
	{
		this.LogType = type;
	}
}
