/*
 * Checks that EventData splits a JSON text into its name and its event object. The object is
 * readable as Data and again as JsonData text.
 */
using Dalnetix.Common.Clm;
using Newtonsoft.Json;

namespace Dalnetix.Tests.Clm;

public class EventDataTests
{
    [Fact]
    public void Parses_name_and_event_object()
    {
        var data = new EventData("{\"name\":\"answer\",\"event\":{\"q\":7}}");

        Assert.Equal("answer", data.Name);
        Assert.Equal(7, (int)data.Data["q"]);
        Assert.Equal(7, (int)Newtonsoft.Json.Linq.JObject.Parse(data.JsonData)["q"]);
    }
}
