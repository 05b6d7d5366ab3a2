using System;
using ReactiveUI;

namespace dalnetix.Client.Presentation.Synchronization;

/// <summary>
/// Figures of one synchronization run: when it started and ended, how it ended, and how many data
/// and sales-data packages it downloaded (the data check runs only when something came down).
/// </summary>
public class SyncStatistics : ReactiveObject
{
    private DateTime _startTime;
    private DateTime? _endTime;
    private Tasks.TaskStatus _status = Tasks.TaskStatus.NotStarted;
    private int _downloadedPackages;
    private int _downloadedSalesData;

    public DateTime StartTime
    {
        get => _startTime;
        set
        {
            this.RaiseAndSetIfChanged(ref _startTime, value);
            this.RaisePropertyChanged(nameof(Duration));
        }
    }

    /// <summary>Null while the run goes on.</summary>
    public DateTime? EndTime
    {
        get => _endTime;
        set
        {
            this.RaiseAndSetIfChanged(ref _endTime, value);
            this.RaisePropertyChanged(nameof(Duration));
        }
    }

    /// <summary>How long the run took; null until it ended.</summary>
    public TimeSpan? Duration => EndTime - StartTime;

    public Tasks.TaskStatus Status
    {
        get => _status;
        set => this.RaiseAndSetIfChanged(ref _status, value);
    }

    public int DownloadedPackages
    {
        get => _downloadedPackages;
        set => this.RaiseAndSetIfChanged(ref _downloadedPackages, value);
    }

    public int DownloadedSalesData
    {
        get => _downloadedSalesData;
        set => this.RaiseAndSetIfChanged(ref _downloadedSalesData, value);
    }
}
