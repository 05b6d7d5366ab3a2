/*
 * Holds the figures a call-centre dashboard shows: consumer and call counts, average durations,
 * per-hour and per-minute call lists, missed calls and per-consumer statistics. It also holds the
 * StatusPieModel slices used for pie charts. Apart from IncomingCalls, every figure is a settable
 * property that is stored as given.
 */
using System.Collections.ObjectModel;
using Dalnetix.CallCenter.Service.Contract.Dto;
using Dalnetix.CallCenter.Service.Contract.ET;
using dalnetix.Client.Presentation.Shared;
using Serilog;

namespace Dalnetix.CallCenter.Views.Presentation;

public class DashboardViewModel : BaseViewModel
{
    private static readonly ILogger Log = Serilog.Log.ForContext<DashboardViewModel>();

    public DashboardViewModel()
    {
        // Of the collections, only Consumers is created in the constructor, so it is non-null from
        // the start.
        Consumers = new();
    }

    public int ConsumersCount { get; set; }

    public int FreeConsumersCount { get; set; }

    public int WaitingCallsCount { get; set; }

    public int CallsOnline { get; set; }

    public ObservableCollection<StatusPieModel> States { get; private set; }
    public ObservableCollection<StatusPieModel> CallsCompare { get; private set; }
    public ObservableCollection<ConsumerStatistics> Consumers { get; private set; }

    public DateTime LastSync { get; set; }

    public TimeSpan AverageCallDuration { get; set; }
    public TimeSpan AverageWaitDuration { get; set; }
    public TimeSpan AverageFreeDuration { get; set; }

    public List<CallsPerHourItem> CallsPerHour { get; set; }

    public int TodayTotal { get; set; }
    public TimeSpan AvgResponseTime { get; set; }
    public TimeSpan AvgCallTime { get; set; }

    public List<CallsPerMinuteItem> CallsPerMinute { get; set; }

    public string CallCentreReserve { get; set; }

    public int MissedCalls { get; set; }
    public IEnumerable<CallDto> MissedCallList { get; set; }

    public int OutgoingCalls { get; set; }
    /// <summary>
    /// Incoming calls are not stored but derived as whatever is not outgoing; for example,
    /// TodayTotal 40 and OutgoingCalls 15 give 25.
    /// </summary>
    public int IncomingCalls => TodayTotal - OutgoingCalls;

    public bool AnyCall { get; private set; }

    public void Refresh()
    {
        throw new NotImplementedException("Needs to rewrite proxy from Synchronizer to mobile");
    }
}

/// <summary>
/// One slice of a pie chart, pairing a display label and a numeric size with the consumer state it
/// counts.
/// </summary>
public class StatusPieModel
{
    public string Label { get; set; }
    public double Value { get; set; }
    public ConsumerStateEnum ConsumerState { get; set; }
}
