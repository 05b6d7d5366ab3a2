using System;
using System.Linq;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.UserSettings;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Service.Settings
{
	using UserSettings = Dalnetix.Common.Service.Contract.ET.UserSettings;

	/// <summary>
	///     Nastaveni cilove skupiny
	/// </summary>
	public class TargetGroupSettings : AbstractUserSettingsProvider<string, Guid>, ITargetGroupSettings
	{
		public ISecurityService SecurityService { get; set; }

		/// <summary>
		///     Vraci default hodnotu settingu (pouziva se v pripade, ze neexistuje zaznam v tabulce nastaveni uzivatelu)
		/// </summary>
		public override string GetDefaultSettings(Guid? userid)
		{
			// A null userid means the current user; every method here resolves it the same way.
			if (userid == null)
				userid = SecurityService.CurrentUser.Id;
			// Only the date counts, so a group whose ValidFrom or ValidTo is today is valid for
			// the whole day.
			var curdate = DateTime.Now.Date;
			//Pokud je nejaka cilova skupina platna pro aktualni datum, pouziju ji
			var validElements = TargetGroups.ET[userid.Value].Where(x => x.ValidFrom <= curdate && x.ValidTo >= curdate).ToList();
			// Groups valid today win; the first one in the order TargetGroups.ET returns is taken.
			if (validElements.Count > 0)
				return validElements[0].DfItemId.ToString();
			//Jinak musi mit cilova skupina, kterou zvolim, editovatelnost od x do y
			validElements = TargetGroups.ET[userid.Value].Where(x => (!x.EditableFrom.HasValue || x.EditableFrom.HasValue && x.EditableFrom.Value <= curdate) && (x.EditableTo == null || x.EditableTo != null && x.EditableTo.Value >= curdate)).ToList();
			// Fallback: groups with no editable bounds, or bounds that cover today.
			if (validElements.Count > 0)
				return validElements[0].DfItemId.ToString();
			// The Guid.Empty string stands for "no target group" throughout this class.
			return Guid.Empty.ToString();
		}

		/// <summary>
		///     Vraci soucasne nastaveni daneho uzivatele, v pripade neexistence vraci defaultni nastaveni a toto zaznamena do
		///     nastaveni
		/// </summary>
		public override string GetSettings(Guid? userid)
		{
			if (userid == null)
				userid = SecurityService.CurrentUser.Id;
			var setting = UserSettings.ET[new UserSettingsKey(userid.Value, SettingsKey)];
			if (setting != null)
			{
				//Vyhledam, zda mezi cilovymi skupinami uzivatele existuje jiz nastavena tg
				var elementsWithCurrTg = TargetGroups.ET[userid.Value].ToList();
				// Guid.Parse throws if the stored value is not a Guid.
				var currTgId = Guid.Parse(setting.Value);
				// The stored group still belongs to the user, so it is kept unchanged.
				if (elementsWithCurrTg.Any(x => x.DfItemId == currTgId))
					return setting.Value;
				//Jinak pouziju prvni cilovou skupinu uzivatele
				if (elementsWithCurrTg.Count > 0)
				{
					// The stored group is no longer among the user's groups, so the first group is
					// saved and later reads return it directly.
					SetSettings(userid, elementsWithCurrTg[0].DfItemId.ToString());
					return elementsWithCurrTg[0].DfItemId.ToString();
				}
				//V pripade, ze neexistuji zadne cilove skupiny (nebo nemam zadna prava), zaznamenam aktualni nastaveni jako default
				if (currTgId != Guid.Empty)
					SetSettings(userid, Guid.Empty.ToString());

				// With no groups, the stored value is rewritten to Empty only when it differs,
				// which avoids a needless write.
				return Guid.Empty.ToString();
			}
			//Pokud neexistuje daný záznam v settings, nastaví se default od aktualního uživatele
			SetSettings(userid, GetDefaultSettings(userid));
			// The default is computed a second time; it matches the saved value unless the user's
			// groups change between the two calls.
			return GetDefaultSettings(userid);
		}

		/// <summary>
		///     Nastaví nastavení pro zadaného uživatele
		/// </summary>
		[Transaction]
		public override void SetSettings(Guid? userid, string settings)
		{
			if (userid == null)
				userid = SecurityService.CurrentUser.Id;
			var ik = new UserSettingsKey(userid.Value, SettingsKey);
			var setting = UserSettings.ET[ik];
			// The first write for this user and key creates a new record; later writes replace the
			// value on the existing one.
			if (setting == null)
			{
				setting = new Contract.Dto.SettingDto
				{
					Owner = userid.Value,
					Key = SettingsKey,
					Value = settings
				};
			}
			else
			{
				setting.Value = settings;
			}
			// Writing through the indexer stores the record in both cases.
			UserSettings.ET[ik] = setting;
		}
	}
}
