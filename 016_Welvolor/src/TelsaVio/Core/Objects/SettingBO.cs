using System;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;

namespace TelsaVio.Core.Objects 
{
	/// <summary>
	/// Summary description for SettingBO.
	/// </summary>
	public class SettingBO
	{

		/// <summary> Finds Setting
		///</summary>
		public SettingVO FindSetting(System.Guid pOwnerId, SettingVO.KeyEnum pKey)
		{
			// Thin pass-through; lookup by owner and key is done entirely by SettingDO.
			return SettingDO.Instance.FindSetting(pOwnerId, pKey);
		}

		/// <summary>
		/// ordinary save setting
		/// </summary>
		public bool saveSetting(SettingVO pVO, string pLoginName)
		{
			return SettingDO.Instance.saveSetting(pVO, pLoginName);
		}
		/// <summary>
		/// unique save setting
		/// </summary>
		public bool saveSettingUnique(SettingVO pVO, string pLoginName)
		{
			// Unlike saveSetting, this goes to the data layer's unique save; which rows it
			// replaces is decided there.
			return SettingDO.Instance.saveSettingUnique(pVO, pLoginName);
		}

		/// <summary> Updates Setting
		///</summary>
		public static bool updateSetting(SettingVO vo, UserVO pChangeUser)
		{
			return SettingDO.Instance.updateSetting(vo, pChangeUser);
		}




	}
}
