using System.IO;

namespace Welvolor.Templates;

/// <summary>
/// Strategy that defines how DataAdapter will be transformed into a Media
/// </summary>
public interface IRender
{
	/// <summary>
	/// Writes output to the stream; the stream is not rewound or closed.
	/// </summary>
	void Render(ITemplate template, IDataAdapter data, Stream writer);
}
