/*
 * Provides one process-wide hub of events through which client components broadcast tracking
 * diary, profile recalculation, warehouse, expense diary, diary reopen, synchronization and
 * embedded browser click notifications. Subscribers attach to the events on Instance, and
 * publishers call the matching raise method. The first three raise methods are instance methods,
 * and the rest are static ones that go through Instance. Each raise method does nothing when no
 * handler is attached.
 */
using welvolor.dalnetix.Core.Objects;
using dalnetix.Core.Values.Tracking;
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract;
using dalnetix.Client.Win.Base.Interfaces;
using dalnetix.Core.Values.Warehouse;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public class GlobalEvents
{
    /// <summary>
    /// Sole instance, since the constructor is private; every static raise method reaches the
    /// events through it.
    /// </summary>
    public static readonly GlobalEvents Instance = new GlobalEvents();

    private GlobalEvents()
    {
    }
    public class TrackingDiaryChangedEventArgs : EventArgs
    {
        public TrackingDiaryVO TrackingDiary { get; }

        public TrackingDiaryChangedEventArgs(TrackingDiaryVO pTrackingDiary)
        {
            TrackingDiary = pTrackingDiary;
        }
    }

    public event EventHandler<TrackingDiaryChangedEventArgs> OnTrackingDiaryChangedMessageHandler;

    /// <summary>
    /// Substitutes the hub itself when sender is null, so handlers of this event and the two
    /// profile events never receive a null sender.
    /// </summary>
    public void OnTrackingDiaryChanged(object sender, TrackingDiaryChangedEventArgs e)
    {
        OnTrackingDiaryChangedMessageHandler?.Invoke(sender ?? this, e);
    }

    public event EventHandler<DynamicProfilesRecalculatedEventArgs> OnDynamicProfilesRecalculatedMessageHandler;
    public void OnDynamicProfilesRecalculated(object sender, DynamicProfilesRecalculatedEventArgs e)
    {
        OnDynamicProfilesRecalculatedMessageHandler?.Invoke(sender ?? this, e);
    }

    public event EventHandler<DynamicUserProfilesRecalculatedEventArgs> OnDynamicUserProfilesRecalculatedMessageHandler;
    public void OnDynamicUserProfilesRecalculated(object sender, DynamicUserProfilesRecalculatedEventArgs e)
    {
        OnDynamicUserProfilesRecalculatedMessageHandler?.Invoke(sender ?? this, e);
    }

    public event EventHandler<WarehouseEventArgs> WarehouseContentChanged;

    /// <summary>
    /// Unlike the instance raisers, passes sender through unchanged, so handlers may receive null.
    /// </summary>
    public static void OnWarehouseContentChanged(object sender, WarehouseEventArgs e)
    {
       if(Instance.WarehouseContentChanged != null)
       {
            Instance.WarehouseContentChanged.Invoke(sender, e);
       }
    }

    public event EventHandler DiaryReopened;

    public static void OnDiaryReopened()
    {
        // Handlers receive a null sender and EventArgs.Empty, so they cannot tell who reopened the
        // diary.
        Instance.DiaryReopened?.Invoke(null, EventArgs.Empty);
    }

    public event EventHandler<ExpenseDiaryEventArgs> ExpenseDiaryContentChanged;

    public static void OnExpenseDiaryContentChanged(object sender, ExpenseDiaryEventArgs e)
    {
        if (Instance.ExpenseDiaryContentChanged != null)
        {
            Instance.ExpenseDiaryContentChanged.Invoke(sender, e);
        }
    }

    public event EventHandler SynchronizationFinished;

    public static void OnSynchronizationFinished()
    {
        Instance.SynchronizationFinished?.Invoke(null, EventArgs.Empty);
    }

    public event EventHandler<WebView2ClickedEventArgs> WebView2Clicked;
    
    public static void OnWebView2Clicked(object sender, WebView2ClickedEventArgs e)
    {
        // The caller's sender is not forwarded; handlers always receive null and must rely on
        // Action and Parameters in the arguments.
        Instance.WebView2Clicked?.Invoke(null, e);
    }
}

public class WarehouseEventArgs : EventArgs
{
    public WarehouseEventArgs(WarehouseVO warehouse)
    {
        Warehouse = warehouse;
    }

    public WarehouseVO Warehouse { get; }
}

public class ExpenseDiaryEventArgs : EventArgs
{
    public ExpenseDiaryEventArgs(TelsaVio.Core.Values.Finance.ExpenseDiary.DiaryVO diary)
    {
        Diary = diary;
    }

    public TelsaVio.Core.Values.Finance.ExpenseDiary.DiaryVO Diary { get; }
}

public class WebView2ClickedEventArgs : EventArgs
{
    public WebView2ClickedEventArgs(string action, Dictionary<string, string> parameters)
    {
        Action = action;
        // Stores the caller's dictionary itself, so later changes the caller makes to it are
        // visible to handlers.
        Parameters = parameters;
    }

    public string Action { get; set; }

    public Dictionary<string, string> Parameters { get; set; }
}
