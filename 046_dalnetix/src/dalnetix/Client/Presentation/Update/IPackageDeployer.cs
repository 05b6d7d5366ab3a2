/*
 * Describes package deployment: whether the application is packaged, its installed version, a
 * cache folder and key/value settings. A bundle path can be staged with progress, or registered
 * with restart arguments. A bundle can also be installed from a Uri.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace dalnetix.Client.Presentation.Update
{
    public interface IPackageDeployer
    {
        bool IsPackaged { get; }

        Version InstalledVersion { get; }

        string CacheFolder { get; }

        string GetSetting(string key);

        void SetSetting(string key, string value);

        Task StageAsync(string bundlePath, IProgress<double> progress, CancellationToken cancellationToken);

        Task RegisterAndRestartAsync(string bundlePath, string restartArguments);

        Task InstallAsync(Uri bundle, IProgress<double> progress, CancellationToken cancellationToken);
    }
}
