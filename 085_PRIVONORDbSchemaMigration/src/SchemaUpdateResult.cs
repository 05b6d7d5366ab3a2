/*
 * Carries the outcome of a schema update; the three factory methods are the only way to build one,
 * so the flag combinations stay fixed.
 */
namespace PRIVONOR.DbSchemaMigration
{
    public class SchemaUpdateResult
    {
        public bool Success { get; private set; }
        public bool NotNeeded { get; private set; }
        public string Message { get; private set; }

        public static SchemaUpdateResult Succeed()
        {
            return new SchemaUpdateResult {Success = true};
        }

        public static SchemaUpdateResult NoNeed()
        {
            // An up-to-date database counts as a success, so callers that check only Success treat
            // it as fine.
            return new SchemaUpdateResult {Success = true, NotNeeded = true};
        }

        public static SchemaUpdateResult Failed(string message)
        {
            // Success stays false here, and the message carries the reason.
            return new SchemaUpdateResult { Message = message };
        }
    }
}
