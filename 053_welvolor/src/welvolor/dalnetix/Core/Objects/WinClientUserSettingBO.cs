/*
 * Keeps one user's Windows client settings in a single extra data record. The record is stored as
 * XML with the app culture and a key/value dictionary. The constructor loads the first matching
 * record or prepares a new one. Updates only mark the object dirty, and SaveDirty rebuilds the XML
 * and saves it only when something changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
	public class WinClientUserSettingBO
	{
		private const string Key = "WINCLIENT_SETTING";
		private const string AppCultureKey = "appCulture";
		private readonly ExtraDataBO _data;
		private readonly Dictionary<string, string> _guiConfig;

		System.Globalization.CultureInfo _cultureInfo = null;
		private bool _isDirty = false;

		/// <summary>
		/// A missing or unreadable culture element falls back to the current culture, and a
		/// dictionary that fails to parse becomes empty. A duplicate item key also fails
		/// ToDictionary and empties the dictionary.
		/// </summary>
		public WinClientUserSettingBO(UserVO user)
		{
			var data = ExtraDataBO.findAllByOwnerAndKey(user.Id, Key);
			if (data == null || data.Count == 0)
			{
				_data = new ExtraDataBO(new ExtraDataVO { Owner = user, Key = Key });
				_guiConfig = new Dictionary<string, string>();
			}
			else
			{
				_data = new ExtraDataBO(data.Cast<ExtraDataVO>().First());
				var docConfig = XDocument.Parse(_data.Values.Data);
				try
				{
					string culture = docConfig.Root.Element(AppCultureKey).Value;
					if (!string.IsNullOrEmpty(culture))
						SetAppCulture(culture);
				}
				catch { _cultureInfo = System.Globalization.CultureInfo.CurrentCulture; }
				try
				{
					_guiConfig = docConfig.Root.Element("dict")
						.Elements()
						.ToDictionary(e => e.Attribute("key").Value, e => e.Attribute("value").Value);
				}
				catch
				{
					_guiConfig = new Dictionary<string, string>();
				}
			}
			// Loading a stored culture goes through SetAppCulture, which can set the dirty flag;
			// resetting it here means merely loading never triggers a save.
			this._isDirty = false;
		}

		public string GetWinClientUserSettingOrNull(string key)
		{
			if (_guiConfig.ContainsKey(key))
				return _guiConfig[key];
			return null;
		}
		public string GetWinClientUserSetting(string key)
		{
			string val;
			if (_guiConfig.TryGetValue(key, out val))
				return val;
			return null;
		}
		/// <summary>
		/// Writing the value already stored is a no-op, so an unchanged setting does not mark the
		/// object dirty.
		/// </summary>
		public void UpdateWinClientUserSetting(string key, string value)
		{
			if (_guiConfig.ContainsKey(key) && _guiConfig[key] == value)
				return;

			_isDirty = true;
			_guiConfig[key] = value;
		}
		public void SaveDirty(TelsaVio.Core.Values.UserVO changeUser)
		{
			if (!_isDirty)
				return;
			StringBuilder xml = new StringBuilder("<setting>");
			xml.AppendFormat("<{1}>{0}</{1}>", AppCulture.Name, AppCultureKey);
			xml.Append("<dict>");
			foreach(var item in _guiConfig)
			{
				// Keys and values are escaped for XML, so characters such as quotes or ampersands
				// in a value keep the attribute well formed.
				xml.AppendFormat("<item key=\"{0}\" value=\"{1}\" />", System.Security.SecurityElement.Escape(item.Key), System.Security.SecurityElement.Escape(item.Value));
			}
			xml.AppendFormat("</dict>");
			xml.Append("</setting>");
			_data.Values.Data = xml.ToString();
			_data.save(changeUser, false);
			_isDirty = false;
		}

		/// <summary>
		/// Created on first use from the configured app culture name when neither the stored data
		/// nor SetAppCulture has provided one.
		/// </summary>
		public System.Globalization.CultureInfo AppCulture
		{
			get
			{
				if (_cultureInfo == null)
					_cultureInfo = new System.Globalization.CultureInfo(
						TelsaVio.Config.ClientWinCFG.AppCulture);
				return _cultureInfo;
			}
		}
		/// <summary>
		/// Always writes the name to the client configuration. The object only becomes dirty when
		/// the new culture differs, so setting "de-DE" twice marks it dirty at most once.
		/// </summary>
		public System.Globalization.CultureInfo SetAppCulture(string culture)
		{
			TelsaVio.Config.ClientWinCFG.AppCulture = culture;
			System.Globalization.CultureInfo newCulture = new System.Globalization.CultureInfo(culture);
			if (!newCulture.Equals(_cultureInfo))
			{
				_cultureInfo = newCulture;
				_isDirty = true;
			}
			return _cultureInfo;
		}
	}
}
