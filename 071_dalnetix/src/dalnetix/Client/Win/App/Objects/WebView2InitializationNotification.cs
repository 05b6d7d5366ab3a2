using System;
using Serilog;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Services;

namespace dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// Tells the user that the WebView2 runtime is being checked, downloaded or deployed: the client shows
    /// its busy indicator while a step runs and hides it when the step completes; every step is logged and
    /// handed on to <see cref="ProgressChanged"/>.
    /// </summary>
    public static class WebView2InitializationNotification
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(WebView2InitializationNotification));

        /// <summary>Raised for every reported step, after the busy indicator was updated.</summary>
        public static event EventHandler<WebView2Initializer.WebView2InitializationProgressChangedEventArgs> ProgressChanged;

        public static void Notify(WebView2Initializer.WebView2InitializationProgressChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            var operation = e.Operation;
            if (operation == WebView2Initializer.WebView2InitializationProgressChangedEventArgs.OperationEnum.RuntimeMissing)
            {
                Log.Warning("WebView2 runtime is missing: {Info}", e.Info);
            }
            else
            {
                Log.Information("WebView2 {Operation} {Percent}%: {Info}", operation, e.PercentComplete, e.Info);
            }

            var running = operation != WebView2Initializer.WebView2InitializationProgressChangedEventArgs.OperationEnum.None
                          && operation != WebView2Initializer.WebView2InitializationProgressChangedEventArgs.OperationEnum.RuntimeMissing
                          && e.PercentComplete < 100;
            GuiRequestor.Instance.DemandProgress(running ? GuiRequestor.ProgressTypes.ShowBusy : GuiRequestor.ProgressTypes.HideBusy);

            ProgressChanged?.Invoke(null, e);
        }
    }
}
