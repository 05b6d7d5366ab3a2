/*
 * Declares what the login window needs from its host. The host reports a server name and the
 * AutoOpenSingle flag, refreshes the jump list from the environments, and tells whether a database
 * is already open. It opens a local or tunneled environment, and the tunneled form also receives
 * the lease state and the running TunnelSession. It signs in to a remote environment through the
 * browser, with a callback for when the browser returns. EnvironmentOpenResult separates a real
 * open from activating a running instance and from a database held elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Client.Win.Environments;
using Dalnetix.Client.Win.Environments.Tunnel;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login
{
    public enum EnvironmentOpenResult
    {
        Opened,
        ActivatedRunningInstance,
        HeldByOther,
    }

    public interface IEnvironmentHost
    {
        string ServerName { get; }

        void UpdateJumpList(IReadOnlyList<EnvironmentInfo> environments);

        bool AutoOpenSingle { get; }

        bool IsOpen(string dbName);

        EnvironmentOpenResult Open(EnvironmentInfo environment);

        EnvironmentOpenResult OpenTunnel(EnvironmentInfo environment, TunnelLeaseState lease, TunnelSession session);

        Task<string> SignInWithInceptionIdAsync(RemoteEnvironment environment, Action onBrowserReturned, CancellationToken cancellationToken);
    }
}
