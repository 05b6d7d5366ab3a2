using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using dalnetix.Client.Presentation.Update;
using Seltevan.Common.Utils;
using Serilog;
using Windows.ApplicationModel;
using Windows.Foundation.Collections;
using Windows.Management.Deployment;
using Windows.Storage;

namespace TelsaVio.Client.Win
{
	/// <summary>
	/// The Windows <see cref="IPackageDeployer"/>: staging, registration and
	/// the package-scoped settings storage the self-update works against.
	/// Stages for the current user - the updater runs unelevated in the
	/// user's session, `DeploymentOptions.ForAllUsers` would demand a machine
	/// deployment its permissions do not cover.
	/// </summary>
	internal sealed class PackageDeployer : IPackageDeployer
	{
		/// <summary>
		/// Shadows the static Serilog.Log within this class; the global logger is reached by its
		/// full name.
		/// </summary>
		private static readonly ILogger Log = Serilog.Log.ForContext<PackageDeployer>();

		private const int RestartNoCrash = 1;
		private const int RestartNoHang = 2;
		private const int RestartNoReboot = 8;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern int RegisterApplicationRestart(string pwzCommandline, int dwFlags);

		/// <summary>
		/// A simulated package counts as unpackaged, so settings, versions and the cache all take
		/// the loose-install path.
		/// </summary>
		public bool IsPackaged =>
			PackageInfo.IsPackaged && !PackageInfo.IsSimulated;

		public Version InstalledVersion
		{
			get
			{
				if (!IsPackaged)
				{
					// Null instead of a zero version, so callers can tell "not packaged" apart
					// from a real version.
					return null;
				}
				PackageVersion v = Package.Current.Id.Version;
				return new Version(v.Major, v.Minor, v.Build, v.Revision);
			}
		}

		public string CacheFolder =>
			IsPackaged
				? ApplicationData.Current.LocalCacheFolder.Path
				: Path.Combine(PackageInfo.LocalDataRoot, "Cache");

		public string GetSetting(string key)
		{
			if (!IsPackaged)
			{
				return null;
			}
			// A value stored under the key with a non-string type reads back as null, the same as
			// a missing key.
			return ApplicationData.Current.LocalSettings.Values.TryGetValue(key, out object value)
				? value as string
				: null;
		}

		public void SetSetting(string key, string value)
		{
			if (!IsPackaged)
			{
				return;
			}
			IPropertySet settings = ApplicationData.Current.LocalSettings.Values;
			if (value == null)
			{
				// A null value deletes the key, because package settings cannot store null.
				settings.Remove(key);
			}
			else
			{
				settings[key] = value;
			}
		}

		public async Task StageAsync(string bundlePath, IProgress<double> progress, CancellationToken cancellationToken)
		{
			DeploymentResult result = await new PackageManager()
				.StagePackageAsync(new Uri(bundlePath), null)
				.AsTask(cancellationToken, Report(progress))
				.ConfigureAwait(false);
			Check(result, "staging", bundlePath);
		}

		public async Task RegisterAndRestartAsync(string bundlePath, string restartArguments)
		{
			// The order is the mechanism's contract: ask Windows to bring
			// the app back the moment its session ends, and only then give
			// it up. Registered after the registration call the restart
			// would actually happen - mid update, before the new version is
			// in.
			int hr = RegisterApplicationRestart(
				restartArguments ?? string.Empty,
				RestartNoCrash | RestartNoHang | RestartNoReboot);
			// Zero is success; any other result is only logged, and the update goes ahead without
			// the automatic restart.
			if (hr != 0)
			{
				Log.Warning("RegisterApplicationRestart failed with {HResult:X8}", hr);
			}

			Log.Information("Registering {Bundle}, the application is closed by Windows", bundlePath);
			// Flushed now because the registration below may end this process before any later log
			// write could happen.
			Serilog.Log.CloseAndFlush();

			// Forces the lingering process out, and the new bundle gets
			// active from the moment it is registered.
			DeploymentResult result = await new PackageManager().AddPackageAsync(
					new Uri(bundlePath),
					null,
					DeploymentOptions.ForceTargetApplicationShutdown | DeploymentOptions.ForceUpdateFromAnyVersion)
				.AsTask()
				.ConfigureAwait(false);
			// Reached only if the process survives the registration.
			Check(result, "registration", bundlePath);
		}

		public async Task InstallAsync(Uri bundle, IProgress<double> progress, CancellationToken cancellationToken)
		{
			DeploymentResult result = await new PackageManager()
				.AddPackageAsync(bundle, null, DeploymentOptions.None)
				.AsTask(cancellationToken, Report(progress))
				.ConfigureAwait(false);
			Check(result, "installation", bundle.ToString());
		}

		private static IProgress<DeploymentProgress> Report(IProgress<double> progress) =>
			new Progress<DeploymentProgress>(p => progress?.Report(p.percentage));

		private static void Check(DeploymentResult result, string what, string bundle)
		{
			// Failure is judged by the presence of an extended error, and that error is kept as
			// the inner exception.
			if (result.ExtendedErrorCode != null)
			{
				throw new InvalidOperationException(
					$"MSIX {what} of {bundle} failed: {result.ErrorText}",
					result.ExtendedErrorCode);
			}
		}
	}
}
