/*
 * Carries the label text that Calculate methods attach to particular dates, such as the start or
 * end of a period.
 */
namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class MarkerItem
    {
        public string Text { get; set; }
    }
}
