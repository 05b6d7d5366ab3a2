using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// Shows the progress of a long file operation (download of an attachment) in the notification list.
    /// One notification per file path; it is updated on every report and removed when the operation
    /// reaches 100 %.
    /// </summary>
    public class PercentageProgressNotification : Notification
    {
        private static readonly Dictionary<string, PercentageProgressNotification> _running = new(StringComparer.OrdinalIgnoreCase);

        private readonly ProgressChangedEventArgs _progress;

        private PercentageProgressNotification(ProgressChangedEventArgs progress)
        {
            _progress = progress;
        }

        /// <summary>Text format with {0} = file name and {1} = the percentage.</summary>
        public override string Text
        {
            get
            {
                string percent = $" ({_progress.PercentComplete} %)";
                return string.IsNullOrEmpty(_progress.TextFormat)
                    ? _progress.FileName + percent
                    : string.Format(_progress.TextFormat, _progress.FileName, percent);
            }
        }

        /// <summary>Several files can be in progress at once.</summary>
        public override bool IsSingleton => false;

        /// <summary>
        /// Replaces the notification of the same file path with one carrying the new percentage;
        /// 100 % or more removes it.
        /// </summary>
        public static void Notify(ProgressChangedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            string key = e.FilePath ?? string.Empty;
            PercentageProgressNotification previous;
            PercentageProgressNotification current = null;
            lock (_running)
            {
                _running.TryGetValue(key, out previous);
                if (e.PercentComplete >= 100)
                {
                    _running.Remove(key);
                }
                else
                {
                    current = new PercentageProgressNotification(e);
                    _running[key] = current;
                }
            }

            if (previous != null)
            {
                NotificationManager.Instance.RemoveNotification(previous);
            }
            if (current != null)
            {
                NotificationManager.Instance.AddNotification(current);
            }
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(string filePath, string textFormat, string fileName, int percentComplete)
            {
                FilePath = filePath;
                TextFormat = textFormat;
                FileName = fileName;
                PercentComplete = percentComplete;
            }

            public string FilePath { get; }

            public string TextFormat { get; }

            public string FileName { get; }

            public int PercentComplete { get; }
        }
    }
}
