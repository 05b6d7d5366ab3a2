/*
 * Singleton wrapper that passes an Investments object to its Calculate method; the private
 * constructor leaves Instance as the only access.
 */
using Serilog;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class InvestmentsService : RiskAndPensionsServiceBase
    {
        private static readonly ILogger log = Log.ForContext<InvestmentsService>();

        private static readonly InvestmentsService instance = new InvestmentsService();

        private InvestmentsService() { }

        public static InvestmentsService Instance => instance;

        public void Calculate(Investments investments)
        {
            investments.Calculate();
        }
    }
}
