using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Worker
{
    /// <summary>
    /// The export cycle: each worker whose IntervalInMinutes has passed does its work, the orders it
    /// returns go through the preprocessors in list order, the mapper groups them by provider, and each
    /// provider exports its batch and checks its status (also for the empty batches the mapper adds
    /// for providers that check without orders).
    /// </summary>
    public class OrderExportWorker
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<OrderExportWorker>();

        private readonly Dictionary<IOrderWorker, DateTime> _lastRun = new();

        public IList<IOrderWorker> Workers { get; set; } = new List<IOrderWorker>();

        public IList<IOrderPreprocessor> Preprocessors { get; set; } = new List<IOrderPreprocessor>();

        public IProviderMapper Mapper { get; set; }

        /// <summary>Runs the due workers once; a worker that fails is logged and tried again at its next interval.</summary>
        public void RunCycle(DateTime now)
        {
            foreach (var worker in Workers)
            {
                if (_lastRun.TryGetValue(worker, out var last) && last.AddMinutes(worker.IntervalInMinutes) > now)
                    continue;
                _lastRun[worker] = now;
                try
                {
                    Export(worker.DoWork()?.ToList() ?? new List<TransferOrderDto>());
                }
                catch (Exception e)
                {
                    Log.Error(e, "Worker {Worker} failed", worker.GetType().Name);
                }
            }
        }

        private void Export(List<TransferOrderDto> orders)
        {
            foreach (var preprocessor in Preprocessors)
                orders = preprocessor.ListOrdersForExport(orders)?.ToList() ?? new List<TransferOrderDto>();

            foreach (var (provider, batch) in Mapper.MapToProviders(orders))
            {
                Log.Information("{Provider}: exporting {Count} orders", provider.Name, batch.Count);
                try
                {
                    provider.Export(batch);
                    provider.CheckStatus(batch);
                }
                catch (Exception e)
                {
                    Log.Error(e, "{Provider}: export failed", provider.Name);
                }
            }
        }

        /// <summary>Runs a cycle every minute until the token is cancelled.</summary>
        public void Run(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                RunCycle(DateTime.Now);
                token.WaitHandle.WaitOne(TimeSpan.FromMinutes(1));
            }
        }
    }
}
