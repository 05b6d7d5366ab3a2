using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnetix.Core.Server.Logging;

/// <summary>
/// Writes logged argument and return values as JSON; cycles are cut and a value that cannot be
/// serialized is written with its ToString().
/// </summary>
public class JsonLoggingSerializer
{
    private static readonly JsonSerializerOptions Options = new()
    {
        ReferenceHandler = ReferenceHandler.IgnoreCycles,
        MaxDepth = 16,
    };

    public string Serialize(object? value)
    {
        if (value == null)
        {
            return "null";
        }
        try
        {
            return JsonSerializer.Serialize(value, value.GetType(), Options);
        }
        catch (Exception ex) when (ex is NotSupportedException or JsonException or InvalidOperationException)
        {
            return value.ToString() ?? value.GetType().Name;
        }
    }
}
