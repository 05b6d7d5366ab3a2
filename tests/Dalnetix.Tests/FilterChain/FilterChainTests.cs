/*
 * Checks that a filter chain runs its filters in insertion order on shared data, how a failure
 * affects the run with and without stop-on-failure, and how a pre-filter event can cancel one
 * filter.
 */
using System.Configuration;
using Welvolor.FilterChain;

namespace Dalnetix.Tests.FilterChain;

public class FilterChainTests
{
    /// <summary>
    /// A test filter that appends its text and returns the result it was given; its name is that
    /// text, so event handlers can pick it out.
    /// </summary>
    private class Append(string text, bool ok = true) : IFilter<string>
    {
        public string Name { get; set; } = text;
        public NameValueConfigurationCollection Settings { get; set; } = new();
        public void Init(object initParams) { }
        public bool Process(ref string data) { data += text; return ok; }
    }

    [Fact]
    public void Process_runs_filters_in_order_and_continues_past_failures_by_default()
    {
        var chain = new FilterChain<string> { new Append("a"), new Append("b", ok: false), new Append("c") };
        var data = "";
        // b fails but c still runs, and the overall result is false.
        Assert.False(chain.Process(ref data));
        Assert.Equal("abc", data);
    }

    [Fact]
    public void StopOnFailure_stops_at_the_first_failed_filter()
    {
        var chain = new FilterChain<string> { new Append("a", ok: false), new Append("b") };
        var data = "";
        // With the second argument true, the run stops after a fails, so b never appends.
        Assert.False(chain.Process(ref data, true));
        Assert.Equal("a", data);
    }

    [Fact]
    public void Cancelled_filter_is_skipped_reported_and_fails_the_run()
    {
        var chain = new FilterChain<string> { new Append("a"), new Append("b") };
        var processed = new List<FilterProcessedEventArgs>();
        chain.BeforeFilterProcessingStarted += (_, e) => e.Cancel = e.FilterName == "a";
        chain.FilterProcessed += (_, e) => processed.Add(e);
        var data = "";

        Assert.False(chain.Process(ref data));

        // Cancelling a skips its append but still raises FilterProcessed for it, marked as
        // cancelled, and the whole run reports false.
        Assert.Equal("b", data);
        Assert.True(processed[0].Cancelled);
        Assert.True(processed[1].Successful);
    }
}
