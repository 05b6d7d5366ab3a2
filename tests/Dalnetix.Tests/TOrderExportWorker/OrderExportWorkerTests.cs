/*
 * Runs OrderExportWorker cycles end to end with fakes: the Load worker searches orders by state,
 * the StartExport preprocessor starts their export, and the Map hands them to a
 * CompositeExportProvider that calls its single provider and then runs the export action. A second
 * test builds a Spring context whose auto-proxy wraps the Load worker in transaction advice and
 * checks the transaction manager's calls.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.Tests.Fakes;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Export.Custom.Dto;
using Dalnetix.TOrder.Export.Custom.Middleware;
using Dalnetix.TOrder.Export.Custom.Provider;
using Dalnetix.TOrder.Export.Worker;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Aop.Framework.AutoProxy;
using Spring.Aop.Support;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.Transaction;
using Spring.Transaction.Interceptor;
using WebClient.Mobile.Config;

namespace Dalnetix.Tests.TOrderExportWorker;

public class OrderExportWorkerTests
{
    /// <summary>
    /// Writes a property by reflection, non-public ones included, so properties without a public
    /// setter can be filled.
    /// </summary>
    private static void Set(object target, string property, object value) =>
        target.GetType().GetProperty(property, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)!
            .SetValue(target, value);

    [Fact]
    public void A_cycle_loads_starts_maps_and_exports_the_orders_of_a_due_worker()
    {
        Guid created = Guid.NewGuid(), started = Guid.NewGuid(), sent = Guid.NewGuid();
        var transitions = new List<TransitionDto>
        {
            new() { Id = "start", StateFrom = created, ActionIds = ["TO_EXPORT_TO_DISTR_START"] },
            new() { Id = "export", StateFrom = started, ActionIds = ["TO_EXPORT_TO_DISTR"] },
        };
        // The fake search returns this order only while the filter's states include its current
        // state.
        var order = new TransferOrderDto { Id = Guid.NewGuid(), Date = DateTime.Today, State = new DramerexTypeDto { Id = created } };
        var performed = new List<string>();
        var service = Fake.Of<IManageOrderService>(
            ("GetValidTransitions", _ => transitions),
            ("SearchOrder", a => new PagedDataDto<TransferOrderDto>(((TransferOrderSearchFilterDto)a[0]).States.Contains(order.State.Id) ? [order] : [], 1)),
            ("PerformAction", a =>
            {
                performed.Add((string)a[0]);
                var o = (TransferOrderDto)a[1];
                // The fake moves the order to started on "start" and to sent on any other action,
                // and returns the same object.
                o.State = new DramerexTypeDto { Id = (string)a[0] == "start" ? started : sent };
                return new ActionResultDto { IsValid = true, Order = o };
            }));
        var handler = new GenericOrderHandler(service);
        var distributor = Fake.Of<ISingleExportProvider>(("get_Name", _ => "distributor"),
            ("Export", a => new OrderResult((TransferOrderDto)a[0], OrderResultStatus.Exported)));
        // The composite provider and the map share one handler, so every state change goes through
        // the same fake service.
        var provider = new CompositeExportProvider();
        Set(provider, "Providers", new List<ISingleExportProvider> { distributor });
        Set(provider, "OrderHandler", handler);
        var map = new Map { Mapping = [new ProviderMappingDefinition { Provider = provider }] };
        Set(map, "OrderHandler", handler);
        var worker = new OrderExportWorker { Workers = [new Load(handler)], Preprocessors = [new StartExport(handler)], Mapper = map };

        var now = DateTime.Now;
        worker.RunCycle(now);

        // Start comes from the preprocessor and export follows once the distributor provider
        // returns Exported; that provider is called once, with this very order.
        Assert.Equal(["start", "export"], performed);
        Assert.Equal(sent, order.State.Id);
        Assert.Single(Fake.Get(distributor).Calls, c => c.Name == "Export" && c.Args[0] == order);

        // Load runs every 30 minutes: a cycle within that time does not search again.
        worker.RunCycle(now.AddMinutes(29));
        Assert.Single(Fake.Get(service).Calls, c => c.Name == "SearchOrder");
        worker.RunCycle(now.AddMinutes(30));
        // Thirty minutes after the first cycle Load is due again and searches a second time.
        Assert.Equal(2, Fake.Get(service).Calls.Count(c => c.Name == "SearchOrder"));
    }

    /// <summary>
    /// Minimal concrete context, so an empty application context can be built and filled with
    /// fluent registrations.
    /// </summary>
    private sealed class Context() : AbstractApplicationContext("OrderExportWorkerTests", true, null);

    [Fact]
    public void A_worker_proxied_with_the_transaction_advice_works_in_a_transaction_its_interface_asks_for()
    {
        var manager = Fake.Of<IPlatformTransactionManager>();
        var handler = new GenericOrderHandler(Fake.Of<IManageOrderService>(("GetValidTransitions", _ => new List<TransitionDto>())));
        var ctx = new Context();
        // Registers the transaction advice that the pointcut advisor below refers to by name.
        SpringFluentConfig.AddTransactionAdvice(ctx);
        ctx.RegisterNamed<IPlatformTransactionManager>("transactionManager").UseStaticFactoryMethod(() => manager);
        // The advisor applies the advice only to methods carrying TransactionAttribute.
        ctx.RegisterNamed<AttributeMatchMethodPointcutAdvisor>("txPointcut")
            .BindProperty(x => x.Advice).ToRegistered<AopAlliance.Aop.IAdvice>("transactionAdvice")
            .BindProperty(x => x.Attribute).ToValue(typeof(TransactionAttribute));
        // Only the object named Load is wrapped, and its interceptor is the advisor above.
        ctx.RegisterNamed<ObjectNameAutoProxyCreator>("proxyCreator")
            .BindProperty(x => x.ObjectNames).ToValue(new[] { "Load" })
            .BindPropertyNamed<string[]>("InterceptorNames").ToValue(new[] { "txPointcut" });
        ctx.RegisterNamed<IOrderWorker>("Load").UseStaticFactoryMethod(() => new Load(handler));
        // Refresh comes after all registrations, so the proxy creator is in place when Load is
        // created and wraps it.
        ctx.Refresh();

        // The handler knows no transitions and the map has no rules, so the cycle reaches DoWork
        // through the proxy; the manager sees one transaction opened and committed.
        new OrderExportWorker { Workers = [(IOrderWorker)ctx.GetObject("Load")], Mapper = new Map { Mapping = [] } }.RunCycle(DateTime.Now);

        // [Transaction] is on IOrderWorker.DoWork, not on Load.
        Assert.Equal(["GetTransaction", "Commit"], Fake.Get(manager).Calls.Select(c => c.Name));
    }
}
