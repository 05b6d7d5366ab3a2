/*
 * Checks that AutoRestart.Run returns false when no loader is found. It also passes a
 * non-terminating ApplicationException mentioning "not found" to the handler given to its
 * constructor.
 */
namespace Dalnetix.Tests.AutoRestart;

public class AutoRestartTests
{
    [Fact]
    public void Run_reports_a_missing_loader_and_returns_false()
    {
        var errors = new List<UnhandledExceptionEventArgs>();
        var restart = new welvolor.dalnetix.Client.Win.AutoRestart.AutoRestart((_, e) => errors.Add(e));

        Assert.False(restart.Run());

        var error = Assert.Single(errors);
        Assert.False(error.IsTerminating);
        Assert.Contains("not found", ((ApplicationException)error.ExceptionObject).Message);
    }
}
