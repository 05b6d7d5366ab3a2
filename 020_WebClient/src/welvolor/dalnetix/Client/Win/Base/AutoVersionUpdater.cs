using System;
using System.Linq;
using Serilog;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Presentation.Synchronization;

namespace welvolor.dalnetix.Client.Win.Base
{
	/// <summary>
	/// Handles automatic software version updates.
	/// </summary>
	public static class AutoVersionUpdater
	{
		private static readonly ILogger Log = Serilog.Log.ForContext( typeof ( AutoVersionUpdater ) );

		private static bool _autoUpdateEnabled;

		/// <summary>
		/// Run processing.
		/// </summary>
		public static void Run()
		{
			if ( AutoUpdateEnabled == false )
				return;

			// Opens the sync window, which performs the update and then closes.
			GuiRequestor.Instance.DemandFormDisplay( GuiRequestor.FormTypes.SynchronizatorFRM, SyncWindowActions.UpdateOnly );
		}

		/// <summary>
		/// If <code>true</code> auto update execution will be activated!
		/// </summary>
		public static bool AutoUpdateEnabled
		{
			// Setting the flag to false does not disable updating when "update" is on the command
			// line.
			get
			{
				if ( _autoUpdateEnabled )
					return true;

				try
				{
					// Matches only an argument exactly equal to "update".
					return Environment.GetCommandLineArgs().Contains("update");
				}
				catch ( Exception x )
				{
					Log.Error( x, x.Message );

					return false;
				}
			}

			set
			{
				_autoUpdateEnabled = value;
			}
		}
	}
}
