/*
 * Environment kinds that JSON writes and reads by member name rather than by number.
 */
using System.Text.Json.Serialization;

namespace PRIVONOR.Auth.Contracts;

[JsonConverter(typeof(JsonStringEnumConverter<EnvironmentType>))]
public enum EnvironmentType
{
    Production,
    Training,
    Trial,
    Test,
}
