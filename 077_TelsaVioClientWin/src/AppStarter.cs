/*
 * Starts the Windows client. Main first hooks assembly probing, hands the arguments through the
 * previous-instance wait and the helper verbs, then records command-line overrides and wires up
 * self-update before any UI exists. It then optionally spawns the loader process and runs the
 * application. A BadImageFormatException during start hands control to the AutoRestart assembly
 * loaded by reflection, and every other failure ends in a critical-error message box.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics;
using System.Reflection;
using System.Net.Http;
using dalnetix.Client.Presentation.Update;
using Seltevan.Common.Utils;
using Microsoft.Data.SqlClient;
using Serilog;

namespace TelsaVio.Client.Win
{
	public class AppStarter
	{
		[STAThread]
		static void Main(string[] args)
		{
			System.AppDomain.CurrentDomain.AssemblyResolve
				+= new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			// From here on args is whatever WaitForPreviousInstance returns, so the helper verbs
			// and ApplyCommandLine only see that result.
			args = Seltevan.Common.Utils.PackageRestart.WaitForPreviousInstance(args);

			// When a helper verb handles the arguments, its exit code becomes the process exit
			// code and Main returns before any settings, updates or UI are touched.
			if (Starter.HelperVerbs.TryRun(args, out int helperExit))
			{
				Environment.ExitCode = helperExit;
				return;
			}

			ApplyCommandLine(args);
			InitUpdates();
			// Read here, before the loader and the application start, so it reflects the keys held
			// as the process launched.
			Starter.AppBase.ShiftHeldAtLaunch
				= (Control.ModifierKeys & Keys.Shift) != 0;

		
			try
			{
				RunLoader();
				try
				{
					TelsaVio.Client.Win.Starter.AppBase app= new TelsaVio.Client.Win.Starter.AppBase();
					app.Start();
				}
				catch (System.BadImageFormatException ex)
				{
					// Any failure while loading or running AutoRestart is reported with the
					// original BadImageFormatException, not with the reflection error.
					try
					{
						EventHandler<System.UnhandledExceptionEventArgs> exceptionOccurredHandler = AutoRestartExceptionOccurredHandler;

						Assembly AutoRestartAssembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "dalnetix.Client.Win.AutoRestart.dll"));
						Type AutoRestartType = AutoRestartAssembly.GetType("welvolor.dalnetix.Client.Win.AutoRestart.AutoRestart");
						Object AutoRestart = Activator.CreateInstance(AutoRestartType, new object[] { exceptionOccurredHandler });
						AutoRestartType.InvokeMember("Run", BindingFlags.InvokeMethod, null, AutoRestart, null);
					}
					catch
					{
						ShowExceptionMessage("Executing/loading AutoRestart failed on critical error", ex);
					}
				}
				catch (TargetInvocationException)
				{
					// Rethrown so the outer handler below can unwrap it to its InnerException
					// before showing it.
					throw;
				}
			}
			catch (Exception ex)
			{
				// A failure raised inside a reflected call arrives wrapped. For example, an
				// InvalidOperationException thrown inside Start would otherwise be reported only
				// as 'Exception has been thrown by the target of an invocation'.
				if (ex is TargetInvocationException && ex.InnerException != null)
				{
					ex = ex.InnerException;
				}

				ShowExceptionMessage("The application has failed on critical error", ex);
			}
		}

		/// <summary>
		/// Handles command-line overrides of the environment settings.
		/// <c>--db</c> overrides the database name, <c>--db-server</c> the
		/// server; <c>--pick-environment</c> requests the picker at startup
		/// and <c>--sql-update</c> the SQL update.
		/// </summary>
		private static void ApplyCommandLine(string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				if (string.Equals(args[i], "--db", StringComparison.OrdinalIgnoreCase)
					&& i + 1 < args.Length && !string.IsNullOrWhiteSpace(args[i + 1]))
				{
					ApplicationHelper.SetOverride("db-database", args[i + 1].Trim());
					Starter.EnvironmentHost.DatabaseFromCommandLine = true;
				}
				else if (string.Equals(args[i], "--db-server", StringComparison.OrdinalIgnoreCase)
					&& i + 1 < args.Length && !string.IsNullOrWhiteSpace(args[i + 1]))
				{
					// The pre-increment consumes the server value, so it is not examined as a flag
					// on the next pass.
					ApplicationHelper.SetOverride("db-server", args[++i].Trim());
				}
				else if (string.Equals(args[i], "--pick-environment", StringComparison.OrdinalIgnoreCase))
				{
					Starter.EnvironmentHost.PickerRequested = true;
				}
				else if (string.Equals(args[i], "--sql-update", StringComparison.OrdinalIgnoreCase))
				{
					dalnetix.Client.Presentation.Update.SqlUpdate.RequestedAtStart = true;
				}
			}
		}

		/// <summary>
		/// Registers the app's own self-update for packaged runs. Failures
		/// are logged, never shown: a missing updater must not block the
		/// application.
		/// </summary>
		private static void InitUpdates()
		{
			try
			{
				PackageDeployer deployer = new PackageDeployer();
				// The deployer and the feed URL are set even for unpackaged runs. Only the cache
				// folder and the update service depend on IsPackaged.
				dalnetix.Client.Presentation.Store.StoreMigration.Deployer = deployer;
				string configured = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("update-feed-url");
				if (!string.IsNullOrWhiteSpace(configured))
				{
					Dalnetix.Client.Win.Environments.SqlSetupBootstrapper.FeedUrl = configured;
				}

				// IsPackaged here also excludes simulated packages, while RunLoader checks
				// PackageInfo.IsPackaged alone. A simulated package therefore skips both the
				// loader and the update service.
				if (!deployer.IsPackaged)
				{
					return;
				}

				Dalnetix.Client.Win.Environments.SqlServerSetup.CacheFolder
					= System.IO.Path.Combine(deployer.CacheFolder, "sql");

				// A ten-minute timeout applies to every request made through this client.
				HttpClient http = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };
				dalnetix.Client.Presentation.Update.UpdateService.Current
					= new dalnetix.Client.Presentation.Update.UpdateService(deployer, http, configured);
			}
			catch (Exception ex)
			{
				Log.ForContext<AppStarter>().Error(ex, "The self-update could not be set up");
			}
		}

		static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			try
			{
				String path = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
				var assemblyName = new AssemblyName(args.Name);
				string filename = path + @"\" + assemblyName.Name + ".dll";
				if (File.Exists(filename))
				{
					return Assembly.LoadFrom(filename);
				}
			}
			catch (Exception ex)
			{
				// Errors are only written to standard error; the handler still returns null.
				Console.Error.WriteLine("Unable to load assembly: " + args.Name + Environment.NewLine + ex);
			}

			return null;
		}

		private static void ShowExceptionMessage(string message, Exception ex)
		{
			MessageBox.Show("!ERROR!\n"+message+":\n" +
				"-----------------------------------------------------------\n" +
				ex.Message + "\n" + ex.StackTrace + "\n" +
				"-----------------------------------------------------------\n" +
				"Please report this problem to your software supplier." 
				, "Critical Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Starts the loader when Loader\AppFiles holds files to deploy.
		/// Under Package Identity the app image is the package, so the
		/// loader has nothing to do there.
		/// </summary>
		private static void RunLoader()
		{
			if (Seltevan.Common.Utils.PackageInfo.IsPackaged)
			{
				return;
			}
			try
			{
				string preInstallPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Loader");
				// If AppFiles does not exist, GetFiles throws DirectoryNotFoundException. The
				// catch below turns that into a trace line, and startup continues.
				if (Directory.GetFiles(Path.Combine(preInstallPath, "AppFiles"), "*.*", SearchOption.AllDirectories).Any())
				{
					String loadername = Path.Combine(preInstallPath, "welvolor.dalnetix.Client.Win.Loader.exe");
					if (!File.Exists(loadername))
						throw new FileNotFoundException("Loader error", loadername);
					String applicationDirectory = Path.GetDirectoryName(Application.ExecutablePath);
					String processName = Process.GetCurrentProcess().ProcessName;
					Process proc = new Process();
					proc.StartInfo.FileName = loadername;
					// The quoted application directory followed by the process name. For example,
					// C:\Apps\X with process P gives "C:\Apps\X" P, and the quotes keep spaces in
					// the path together.
					proc.StartInfo.Arguments = '"' + applicationDirectory + "\" " + processName;
					proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					proc.StartInfo.UseShellExecute = true;
					// Started without waiting, so Main goes on to start the application while the
					// loader runs.
					proc.Start();
				}
    		}
			catch (Exception ex)
			{
				Trace.WriteLine("Can't start loader, please check content of Loader\\AppFiles directory" + ex);
			}
		}

		private static void CheckCorrectExe()
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
			builder.DataSource = ApplicationHelper.getAppConfigSetting("db-server");
			builder.InitialCatalog = ApplicationHelper.getAppConfigSetting("db-database");
			builder.UserID = ApplicationHelper.getAppConfigSetting("db-user");
			builder.Password = "<db-password>";
			builder.TrustServerCertificate = false;
			using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
			{
				using (SqlCommand cmd = conn.CreateCommand())
				{
					cmd.CommandText = @"select DATA_0055.value('/settings[1]/icon[1]', 'varchar(100)') from vw_T0055_MODULESETTING where KEY_0055 = 'APPLICATION_SETTING'";
					cmd.CommandType = CommandType.Text;

					conn.Open();
					string server = cmd.ExecuteScalar() as string;
					if (server != null)
					{
						string sourceFile = Path.Combine(server, "welvolor.dalnetix.Client.Win.exe");
						if (File.Exists(sourceFile))
						{
							string destinationFile = Path.Combine(@"Loader\AppFiles", "welvolor.dalnetix.Client.Win.exe");
							File.Delete(destinationFile);
							File.Move(sourceFile, destinationFile);
						}
					}
				}
			}
		}

		/// <summary>
		/// Given to AutoRestart as its error callback. Exception objects that are not Exception
		/// instances are ignored without a message.
		/// </summary>
		static void AutoRestartExceptionOccurredHandler(object sender, System.UnhandledExceptionEventArgs args)
		{
			System.Exception ex = args.ExceptionObject as Exception;
			if (ex == null) return;

			MessageBox.Show("!ERROR!\nLoading/executing loader failed:\n" +
				"-----------------------------------------------------------\n" +
				ex.Message + "\n" + ex.StackTrace + "\n" +
				"-----------------------------------------------------------\n" +
				"Please report this problem to your software supplier."
				, "Critical Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error);

		}
	}
}
