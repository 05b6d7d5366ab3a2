/*
 * Older environment values with explicit numbers; NOT_SET is -1, and the order differs from
 * EnvironmentType.
 */
namespace PRIVONOR.Auth.Contracts.Registry.Legacy;

public enum LegacyEnv
{
    NOT_SET = -1,
    TRIAL = 0,
    TRAINING = 1,
    PRODUCTION = 2
}
