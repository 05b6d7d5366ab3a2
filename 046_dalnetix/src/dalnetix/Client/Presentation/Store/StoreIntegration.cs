using System.Collections.Generic;
using System.Linq;
using System.Windows.Shell;
using Dalnetix.Client.Win.Environments;
using Serilog;

namespace dalnetix.Client.Presentation.Store
{
    /// <summary>
    /// The app's presence in the Windows shell: the taskbar jump list offers one task per local
    /// environment, each starting the executable with <c>--db</c> and the environment's database.
    /// </summary>
    public static class StoreIntegration
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(StoreIntegration));

        /// <summary>
        /// Replaces the jump list's tasks by one task per environment. Remote environments have no
        /// local database to name, so they are left out.
        /// </summary>
        public static void UpdateJumpList(IReadOnlyList<EnvironmentInfo> environments)
        {
            var application = System.Windows.Application.Current;
            if (application == null || environments == null)
            {
                return;
            }

            try
            {
                var list = new JumpList { ShowRecentCategory = true };
                foreach (var environment in environments.Where(e => !e.IsTunnel).OrderBy(e => e.DisplayName))
                {
                    list.JumpItems.Add(CreateTask(environment));
                }
                JumpList.SetJumpList(application, list);
                list.Apply();
            }
            catch (System.Exception ex)
            {
                // The jump list is a convenience: a shell that refuses it must not stop the picker.
                Log.Warning(ex, "Unable to update the jump list");
            }
        }

        /// <summary>
        /// Called once the shell is shown: the environment that was opened goes to the jump list's
        /// recent category, so it can be started again from the taskbar.
        /// </summary>
        public static void AfterStartup(EnvironmentInfo current)
        {
            if (current == null || current.IsTunnel)
            {
                return;
            }

            try
            {
                JumpList.AddToRecentCategory(CreateTask(current));
            }
            catch (System.Exception ex)
            {
                Log.Warning(ex, "Unable to add {Database} to the recent environments", current.DbName);
            }
        }

        private static JumpTask CreateTask(EnvironmentInfo environment)
        {
            return new JumpTask
            {
                Title = environment.DisplayName,
                Description = environment.DbName,
                ApplicationPath = System.Environment.ProcessPath,
                IconResourcePath = System.Environment.ProcessPath,
                // Quoted, so a database name with a space stays one argument.
                Arguments = "--db \"" + environment.DbName + "\"",
            };
        }
    }
}
