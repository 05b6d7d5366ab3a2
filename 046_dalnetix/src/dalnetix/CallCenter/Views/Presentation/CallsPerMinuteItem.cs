/*
 * Pairs a minute label with the number of calls made in it.
 */
namespace Dalnetix.CallCenter.Views.Presentation;

public class CallsPerMinuteItem
{
    public string Minute { get; set; }
    public int Calls { get; set; }
}
