/*
 * Pairs an hour label with the number of calls made in it.
 */
namespace Dalnetix.CallCenter.Views.Presentation;

public class CallsPerHourItem
{
    public string Hour { get; set; }
    public int Calls { get; set; }
}
