/*
 * Data row for one batch status, paired with string constants that name each status: unlocked and
 * locked, plus an OK and a FAIL outcome for validation and for application, each in test and in
 * live.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    public class BatchStatusRow
    {
        public const string UNLOCKED = "UNLOCKED";
        public const string LOCKED = "LOCKED";
        public const string VALIDATION_TEST_OK = "VALIDATION_TEST_OK";
        public const string VALIDATION_TEST_FAIL = "VALIDATION_TEST_FAIL";
        public const string APPLICATION_TEST_OK = "APPLICATION_TEST_OK";
        public const string APPLICATION_TEST_FAIL = "APPLICATION_TEST_FAIL";
        public const string VALIDATION_LIVE_OK = "VALIDATION_LIVE_OK";
        public const string VALIDATION_LIVE_FAIL = "VALIDATION_LIVE_FAIL";
        public const string APPLICATION_LIVE_OK = "APPLICATION_LIVE_OK";
        public const string APPLICATION_LIVE_FAIL = "APPLICATION_LIVE_FAIL";

        public int BatchStatusId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Key { get; set; }
    }
}
