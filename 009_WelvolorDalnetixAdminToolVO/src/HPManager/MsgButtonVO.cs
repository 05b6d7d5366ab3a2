/*
 * Represents a button on a message, with a key and a text, linked to its message by MessageId;
 * Clone copies both strings and the link and keeps the id only when asked.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Text")]
    [EntityLocalizableKey("MsgButton")]
	public class MsgButtonVO : BEVO
	{
		public MsgButtonVO()
		{
			Id = Guid.NewGuid();
		}

		public MsgButtonVO(Guid pId)
		{
			Id = pId;
		}

		/// <summary>
		/// Declared here with its own Synchronization attribute; the constructors and Clone in this
		/// class assign to this declaration.
		/// </summary>
		[Synchronization]
		public Guid Id { get; set; }

		[Synchronization]
		public Guid MessageId { get; set; }

		[Synchronization]
		public string Key { get; set; }

		[Synchronization]
		public string Text { get; set; }

		public override AtVO Clone(bool cloneId)
		{
			MsgButtonVO obj = new MsgButtonVO();
			if (cloneId)
			{
				obj.Id = Id;
			}
			obj.MessageId = MessageId;
			obj.Key = Key;
			obj.Text = Text;
			return obj;
		}
	}
}
