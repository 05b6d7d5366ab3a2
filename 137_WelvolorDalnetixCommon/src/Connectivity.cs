using System;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Welvolor.Dalnetix.Common
{
    /// <summary>
    /// Tells a failed server call made while this computer is offline from a real error, so callers
    /// can log the first as a warning and keep working from local data.
    /// </summary>
    public static class Connectivity
    {
        /// <summary>
        /// True when <paramref name="exception"/> (or one of its inner exceptions) is a network
        /// failure and the computer has no usable network: no interface is up, or the socket error
        /// itself says the network or host cannot be reached or resolved. Any other exception, and a
        /// network failure while the network is up, gives false. A cancellation through
        /// <paramref name="cancellationToken"/> is not an offline state.
        /// </summary>
        public static Task<bool> IsClientOfflineAsync(Exception exception, CancellationToken cancellationToken = default)
        {
            if (exception == null || cancellationToken.IsCancellationRequested)
                return Task.FromResult(false);

            return Task.Run(() => IsClientOffline(exception), cancellationToken);
        }

        private static bool IsClientOffline(Exception exception)
        {
            var networkFailure = false;

            for (var current = exception; current != null; current = current.InnerException)
            {
                switch (current)
                {
                    case SocketException socketException:
                        if (IsUnreachable(socketException.SocketErrorCode))
                            return true;
                        networkFailure = true;
                        break;
                    case WebException webException:
                        if (webException.Status is WebExceptionStatus.NameResolutionFailure
                            or WebExceptionStatus.ConnectFailure)
                            networkFailure = true;
                        break;
                    case HttpRequestException httpException:
                        // A request that got an HTTP status back reached the server.
                        if (httpException.StatusCode == null)
                            networkFailure = true;
                        break;
                    case TaskCanceledException or TimeoutException:
                        // HttpClient reports its time-out as a cancellation.
                        networkFailure = true;
                        break;
                }

                if (current is AggregateException aggregate && aggregate.InnerExceptions.Count > 1)
                {
                    foreach (var inner in aggregate.InnerExceptions)
                        if (IsClientOffline(inner))
                            return true;
                }
            }

            return networkFailure && !NetworkInterface.GetIsNetworkAvailable();
        }

        private static bool IsUnreachable(SocketError error)
        {
            return error is SocketError.NetworkDown
                or SocketError.NetworkUnreachable
                or SocketError.HostUnreachable
                or SocketError.HostNotFound
                or SocketError.TryAgain;
        }
    }
}
