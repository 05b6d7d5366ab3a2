using System.Collections.Generic;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;


namespace WebClient.Core.Attributes
{
	public class BusinessIdCheckAttribute : ActionFilterAttribute
	{
		/// <summary>
		/// Map of userId-business ids.
		/// </summary>
		private static readonly Dictionary<string, Dictionary<System.Guid, List<string>>> s_map = new Dictionary<string, Dictionary<System.Guid, List<string>>>();

		#region ActionFilterAttribute

		public override void OnActionExecuting(ActionExecutingContext filterContext)
		{
			// business id (bid) allocation check
			string bid = string.Empty;
			Microsoft.Extensions.Primitives.StringValues header = filterContext.HttpContext.Request.Headers["bid"];
			if (!Microsoft.Extensions.Primitives.StringValues.IsNullOrEmpty(header))
			{
				bid = header;
			}
			// Only a bid that parses as a Guid is checked. A missing or malformed bid lets the
			// action run unchecked.
			if (!string.IsNullOrEmpty(bid) && System.Guid.TryParse(bid, out _))
			{
				// A bid already recorded or held by a running request for this user, controller and
				// action means a repeat submission, so the action is short-circuited with 409 Conflict.
				if (this.CheckBid(bid.ToLowerInvariant(), filterContext))
				{
					filterContext.Result = new StatusCodeResult(409);
					filterContext.HttpContext.Items["bid_conflict"] = true;
				}
				else
				{
					base.OnActionExecuting(filterContext);
				}
			}
			else
			{
				base.OnActionExecuting(filterContext);
			}
		}

		private bool CheckBid(string bid, ActionExecutingContext context)
		{
			string ctrl = context.RouteData.Values["controller"].ToString(),
				   action = context.RouteData.Values["action"].ToString();

			lock (s_map)
			{
				List<string> keymap = this.GetKeyMap(GetKey(ctrl, action));
				if (keymap.Contains(bid))
				{
					return true;
				}
				// The bid is held while the request runs and released unless a successful result records it
				// (a failed result releases it at once, a request that ends without a result at completion).
				keymap.Add(bid);
				var http = context.HttpContext;
				http.Response.OnCompleted(() =>
				{
					if (!http.Items.ContainsKey("bid_settled"))
					{
						lock (s_map)
						{
							keymap.Remove(bid);
						}
					}
					return System.Threading.Tasks.Task.CompletedTask;
				});
				return false;
			}
		}

		private static string GetKey(string ctrl, string action)
		{
			return ctrl + "_" + action;
		}

		private List<string> GetKeyMap(string key)
		{
			// Needs a current user. If CurrentUser is null, reading user.Id throws.
			UserDto user = ServiceLocator.Locator.Get<ISecurityService>("SecurityService").CurrentUser;

			// Lazily creates the per-action entry and the per-user list, so the caller always gets
			// a list. Callers must hold the lock on s_map.
			if (false == s_map.ContainsKey(key))
			{
				s_map.Add(key, new Dictionary<System.Guid, List<string>>
				{
					{ user.Id, new List<string>() }
				});
			}
			else if (false == s_map[key].ContainsKey(user.Id))
			{
				s_map[key][user.Id] = new List<string>();
			}

			return s_map[key][user.Id];
		}

		public override void OnResultExecuting(ResultExecutingContext filterContext)
		{
			string bid = string.Empty;

			var context = filterContext.HttpContext;

			if(filterContext.Result is JsonResult jsonResult)
			{
				// A bid is recorded only for successful JSON results, either with no status or
				// with 200. A failed request can be retried with the same bid.
				if (!jsonResult.StatusCode.HasValue || jsonResult.StatusCode == 200)
				{
					Microsoft.Extensions.Primitives.StringValues header = context.Request.Headers["bid"];
					if (!Microsoft.Extensions.Primitives.StringValues.IsNullOrEmpty(header))
					{
						bid = header;
					}

					if (!string.IsNullOrEmpty(bid) && System.Guid.TryParse(bid, out _))
					{
						string ctrl = filterContext.RouteData.Values["controller"].ToString(),
							   action = filterContext.RouteData.Values["action"].ToString();
						// Lowercased to match the normalization in OnActionExecuting. The example
						// "ABC..." and "abc..." count as the same bid.
						string normalized = bid.ToLowerInvariant();
						lock (s_map)
						{
							List<string> keymap = GetKeyMap(GetKey(ctrl, action));
							if (!keymap.Contains(normalized))
							{
								keymap.Add(normalized);
							}
							context.Items["bid_settled"] = true;
						}
					}

					// always add Business Id
					context.Response.Headers.Add("bid", System.Guid.NewGuid().ToString());
				}
			}

			if (!context.Items.ContainsKey("bid_settled") && !context.Items.ContainsKey("bid_conflict"))
			{
				// Not a successful answer: the bid held in OnActionExecuting is released so it can be retried.
				string held = context.Request.Headers["bid"];
				if (!string.IsNullOrEmpty(held) && System.Guid.TryParse(held, out _))
				{
					lock (s_map)
					{
						GetKeyMap(GetKey(filterContext.RouteData.Values["controller"].ToString(),
							filterContext.RouteData.Values["action"].ToString())).Remove(held.ToLowerInvariant());
						context.Items["bid_settled"] = true;
					}
				}
			}

			base.OnResultExecuting(filterContext);
		}

		#endregion
	}
}
