/*
 * Plain state record with an id, a description and a name.
 */
namespace Dalnetix.Core.Dto
{
    public class StateDto
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
    }
}
