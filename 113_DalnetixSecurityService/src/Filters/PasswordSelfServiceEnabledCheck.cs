/*
 * Blocks password change or reset when the matching GeneralSettings flag is off, setting
 * FeatureDisabled and adding a message for that scenario. Every other scenario passes.
 */
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Filters
{
	public class PasswordSelfServiceEnabledCheck : IAuthenticationFilter
	{
		public ISettingsProvider<GeneralSettings> GeneralSettingsProvider { get; set; }

		public bool Process(IDictionary<string, string> param, FilterContext context)
		{
			// Settings are read only for these two scenarios, so the provider is used only when
			// one of them runs.
			switch (context.Scenario)
			{
				case AuthenticationScenario.ChangePassword:
					if (!GeneralSettingsProvider.Settings.AllowPasswordChange)
						return FalseWithMessage(context, "msgPasswordChangeDisabled");

					break;
				case AuthenticationScenario.PasswordReset:
					if (!GeneralSettingsProvider.Settings.AllowPasswordReset)
						return FalseWithMessage(context, "msgPasswordResetDisabled");

					break;
			}

			return true;
		}

		private static bool FalseWithMessage(FilterContext context, string message)
		{
			context.FeatureDisabled = true;
			context.Messages.Add(message);
			return false;
		}
	}
}
