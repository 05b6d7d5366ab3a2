/*
 * Makes a WinForms or WPF WebView2 control ready to use by choosing a browser runtime for it. The
 * single shared instance wraps either control in a Host of delegates. EnsureAsync first tries the
 * installed system runtime. If that fails or a setting forces it off, and the process is x86 or
 * x64, it asks a version service whether a newer private runtime can be fetched. It then downloads
 * the 7z archive, checks its size and hash, extracts it into a local folder, records the version
 * number in a text file and initializes from that folder. That stored number is what the next run
 * reports to the service, so a download happens only when the service answers CanUpdate.
 */
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using Serilog;
using SevenZip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using welvolor.dalnetix.Core.Values.VersionManager;
using welvolor.dalnetix.Common.Utils.Cryptography;
using Microsoft.Win32;
using System.Threading;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
	/// <summary>
	/// One instance per process: the constructor is private and callers reach it through Instance,
	/// so the event subscribers and the shared HttpClient are common to all controls.
	/// </summary>
	public sealed class WebView2Initializer
	{
		/// <summary>
		/// Progress payload raised to the UI: which stage is running, a text detail (a file name,
		/// or the bootstrapper link when no runtime exists) and a percentage.
		/// </summary>
		public class WebView2InitializationProgressChangedEventArgs : EventArgs
		{
			public enum OperationEnum
			{
				None = 0,
				CheckRunTimeVersion,
				DownloadRuntime,
				DeployRuntime,
				Initialization,
				RuntimeMissing,
			}

			public OperationEnum Operation { get; set; }
			public string Info { get; set; }
			public int PercentComplete { get; set; }

			public WebView2InitializationProgressChangedEventArgs(OperationEnum pOperation, string pInfo, int pPercentComplete )
			{
				this.Operation = pOperation;
				this.Info = pInfo;
				this.PercentComplete = pPercentComplete;
			}
		}

		/// <summary>
		/// Adapts both control types to the same three delegates, so the rest of the class never
		/// checks which UI framework the control belongs to; Completed subscribes the given handler
		/// to the control's initialization-completed event.
		/// </summary>
		private sealed class Host
		{
			public Host(Microsoft.Web.WebView2.WinForms.WebView2 control)
			{
				CoreWebView2 = () => control.CoreWebView2;
				Ensure = env => control.EnsureCoreWebView2Async(env);
				Completed = h => control.CoreWebView2InitializationCompleted += h;
			}
			
			public Host(Microsoft.Web.WebView2.Wpf.WebView2 control)
			{
				CoreWebView2 = () => control.CoreWebView2;
				Ensure = env => control.EnsureCoreWebView2Async(env);
				Completed = h => control.CoreWebView2InitializationCompleted += h;
			}

			public Func<Microsoft.Web.WebView2.Core.CoreWebView2> CoreWebView2 { get; }
			public Func<Microsoft.Web.WebView2.Core.CoreWebView2Environment, Task> Ensure { get; }
			public Action<EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>> Completed { get; }
		}

		/// <summary>
		/// Any positive integer in the WEBVIEW_FORCE_RUNTIME setting skips the system runtime; a
		/// missing, non-numeric, zero or negative value gives false, e.g. "2" is true while "0" or
		/// "yes" is false.
		/// </summary>
		public bool WebView2ForceRuntime
		{
			get
			{
                if ( !int.TryParse( SystemInfoBO.findValue("WEBVIEW_FORCE_RUNTIME")?.Value, out int K ) )
                    return false;

                return K > 0;
            }
		}

		private static readonly ILogger Log = Serilog.Log.ForContext<WebView2Initializer>();
		private static readonly WebView2Initializer instance = new WebView2Initializer();
        private static readonly string _folder = "webview2";
		private static readonly string _versionfile = "webview2_version.txt";
		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase };
		/// <summary>
		/// Shared client with gzip decompression; the relative paths "VersionInfo" and "Download/…"
		/// used below resolve against this base address.
		/// </summary>
		private static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip })
		{
			BaseAddress = new Uri("https://versions.example/nvm/")
		};
		public event EventHandler<WebView2InitializationProgressChangedEventArgs>? WebView2InitializationProgressChanged;
		/// <summary>
		/// Hands the handler and its args to GuiRequestor instead of invoking the event directly,
		/// since download progress is reported from continuations that ran with
		/// ConfigureAwait(false).
		/// </summary>
		protected void OnWebView2InitializationProgressChanged( WebView2InitializationProgressChangedEventArgs e)
		{
			GuiRequestor.Instance.DemandEventHandler( WebView2InitializationProgressChanged, e );
		}

		public static WebView2Initializer Instance => instance;

		private WebView2Initializer()
		{
		}

		public async Task<bool> EnsureAsync(Microsoft.Web.WebView2.WinForms.WebView2 webBrowser, Guid userId, string userName)
			=> await EnsureAsync(new Host(webBrowser), userId, userName);

		public async Task<bool> EnsureAsync(Microsoft.Web.WebView2.Wpf.WebView2 webBrowser, Guid userId, string userName)
			=> await EnsureAsync(new Host(webBrowser), userId, userName);

		/// <summary>
		/// Order matters: an already-created CoreWebView2 wins, then the system runtime, then the
		/// private runtime, which is tried only when RuntimePlatform is known.
		/// PrepareCoreWebViewRuntimeAsync handles its own errors, so initialization from the folder
		/// is still attempted with whatever runtime was deployed earlier. If every path fails, a
		/// RuntimeMissing event carries the bootstrapper link and false is returned.
		/// </summary>
		private async Task<bool> EnsureAsync(Host webBrowser, Guid userId, string userName)
		{
			if (webBrowser.CoreWebView2() != null)
				return true;

			if (await InitializeSystemCoreWebViewRuntimeAsync(webBrowser))
				return true;

			if (RuntimePlatform != null)
			{
				await PrepareCoreWebViewRuntimeAsync(userId, userName, webBrowser);
				if (await InitializeCoreWebViewRuntime(webBrowser, useSystemRuntime: false))
					return true;
			}

			Log.Warning("No WebView2 runtime available ({Architecture})", RuntimeInformation.ProcessArchitecture);
			OnWebView2InitializationProgressChanged(new WebView2InitializationProgressChangedEventArgs(WebView2InitializationProgressChangedEventArgs.OperationEnum.RuntimeMissing, RuntimeBootstrapperUrl, 0));
			return false;
		}

		/// <summary>
		/// Packaged runs keep one runtime per architecture under the local data root (for example
		/// …\webview2\x64); unpackaged runs use a webview2 folder next to the executing assembly.
		/// </summary>
		private string TargetFolder => PackageInfo.IsPackaged
				? Path.Combine(
					PackageInfo.LocalDataRoot,
					_folder,
					RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant())
				: Path.Combine(
					Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!,
					_folder);

		/// <summary>
		/// Null for unpackaged runs, in which case CreateAsync picks its default user data
		/// location.
		/// </summary>
		private static string UserDataFolder => PackageInfo.IsPackaged
				? PackageInfo.GetDatabaseFolder("WebView2Data", DataCFG.SqlDatabase)
				: null;

		private string VersionFile => Path.Combine(TargetFolder, _versionfile);

		/// <summary>
		/// Platform tag sent to the version service and used in the archive name; any architecture
		/// other than x86 or x64 yields null, which makes EnsureAsync skip the private runtime
		/// entirely.
		/// </summary>
		private static string RuntimePlatform => RuntimeInformation.ProcessArchitecture switch
		{
			Architecture.X86 => $"BIN_WEBVIEW2_x86",
			Architecture.X64 => $"BIN_WEBVIEW2_x64",
			_ => null
		};

		public const string RuntimeBootstrapperUrl
			= "https://go.microsoft.com/fwlink/p/?LinkId=2124703";


		/// <summary>
		/// With useSystemRuntime the browser folder is null, so CreateAsync uses the installed
		/// runtime; otherwise it loads from TargetFolder. The completion handler is attached before
		/// Ensure so it sees the result, and any exception is logged and turned into false.
		/// </summary>
		private async Task<bool> InitializeCoreWebViewRuntime(Host webBrowser, bool useSystemRuntime)
		{
			string targetFolder = useSystemRuntime ? null : TargetFolder;
			try
			{
				if (webBrowser.CoreWebView2() != null)
					return true;

				webBrowser.Completed(WebBrowser_CoreWebView2InitializationCompleted);
                    
				var scheme = new Microsoft.Web.WebView2.Core.CoreWebView2CustomSchemeRegistration("inceptioncrm");
                // Registers one custom URI scheme with the environment; the other options are left
                // at null or false.
                var envOptions = new Microsoft.Web.WebView2.Core.CoreWebView2EnvironmentOptions(null, null, null, false, new List<Microsoft.Web.WebView2.Core.CoreWebView2CustomSchemeRegistration>() { scheme });
                var env = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(targetFolder, UserDataFolder, envOptions);

                await webBrowser.Ensure(env);

				return true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "WebView initialization from '{targetFolder}' failed", targetFolder);
				return false;
			}
		}

		/// <summary>
		/// Reads the EdgeUpdate "pv" version value, per-user key first, then the machine-wide key
		/// (under WOW6432Node on a 64-bit OS). Returns the first non-empty value, or null when none
		/// is found or reading fails.
		/// </summary>
		public string GetSystemInstalledWebviewRuntime()
		{
			string webviewVersion = null;

			RegistryKey regRoot = Microsoft.Win32.Registry.CurrentUser;
			string regKey = "";

			try
			{
				if (System.Environment.Is64BitOperatingSystem)
				{
					regRoot = Microsoft.Win32.Registry.CurrentUser;
					regKey = @"Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
					webviewVersion = registryRead(regRoot, regKey, "pv");
					if (!string.IsNullOrEmpty(webviewVersion)) return webviewVersion;

					regRoot = Microsoft.Win32.Registry.LocalMachine;
					regKey = @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
					webviewVersion = registryRead(regRoot, regKey, "pv");
					if (!string.IsNullOrEmpty(webviewVersion)) return webviewVersion;
				}
				else
				{
					regRoot = Microsoft.Win32.Registry.CurrentUser;
					regKey = @"Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
					webviewVersion = registryRead(regRoot, regKey, "pv");
					if (!string.IsNullOrEmpty(webviewVersion)) return webviewVersion;

					regRoot = Microsoft.Win32.Registry.LocalMachine;
					regKey = @"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
					webviewVersion = registryRead(regRoot, regKey, "pv");
					if (!string.IsNullOrEmpty(webviewVersion)) return webviewVersion;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to read from registry {RegistryRoot}\\{RegistryKey}", regRoot, regKey);
				return null;
			}

			// if before not found return null
			return null;
		}

		/// <summary>
		/// Null when the key or value is absent or the value is not a string; exceptions are logged
		/// and also give null.
		/// </summary>
		private string registryRead(RegistryKey regRoot, string keyPath, string keyName)
		{
			try
			{
				RegistryKey regKey = regRoot.OpenSubKey(keyPath);
				return regKey?.GetValue(keyName, null) as string;
			}
			catch (Exception ex)
			{
				Log.Error(ex, $"Could not read registry {regRoot}\\{keyPath}\\{keyName}");
				return null;
			}
		}

		/// <summary>
		/// Returns the integer stored in the version file, or 0 when the folder or file is missing
		/// or the text is not an integer ("120" gives 120, "1.2" gives 0). The timestamp stays
		/// default unless the file could be read.
		/// </summary>
		public int GetPrivonorWebviewRuntimeVersion(out DateTime lastWriteTimeUTC)
		{
			try
			{
				lastWriteTimeUTC = default;
				int version = 0;

				if (!new DirectoryInfo(TargetFolder).Exists)
				{
					version = 0;
					return version;
	            }

				if ( !File.Exists(VersionFile))
				{
					version = 0;
					return version;
				}

				try
				{
					int.TryParse(File.ReadAllText(VersionFile), out version);
					lastWriteTimeUTC = File.GetLastWriteTimeUtc(VersionFile);
				}
				catch
				{
					version = 0;
				}

				return version;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unable to get runtime version version from {Versionfile}", VersionFile);
				lastWriteTimeUTC = default;
				return 0;
			}
		}



		private async Task<bool> InitializeSystemCoreWebViewRuntimeAsync(Host webBrowser)
		{
			if (webBrowser.CoreWebView2() != null)
				return true;

			if (WebView2ForceRuntime)
			{
				Log.Information("Webview2 forced to use PRIVONOR version of WebView!");
				return false;
            }

            string systemRuntime = null;
            try
            {
                systemRuntime = Microsoft.Web.WebView2.Core.CoreWebView2Environment.GetAvailableBrowserVersionString();
            }
            catch (Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException)
            {
                Log.Information("No system WebView2 runtime installed");
            }

			try
			{
				return !string.IsNullOrEmpty( systemRuntime ) && systemRuntime.CompareTo("0.0.0.0") != 0 && await InitializeCoreWebViewRuntime(webBrowser, useSystemRuntime: true);
            }
            catch (Exception ex)
			{
				Log.Error( ex, "Unable to initialize system webview runtime {systemRuntime}", systemRuntime);
				return false;
            }
		}


		/// <summary>
		/// Sends the local version (0 if nothing is deployed) to the service. Download and deploy
		/// happen only on CanUpdate; otherwise the folder is left as it is.
		/// </summary>
		private async Task PrepareCoreWebViewRuntimeAsync(Guid userId, string userName, Host webBrowser)
		{
			if (webBrowser.CoreWebView2() != null)
				return;

			try
			{
                int webviewVersion = GetPrivonorWebviewRuntimeVersion( out DateTime webviewVersionDate );

                VersionDetailDto? version = await CheckVersionManager(userId, userName, webviewVersion, CancellationToken.None);
				if (version is { CheckResult: VersionDetailDto.Result.CanUpdate })
				{
					Log.Information("WebView2 initialization: about to download runtime");

					string? zipFile = await DownloadVersion(version, CancellationToken.None);
					// The version file is written only after extraction succeeds. DeployVersion
					// deletes the old folder first, so after a failed extraction the folder is
					// gone and the next run reports 0, which asks for the runtime again.
					if (await DeployVersion(zipFile, this.TargetFolder))
					{
						// save version
						try
						{
							// CreateDirectory does nothing when the folder already exists; it
							// makes sure the write below has a parent folder.
							Directory.CreateDirectory(this.TargetFolder);
							File.WriteAllText(this.VersionFile, version.LatestVersionCode.ToString());
						}
						catch (Exception ex)
						{
							Log.Error(ex, "Failed to write webview2 version to {VersionFile}", this.VersionFile);
						}

						Log.Information("WebView2 initialization: {cabFile} runtime successfully deployed", zipFile);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unable to initialize webview");
			}
		}


		/// <summary>
		/// On success it turns off the browser's own accelerator keys on whichever control type
		/// raised the event; on failure it logs the initialization exception.
		/// </summary>
		public void WebBrowser_CoreWebView2InitializationCompleted(object? sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
		{
			if (e.IsSuccess)
			{
				Log.Information("WebBrowser_CoreWebView2InitializationCompleted - CoreWebView2 Initialization success");
				var webView2 = sender is Microsoft.Web.WebView2.WinForms.WebView2 winFormsWebView
					? winFormsWebView.CoreWebView2
					: (sender as Microsoft.Web.WebView2.Wpf.WebView2)?.CoreWebView2;
				if (webView2 != null)
					webView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
			}
			else
			{
				Log.Error(e.InitializationException, "WebBrowser_CoreWebView2InitializationCompleted - CoreWebView2 Initialization failed.");
			}
		}

		/// <summary>
		/// Posts a DeviceInfoDto as JSON with fresh GUIDs for Id and GenerateUID, and a bundle name
		/// that depends on whether the session is a test one. RuntimePlatform is non-null here
		/// because EnsureAsync reaches this only after checking it. A non-success status or any
		/// exception gives null, and offline failures are logged as warnings rather than errors.
		/// </summary>
		private static async Task<VersionDetailDto?> CheckVersionManager(Guid userId, string userName, long appVer, CancellationToken cancellationToken)
		{
			try
			{
				StringContent content = new StringContent(
					JsonSerializer.Serialize(
						new DeviceInfoDto
						{
							Id = Guid.NewGuid().ToString(),
							AppBundle = AppSession.Instance.IsTest ? "webview2-test" : "webview2-live",
							AppVersion = appVer,
							GenerateUID = Guid.NewGuid().ToString(),
							Model = "XXL",
							OsVersion = Environment.OSVersion.VersionString,
							Platform = RuntimePlatform!,
							UserId = userId.ToString(),
							UserName = userName,

						}),
					Encoding.UTF8,
					"application/json");

				// ConfigureAwait(false): this is done to avoid a UI thread deadlock
				HttpResponseMessage response = await Http.PostAsync("VersionInfo", content, cancellationToken).ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
				{
					Log.Error("Version check returned {response}", response.ToString());
					return null;
				}

				// The camelCase naming policy maps the service's JSON property names onto the DTO.
				VersionDetailDto? ret = await JsonSerializer.DeserializeAsync<VersionDetailDto>(
					await response.Content.ReadAsStreamAsync(),
					JsonOptions,
					cancellationToken)
					// ConfigureAwait(false): this is done to avoid a UI thread deadlock
					.ConfigureAwait(false);

				return ret;

			}
			catch (Exception e)
			{
				if (await Welvolor.Dalnetix.Common.Connectivity.IsClientOfflineAsync(e, cancellationToken).ConfigureAwait(false))
				{
					Log.Warning("Unable to check version, this computer is offline: {Error}", e.Message);

				}
				else
				{
					Log.Error(e, "Unable to check version");

                }
				return null;

			}
		}

		/// <summary>
		/// Downloads to a temp file named from the platform tag and version code, e.g.
		/// BIN_WEBVIEW2_x64_120 plus ".7z". Null input, an HTTP error, a size mismatch, a hash
		/// mismatch or any exception all return null; only a verified file path is returned.
		/// </summary>
		private async Task<string?> DownloadVersion(VersionDetailDto? version, CancellationToken token)
		{
			if (version is null)
				return null;

			string filename = RuntimePlatform + "_" + version.LatestVersionCode + ".7z";
			string zipFile = Path.Combine(Path.GetTempPath(), filename);
			try
			{
				// File.OpenWrite does not truncate, so deleting first keeps leftover bytes from an
				// earlier, longer file out of the new one.
				File.Delete(zipFile);

				using (var fs = File.OpenWrite(zipFile))
				using (var response = await Http.GetAsync(
						$"Download/{version.DownloadId}.7z",
						HttpCompletionOption.ResponseHeadersRead,
						token)
						.ConfigureAwait(false))
				using (var content = response.Content)
				{
					if (!response.IsSuccessStatusCode)
					{
						string responseBody = await content.ReadAsStringAsync();
						Log.Error("Unable to download version due to {Response}", responseBody);
						return null;
					}

					var lastProgress = 0;

					// Progress is raised only when the percentage value changes, so repeated
					// callbacks with the same value produce no UI events.
					await PRIVONOR.Core.HttpHelper.DownloadWithProgress(response, fs, progress =>
					{
						if (progress == lastProgress)
							return;


						WebView2InitializationProgressChangedEventArgs e = new WebView2InitializationProgressChangedEventArgs(WebView2InitializationProgressChangedEventArgs.OperationEnum.DownloadRuntime,
							"Downloading file " + filename, progress);
						
						OnWebView2InitializationProgressChanged(e);

						lastProgress = progress;
					}, token)
					.ConfigureAwait(false);
				}

				// Checked after the using block has closed the stream, so the length on disk is
				// final.
				var result = new FileInfo(zipFile);
				if (result.Length != version.VersionSize)
				{
					Log.Error("Downloading {Version} failed, file size mismatch. {Expected} bytes, {Downloaded} bytes",
						version.LatestVersionCode, version.VersionSize, result.Length);

					return null;
				}

				// The file's hash is compared byte by byte with VersionHash from the service; any
				// difference rejects the download.
				byte[] hash = Cipher.ComputeHash(zipFile);
				if (!version.VersionHash.AsSpan().SequenceEqual(hash))
				{
					Log.Error("Downloading {Version} failed, checksum mismatch. SHA512 {Expected}, computed {Downloaded}",
						version.LatestVersionCode, version.VersionHash, hash);

					return null;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unable to download {Version}", version.LatestVersionCode);
				return null;
			}

			return zipFile;
		}

		/// <summary>
		/// Returns true only when extraction succeeded. The old folder is deleted first so stale
		/// files do not mix with the new runtime, and a failed delete is only a warning, after
		/// which extraction still writes over the old contents. The archive is removed whatever the
		/// outcome.
		/// </summary>
		private async Task<bool> DeployVersion(string? zipFile, string targetFolder)
		{
			if (zipFile is null)
				return false;

			bool ret = false;
			string WebView2RuntimeExtractFolder = targetFolder;

			// delete older folder
			try
			{
				DirectoryInfo dir = new(WebView2RuntimeExtractFolder);
				if (dir.Exists)
					dir.Delete(true);
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Unable to delete {WebView2RuntimeExtractFolder}", WebView2RuntimeExtractFolder);
			}

			// extract and deploy file
			try
			{
				SevenZipExtractor extractor = new SevenZipExtractor(zipFile);
				await extractor.ExtractArchiveAsync(WebView2RuntimeExtractFolder);
				ret = true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unable to extract {WebView2RuntimeExtractFolder} from {zipFile}", WebView2RuntimeExtractFolder, zipFile);
			}

			// delete archive, not needed any more
			try
			{
				File.Delete(zipFile);
			}
			catch (Exception ex2)
			{
				Log.Warning(ex2, "Unable to delete {File}", zipFile);
			}

			return ret;
		}
	}
}
