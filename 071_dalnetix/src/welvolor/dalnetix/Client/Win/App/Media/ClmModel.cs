/*
 * Represents one downloadable media item built from a server DTO, and tracks whether its content
 * is stored locally. A single integer percentage drives every status flag. The constructor derives
 * those flags from it reactively. A background check of the local folder then sets it to 100 or 0,
 * and OpenMedia updates it during a download and sets 100 when done. Each item's content lives in
 * its own subfolder, named by Id, under the configured content directory. A stored SHA-1 value,
 * compared with the server's, decides whether that copy is current. OpenMedia relies on the folder
 * path that the background check sets.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Welvolor.Dalnetix.Common;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.Queries;
using Dalnetix.Core;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using ReactiveUI;
using Serilog;
using welvolor.Common.Utils;

namespace welvolor.dalnetix.Client.Win.App.Media
{
    public class ClmModel : ReactiveObject
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ClmModel>();

        private string _folder;
        private readonly ObservableAsPropertyHelper<bool> _isOnline;
        private readonly ObservableAsPropertyHelper<bool> _isLocal;
        private readonly ObservableAsPropertyHelper<bool> _downloading;
        private readonly ObservableAsPropertyHelper<bool> _isIndeterminate;
        private readonly ObservableAsPropertyHelper<double> _downloadingProgress;
        private readonly string _serverSha1;
        private readonly string _url;
        /// <summary>
        /// Single source of the download state: 0 means not downloaded, 100 means stored locally,
        /// and any other value comes from an ongoing download's progress.
        /// </summary>
        private int _downloadPercent;

        /// <summary>
        /// Icons whose byte length and SHA-512 digest both match these constants are treated as
        /// having no custom icon.
        /// </summary>
        private const int DefaultIconLength = 1325;
        private const string DefaultIconSha512 = "FB-A4-37-CD-A6-9F-A4-0F-F6-7D-31-A1-E0-6B-00-82-3C-BA-CC-C3-72-B2-0F-5A-02-19-12-68-B1-1F-B9-E1-C4-18-62-B0-EB-83-81-E5-AE-53-A1-71-80-5F-E6-DE-2E-CA-63-64-88-2A-C5-D6-B7-77-A3-D3-4E-FA-E9-2B";

        public Guid Id { get; }

        public string Name { get; }

        /// <summary>
        /// Private, so only this class changes the state; RaiseAndSetIfChanged notifies the derived
        /// flags only when the value actually changes.
        /// </summary>
        private int DownloadPercentInternal
        {
            get => _downloadPercent;
            set => this.RaiseAndSetIfChanged(ref _downloadPercent, value);
        }

        public BitmapImage Icon { get; }

        /// <summary>
        /// False when the DTO had no icon or its icon matched the stored length and digest.
        /// </summary>
        public bool HasCustomIcon => Icon != null;

        public MediaIconType IconType { get; }

        public string Version { get; }

        public DateTime Date { get; }

        public long Size { get; }

        public string FormattedSize { get; }

        public bool AllowShare { get; }

        public bool IsOnline => _isOnline.Value;

        public bool IsLocal => _isLocal.Value;

        public bool Downloading => _downloading.Value;

        public double DownloadingProgress => _downloadingProgress.Value;

        public bool IsIndeterminate => _isIndeterminate.Value;

        public ClmModel(ClmAppDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            _serverSha1 = dto.ManifestDto.Sha1;
            _url = dto.ManifestDto.Url;

            IconType = MediaIconTypeResolver.FromUrl(_url);
            // Matching icons are skipped, so Icon stays null.
            if (dto.Icon != null && !IsDefaultIcon(dto.Icon))
                Icon = LoadImage(dto.Icon);
            Size = (long)dto.Size;
            FormattedSize = StringHelper.FormatFileSize((long)dto.Size);
            Date = dto.ChangeDate;
            Version = dto.Version;
            AllowShare = dto.ManifestDto.SupportBulkSharing;

            // Each flag is a projection of the same percentage. For example, 0 gives IsOnline, 37
            // gives Downloading with progress 37, and 100 gives IsLocal. A negative value gives
            // IsIndeterminate and also Downloading, since it is neither 0 nor 100.
            var downloadPercentObs = this.WhenAnyValue(x => x.DownloadPercentInternal);
            _isOnline = downloadPercentObs.Select(x => x == 0).ToProperty(this, x => x.IsOnline);
            _downloading = downloadPercentObs.Select(x => x != 0 && x != 100).ToProperty(this, x => x.Downloading);
            _isLocal = downloadPercentObs.Select(x => x == 100).ToProperty(this, x => x.IsLocal);
            _downloadingProgress = downloadPercentObs.Select(x => (double)x).ToProperty(this, x => x.DownloadingProgress);
            _isIndeterminate = downloadPercentObs.Select(x => x < 0).ToProperty(this, x => x.IsIndeterminate);

            // Runs the folder creation and hash check off the constructing thread; until it
            // finishes, the item reports IsOnline.
            Observable.Start(LoadLocalStatus);
        }

        private void LoadLocalStatus()
        {
            // Sets the folder that OpenMedia builds its path from; the item counts as local only
            // when the folder's stored SHA-1 equals the server's.
            _folder = GetClmFolder(Id, out string sha1);
            DownloadPercentInternal = sha1 == _serverSha1 ? 100 : 0;
        }

        /// <summary>
        /// Asks the service for the item's sharing URL. Returns null when the reply is missing or
        /// not OK, or after an exception has been logged and shown to the user.
        /// </summary>
        public async Task<string> GetLink()
        {
            try
            {
                var proxy = await MobileProxy.Create();
                var relQuery = new GetSharingInfoQuery { PresentationId = Id };
                var relResult = await proxy.CallRestServiceAsync<GetSharingInfoResult>("clm/sharinginfo", relQuery);
                if (relResult?.IsOk == true)
                {
                    var url = relResult.Url;
                    return url;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to get clm link {Id}", Id);
                AppSession.showErrorMessage(e);
            }
            return null;
        }

        public async Task OpenMedia()
        {
            try
            {
                // Resolved before any download, so a manifest path outside the item folder fails
                // without transferring anything.
                string filename = GetMediaPath(_folder, _url);

                // Any value other than 100, including a partial one, starts a fresh download into
                // the same file.
                if (DownloadPercentInternal != 100)
                {
                    var proxy = await MobileProxy.Create();

                    await proxy.DownloadData(
                        url: $"Clm/media?id={Id}",
                        data: null,
                        filename,
                        HttpMethod.Get,
                        progress =>
                        {
                            DownloadPercentInternal = progress;
                        });

                    // Records the server SHA-1 in the folder so that the next GetClmFolder call
                    // reports this copy as current; it comes after the download so an interrupted
                    // transfer is not marked complete.
                    CompressedContentHelper.SaveCrc(_folder, _serverSha1);

                    DownloadPercentInternal = 100;
                }

                ShellHelper.OpenFile(filename);
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to open clm {Id}", Id);
                AppSession.showErrorMessage(e);
            }
        }

        /// <summary>
        /// Returns an absolute folder for the Id, creating it if needed, and reports the SHA-1
        /// value that CompressedContentHelper reads from it.
        /// </summary>
        public static string GetClmFolder(Guid presentationId, out string sha1)
        {
            string path = Path.Combine(ClientWinCFG.ClmContentDir, presentationId.ToString());

            // Make sure path is absolute
            if (!Path.IsPathRooted(path))
            {
                // A relative configured directory is resolved against the executing assembly's
                // folder, not the working directory.
                string assemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                path = Path.Combine(assemblyPath, path);
            }
            Directory.CreateDirectory(path);
            sha1 = CompressedContentHelper.GetSHA1Crc(path);

            return path;
        }

        /// <summary>
        /// Combines and normalizes the path, then requires it to start with the folder followed by
        /// a separator. Example: folder C:\c\id with "..\x.pdf" normalizes to C:\c\x.pdf and
        /// throws. A null or empty relative path resolves to the folder itself, which lacks the
        /// trailing separator, so it throws too.
        /// </summary>
        private static string GetMediaPath(string folder, string relativePath)
        {
            string baseDir = Path.GetFullPath(folder);
            string basePrefix = baseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, relativePath ?? string.Empty));

            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException($"Media path '{relativePath}' is outside of the content folder.");

            return fullPath;
        }

        private static bool IsDefaultIcon(byte[] icon)
        {
            // The length check first avoids hashing icons that cannot match.
            if (icon.Length != ClmModel.DefaultIconLength)
                return false;

            // BitConverter.ToString yields hyphen-separated hex pairs, the same layout as the
            // stored constant; case is ignored in the comparison.
            using (var hash = SHA512.Create())
                return BitConverter.ToString(hash.ComputeHash(icon)).Equals(ClmModel.DefaultIconSha512, StringComparison.OrdinalIgnoreCase);
        }

        private static BitmapImage LoadImage(byte[] imageData)
        {
            if (imageData == null || imageData.Length == 0)
                return null;

            BitmapImage imgSource = new BitmapImage();

            using (MemoryStream ms = new MemoryStream(imageData))
            {
                ms.Position = 0;
                imgSource.BeginInit();
                imgSource.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                // OnLoad decodes the whole image during EndInit, which is required because the
                // stream is disposed right after.
                imgSource.CacheOption = BitmapCacheOption.OnLoad;
                imgSource.UriSource = null;
                imgSource.StreamSource = ms;
                imgSource.EndInit();
            }

            // Freezing makes the bitmap read-only so it can be used from a thread other than the
            // one that created it.
            imgSource.Freeze();
            return imgSource;
        }
    }
}
