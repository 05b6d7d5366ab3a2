/*
 * Exposes one shared MonthlySummaryService through Instance, created once in a static field, while
 * the private constructor prevents other instances.
 */
using Serilog;

namespace Dalnetix.Consulting.Business.MonthlySummary;

public class MonthlySummaryService
{

	private MonthlySummaryService()
	{
	}

	public static MonthlySummaryService Instance => instance;

	private static readonly ILogger log = Log.ForContext<MonthlySummaryService>();
	private static readonly MonthlySummaryService instance = new MonthlySummaryService();
}
