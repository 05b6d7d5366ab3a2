/*
 * Prefixed extension number with a human-readable description.
 */
namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class ExtensionDto
    {
        public string Number { get; set; }

        public string Description { get; set; }
    }
}
