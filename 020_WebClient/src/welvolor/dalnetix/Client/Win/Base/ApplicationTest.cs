using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base;
using Infragistics.Win.UltraWinToolbars;
using dalnetix.Client.Win.Base.UIControls;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base
{
	public class ApplicationTest
	{
		/// <summary>
		/// Menu keys that RunTest skips, matched by exact string against shell.MenuKeys.
		/// </summary>
		static readonly string[] ExcludedTools = new[] {
			"mnuHome_HomePage",
			"mnuSync_ServerDataRun",
			"mnuSync_ServerApp",
			"mnuTools_Admin",
			"mnuTools_About"
		};

		private static readonly ILogger log = Serilog.Log.ForContext(typeof(ApplicationTest));

		private ApplicationTest()
		{
		}

		public static void Run()
	    {
	        try
	        {
	            string[] args = Environment.GetCommandLineArgs();
	            // The array Contains matches a whole argument equal to "test", not a substring.
	            if (!args.Contains("test"))
	                return;

	            var tester = new ApplicationTest();
	            var backgroundWorker = new BackgroundWorker();
	            backgroundWorker.DoWork += tester.RunTest;
	            // RunTest runs on another thread, so errors thrown inside it do not reach the
	            // catch below, which only covers starting the worker.
	            backgroundWorker.RunWorkerAsync(args);
	        }
	        catch (Exception ex)
	        {
				log.Error(ex, ex.Message);
	        }
	    }

	    private void RunTest(object sender, DoWorkEventArgs doWorkEventArgs)
	    {
            // This fixed delay is the only pause before the shell is read; there is no readiness
            // check.
            Thread.Sleep((int)TimeSpan.FromSeconds(5).TotalMilliseconds);
	        // create all tools of all modules

	        var shell = global::TelsaVio.Client.Win.Base.AppCommander.Instance.Shell;

            foreach (var menuKey in shell.MenuKeys.Where(k => !ExcludedTools.Contains(k)))
			{
				// Invoke blocks the worker until the menu action finishes on the GUI thread, so
				// menus run strictly one after another in MenuKeys order.
				shell.Invoke((Action)delegate
				{
					// invoke in application gui thread
					shell.ExecuteMenu(menuKey);
				});
			}
		}
	}

	#region app tester

	internal static partial class AppTester
	{
		private const string LogFile = "appTesterLog.txt";

		public static void RunAsync()
		{
			var cliArgs = Environment.GetCommandLineArgs();

			// The scenario file path must be the argument directly after "-appTest".
			var appTestIndex = Array.IndexOf(cliArgs, "-appTest");
			if (appTestIndex == -1)
				return;

			File.Delete(LogFile);

			if (appTestIndex == cliArgs.Length - 1)
			{
				WriteToLog("Test scenario file paramater expected, aborting test");
				return;
			}

			var testConfig = cliArgs[appTestIndex + 1];
			// Only a faulted Run reaches ExecutionFailed; a normal finish writes nothing to the
			// log.
			Task.Factory
				.StartNew(() => Run(testConfig))
				.ContinueWith(ExecutionFailed, TaskContinuationOptions.OnlyOnFaulted);
		}

		private static void ExecutionFailed(Task t)
		{
			WriteToLog("Test execution failed with: " + t.Exception);
		}

		private static void WriteToLog(params string[] messages)
		{
			File.AppendAllLines(LogFile, messages);
		}

		private static void Run(string testConfig)
		{
			string[] commands;
			try
			{
				commands = File.ReadAllLines(testConfig);
			}
			catch (Exception x)
			{
				WriteToLog("Can't read command list: " + x.Message);
				return;
			}

			for (var i = 0; i < commands.Length; i++)
			{
				var cmd = commands[i];
				// Blank lines and lines starting with # are treated as comments in the scenario
				// file.
				if (string.IsNullOrWhiteSpace(cmd) || cmd.StartsWith("#"))
					continue;

				// "SetProperty|MainFRM|txtName|Text|abc" splits into command, form, control,
				// property and value. Empty pieces are dropped, so "a||b" gives two parts and
				// shifts the later positions.
				var cmdParams = cmd.Split('|', StringSplitOptions.RemoveEmptyEntries);

				var cmdCompleted = false;
				// A step returning false is retried after a one-second sleep, so an absent form is
				// waited for about 100 seconds before the next line runs. A completed step sleeps
				// 100 ms.
				var failCounter = 100;
				while (!cmdCompleted && (failCounter > 0))
				{
					switch (cmdParams[0])
					{
						case "SetProperty":
							cmdCompleted = SetProperty(cmdParams[1], cmdParams[2], cmdParams[3], cmdParams[4]);
							break;
						case "SetPropertyPath":
							cmdCompleted = SetPropertyPath(cmdParams[1], cmdParams[2]);
							break;
						case "CallMethod":
							cmdCompleted = CallMethod(cmdParams[1], cmdParams[2]);
							break;
						case "RaiseEvent":
							cmdCompleted = RaiseEvent(cmdParams[1], cmdParams[2]);
							break;
						case "ToolClick":
							cmdCompleted = ToolClick(cmdParams[1], cmdParams[2], cmdParams[3]);
							break;
						case "Wait":
							// The argument is in seconds: "Wait|3" sleeps 3000 ms.
							Thread.Sleep(int.Parse(cmdParams[1]) * 1000);
							cmdCompleted = true;
							break;
						case "AppClose":
							Application.Exit();
							break;
						case "AutoUpdate":
							AutoVersionUpdater.AutoUpdateEnabled = true;
							AutoVersionUpdater.Run();
							break;
						default:
							// i + 1 is the 1-based file line, which counts blank and comment
							// lines.
							WriteToLog(string.Format("Unknown command '{0}' at line: {1}", cmdParams[0], i + 1));
							cmdCompleted = true;
							break;
					}

					failCounter--;
					if (!cmdCompleted)
						Thread.Sleep(1000);
					else
						Thread.Sleep(100);
				}
			}
		}

		/// <summary>
		/// Returning false while the form or control is missing makes Run retry. The setter is only
		/// posted, and true is returned without waiting for it.
		/// </summary>
		private static bool SetProperty(string formName, string controlName, string propertyName, string value)
		{
			var form = GetForm(formName);
			if (form == null)
				return false;

			var control = GetControl(form, controlName);
			if (control == null)
				return false;

			var pi = control.GetType().GetProperty(propertyName);
			var convertedValue = Convert(pi.PropertyType, value);
			control.BeginInvoke((Action)delegate
			{
				pi.SetValue(control, convertedValue, null);
			});

			return true;
		}

		private static bool CallMethod(string formName, string methodName)
		{
			var form = GetForm(formName);
			if (form == null)
				return false;

			return CallMethod(form, methodName);
		}

		/// <summary>
		/// A missing method is logged and counted as done, so it is not retried. With no args, an
		/// array of nulls sized to the parameter list is passed; a two-parameter handler gets
		/// (null, null).
		/// </summary>
		private static bool CallMethod(Form form, string methodName, params object[] args)
		{
			var mi = form.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (mi == null)
			{
				WriteToLog(string.Format("Method '{0}' was not found on form '{1}', skipping step", methodName, form.Name));
				return true;
			}

			if (args.Length == 0)
				args = new object[mi.GetParameters().Length];

			form.BeginInvoke((Action)delegate
			{
				mi.Invoke(form, args);
			});

			return true;
		}

		private static bool ToolClick(string formName, string toolClickMethod, string toolKey)
		{
			var appWindow = AppCommander.Instance.Shell;
			// The name "AppContainerFRM" goes straight to the shell's menu execution instead of a
			// reflection lookup on a form.
			if (appWindow != null && formName == "AppContainerFRM")
			{
				appWindow.BeginInvoke((Action)(() => { appWindow.ExecuteMenu(toolKey); }));
				return true;
			}

			var form = GetForm(formName);
			if (form == null)
				return false;

			// Takes the first non-public instance field whose type is exactly
			// UltraToolbarsManager4U; subclasses do not match.
			var fiMain = form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(fi => fi.FieldType.Equals(typeof(UltraToolbarsManager4U))).FirstOrDefault();

			if (fiMain == null)
			{
				WriteToLog(string.Format("UltraToolbarManager was not found on form '{0}', skipping step", formName));
				return true;
			}

			var toolsMain = (UltraToolbarsManager4U)fiMain.GetValue(form);
			if (toolsMain == null)
				return false;

			var tool = toolsMain.Tools.OfType<ButtonTool>().FirstOrDefault(t => t.Key == toolKey);
			if (tool == null)
				return false;

			// The named handler is called with the tool as sender and a ToolClickEventArgs for it.
			return CallMethod(form, toolClickMethod, tool, new ToolClickEventArgs(tool, null));
		}

		/// <summary>
		/// The shell's documents are searched before Application.OpenForms, and the first form
		/// whose Name matches wins.
		/// </summary>
		private static Form GetForm(string name)
		{
			var shell = AppCommander.Instance.Shell;
			if (shell == null)
				return Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Name == name);

			return shell.Documents.OfType<Form>().FirstOrDefault(f => f.Name == name)
				   ?? Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Name == name);
		}

		/// <summary>
		/// Depth-first search that includes the parent itself and returns the first match.
		/// </summary>
		private static Control GetControl(Control parent, string childName)
		{
			if (parent == null)
				return null;

			if (parent.Name == childName)
				return parent;

			foreach (Control child in parent.Controls)
			{
				var control = GetControl(child, childName);
				if (control != null)
					return control;
			}

			return null;
		}

		static void Raise(Control control, object source, string eventName, EventArgs eventArgs)
		{
			var ei = source.GetType().GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			var fi = source.GetType().GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic);

			MethodInfo mi = ei.GetRaiseMethod();
			control.BeginInvoke((Action)delegate
			{
				mi.Invoke(source, new object[] { source, eventArgs });
			});
		}

		/// <summary>
		/// The listed types use culture-sensitive Parse, and enum names such as "Left" are matched
		/// case-sensitively. Any other type, such as string, gets the text unchanged, and a parse
		/// failure throws.
		/// </summary>
		private static object Convert(Type targetType, string value)
		{
			if (targetType == typeof(int))
				return int.Parse(value);

			if (targetType == typeof(double))
				return double.Parse(value);

			if (targetType == typeof(DateTime))
				return DateTime.Parse(value);

			if (targetType == typeof(decimal))
				return decimal.Parse(value);

			if (targetType.IsSubclassOf(typeof(Enum)))
				return Enum.Parse(targetType, value);

			if (targetType == typeof(bool))
				return bool.Parse(value);

			return value;
		}
	}

	#endregion
}
