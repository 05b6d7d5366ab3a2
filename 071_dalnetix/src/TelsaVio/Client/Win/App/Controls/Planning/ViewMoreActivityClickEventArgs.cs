using Infragistics.Win.UltraWinSchedule;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
    /// <summary>
    /// Raised when "more activities" is clicked on a day of an overview; Day is the day clicked.
    /// </summary>
    public class ViewMoreActivityClickEventArgs : EventArgs
    {
        public ViewMoreActivityClickEventArgs(Day pDay)
        {
            Day = pDay;
        }

        public Day Day { get; }
    }
}
