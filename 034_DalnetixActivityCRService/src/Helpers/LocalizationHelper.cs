/*
 * Declares an empty public helper class that has no members.
 */
namespace Dalnetix.ActivityCR.Service.Helpers
{
    public class LocalizationHelper
    {
    }
}
