/*
 * Declares what the home page reads and opens. User and layout are read synchronously, and the
 * layout depends on a language. Links, messages and activities are awaited, and links are picked
 * by a type key and a language. Notifications arrive as an observable that pushes whole read-only
 * lists rather than single items. The Open methods send a chosen message, link or activity back
 * out, and an activity can also be opened in the planner. HomeSectionKind and HomeSizeUnit name
 * the sections a layout can hold and how a size is measured.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalnetix.Client.Presentation.HomePage
{
    public enum HomeSectionKind
    {
        Header,
        Activities,
        News,
        Seminars,
        ImportantInfo,
        Notifications,
        SystemInfo,
        Reports,
        OnlineReports,
        Dashboard,
    }

    public enum HomeSizeUnit
    {
        Absolute,
        Percent,
        Auto,
    }

    public interface IHomePageBackend
    {
        HomeUser GetUser();

        HomeLayout GetLayout(string language);

        Task<IReadOnlyList<HomeLink>> GetLinksAsync(string typeKey, string language);

        Task<IReadOnlyList<HomeMessage>> GetMessagesAsync();

        Task<IReadOnlyList<HomeActivity>> GetActivitiesAsync();

        DateTime NextWorkingDay(DateTime day);

        IReadOnlyList<HomeSystemMessage> GetSystemMessages();

        IObservable<IReadOnlyList<HomeNotification>> Notifications { get; }

        void OpenMessage(HomeMessage message);

        void OpenLink(HomeLink link);

        void OpenActivity(HomeActivity activity);

        void OpenPlanner(HomeActivity activity);
    }
}
