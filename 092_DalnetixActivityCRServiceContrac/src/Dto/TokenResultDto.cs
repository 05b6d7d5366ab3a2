/*
 * Carries an error message and a URL, both as plain strings.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class TokenResultDto
    {
        public string Error { get; set; }

        public string Url { get; set; }
    }
}
