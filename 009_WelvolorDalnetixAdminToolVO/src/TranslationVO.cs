/*
 * Synchronizable translation entity with a Guid Id and Key, Value and Language strings; the class
 * attributes name Id and Key to the synchronization and request code.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Key")]
	[EntityLocalizableKey("Translation")]
	public class TranslationVO : BEVO
	{
		public TranslationVO()
		{
			this.Id = Guid.NewGuid();
		}

		public TranslationVO(Guid pId)
		{
			this.Id = pId;
		}

		[Synchronization]
		public string Key { get; set; }

		[Synchronization]
		public string Value { get; set; }

		[Synchronization]
		public string Language { get; set; }

		/// <summary>
		/// Copies only Key, Value and Language; with pCloneId false the clone keeps the new Guid
		/// from its constructor, and the base audit and validity fields are not copied.
		/// </summary>
		public override AtVO Clone(bool pCloneId)
		{
			var clone = new TranslationVO();
			if (pCloneId)
				clone.Id = Id;
			clone.Key = Key;
			clone.Value = Value;
			clone.Language = Language;
			return clone;
		}
	}
}
