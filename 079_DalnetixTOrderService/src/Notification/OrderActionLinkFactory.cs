using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Configuration;
using Dalnetix.ActivityCR.Service.Contract.Clm;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.Proxy;
using Dalnetix.Core.ServiceLocator;
using Newtonsoft.Json;
using Serilog;

namespace Dalnetix.TOrder.Service.Notification
{
    /// <summary>
    /// Request to create an <see cref="ActionTokenDto"/> landing link.
    /// </summary>
    public class OrderActionLinkRequest
    {
        public Guid OrderId { get; set; }
        public string BaseName { get; set; }
        public IList<string> LinkActions { get; set; }
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// User that shares the link (= order owner).
        /// </summary>
        public Guid OwnerId { get; set; }
        public string OwnerEmail { get; set; }

        /// <summary>
        /// Target user that will open the link.
        /// </summary>
        public string RecipientEmail { get; set; }
        public Guid? InstitutionId { get; set; }

    }

    /// <summary>
    /// Raised when a CRM landing link cannot be generated.
    /// </summary>
    public class OrderActionLinkException : Exception
    {
        public string LinkAction { get; }

        public OrderActionLinkException(string linkAction, string message)
            : base(message)
        {
            LinkAction = linkAction;
        }
    }

    /// <summary>
    /// Generates tokenized CRM landing links (<see cref="ActionTokenDto"/>) for one or
    /// more order actions.
    /// </summary>
    public static class OrderActionLinkFactory
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(OrderActionLinkFactory));

        /// <summary>
        /// Public landing URL taken from the `PublicServerUrl` configuration value, falling
        /// back to `LandingSiteUrl` when it is not set.
        /// </summary>
        public static string PublicServerUrl
        {
            get
            {
                var url = AppConfiguration.Configuration["PublicServerUrl"];
                if (string.IsNullOrEmpty(url))
                {
                    return AppConfiguration.Configuration["LandingSiteUrl"];
                }
                return url;
            }
        }

        /// <summary>
        /// Generates one landing link per key of <paramref name="request"/>.LinkActions. The caller is
        /// responsible to present these URL links in the body of the notification message.
        /// <para>
        /// Throws <see cref="OrderActionLinkException"/> when the request or configuration is
        /// incomplete or when a link cannot be created.
        /// <para>
        /// Payload:
        /// {"OrderId":"<guid>","linkAction":"<key>","OwnerId":"<guid>"}
        /// </para>
        /// </para>
        /// </summary>
        public static async ValueTask<IList<ActionLinkDto>> CreateLinksAsync(OrderActionLinkRequest request, CancellationToken ct = default)
        {
            // Checked before any configuration or proxy lookup, so an empty request fails fast
            // with a null action.
            if ((request.LinkActions == null || request.LinkActions.Count == 0))
            {
                throw new OrderActionLinkException(null, "LinkActions not set!");
            }

            // Read once per call, so every link of one request uses the same server URL.
            var serverUrl = PublicServerUrl;
            if (string.IsNullOrEmpty(serverUrl))
            {
                throw new OrderActionLinkException(null, "ServerUrl (CRM public URL) not configured!");
            }

            var landingSiteProxy = Locator.Get<ILandingSiteProxy>("LandingSiteProxy");
            var links = new List<ActionLinkDto>(request.LinkActions.Count);
            
            // Links are created one by one in request order; the first failure throws, and links
            // already created are not returned.
            foreach (var linkAction in request.LinkActions)
            {
                // Payload
                var payload = new { request.OrderId, linkAction, request.OwnerId};
                var actionPayload = JsonConvert.SerializeObject(payload);

                var dto = new ActionTokenDto
                {
                    ServerUrl = serverUrl,
                    NativeKey = OrderTransitionPresentation.Id,
                    Name =request.BaseName + " (" + linkAction + ")",
                    ActionName = "OrderTransition",
                    ActionPayload = actionPayload,
                    ValidTo = request.ValidTo,
                    SharedBy = new TokenUserDto { Email = request.OwnerEmail, NativeKey = request.OwnerId },
                    User = new TokenUserDto {Email = request.RecipientEmail, NativeKey = request.InstitutionId ?? Guid.Empty}
                };

                TokenResultDto result;
                try
                {
                    result = await landingSiteProxy.CreateActionToken(dto, ct).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Log.Error(e, "CreateActionToken failed for order {OrderId}, action {LinkAction}", request.OrderId, linkAction);
                    throw new OrderActionLinkException(linkAction, "Unable to create action link.");
                }

                // A result without a URL counts as a failure; its error text is passed on when
                // present.
                if ((result == null) || (string.IsNullOrEmpty(result.Url)))
                {
                    throw new OrderActionLinkException(linkAction, result?.Error ?? "Unable to create action link.");
                }

                links.Add(new ActionLinkDto { Key = linkAction, Url = result.Url });
            }
            return links;
        }
    }
}
