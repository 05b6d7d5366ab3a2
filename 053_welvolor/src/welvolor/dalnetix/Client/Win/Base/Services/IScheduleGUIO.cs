/*
 * Declares a bool-returning dialog call and a save handler, both taking an ActivityVO.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public interface IScheduleGUIO
    {
        bool displayGeneralActivityDialog(ActivityVO pActivity);
        void handleSaveActivity(ActivityVO pActivity);
    }
}
