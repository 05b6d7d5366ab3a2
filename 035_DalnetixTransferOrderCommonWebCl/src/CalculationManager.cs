/*
 * Hands out calculators and configuration text looked up by name through Resolver. Each calculator
 * is initialised right after it is resolved, so callers always receive one that has already had
 * Initilize called.
 */
namespace Dalnetix.TransferOrder.Common.WebClient
{
    using Dalnetix.Core;
    using Dalnetix.TOrder.Service.Contract;
    using Dalnetix.TOrder.Service.Contract.Dto;
    using Dalnetix.ModuleSettings;
    using Spring.Context;
    using Spring.Util;
    using Dalnetix.Common.Service.Resolver;

    public class CalculationManager : ICalculationManager, IApplicationContextAware
    {
        protected IApplicationContext m_context;

        public IApplicationContext ApplicationContext { get; set; }

        public IResolver Resolver { get; set; }

        public IApplicationContext Context
        {
            get { return m_context; }
        }

        public ICalculator Calculator
        {
            get
            {
                // Every read of this property resolves and initialises again, so keep the result
                // in a local when it is needed more than once.
                ICalculator result = Resolver.Resolve<ICalculator>("TOCalculator");
                result.Initilize();

                return result;
            }
        }

        public ICalculator GetCalculator(string name)
        {
            ICalculator result = Resolver.Resolve <ICalculator>(name);
            result.Initilize();

            return result;
        }

        public object GetCalculatorSettings(string name, string formater)
        {
            var calculator = GetCalculator(name);

            // The calculator from GetCalculator is already initialised, so its settings can be
            // exported at once.
            return calculator.ExportSettings();
        }

        public string GetSpringConfiguration(string name)
        {
            var resource = Resolver.Resolve<ModuleSettingsResourceAdapter>(name);

            // Throws ArgumentNullException naming configuration when the resolver returns null for
            // the name, before GetAsString would be called.
            AssertUtils.ArgumentNotNull(resource, "configuration");

            return resource.GetAsString();
        }
    }
}
