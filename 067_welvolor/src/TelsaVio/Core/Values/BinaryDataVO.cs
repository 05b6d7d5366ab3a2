/*
 * Holds one binary payload with its name, type, extension and description, and syncs under the
 * name "BinaryData". Clone gives the copy its own byte array and type object, and ToAttachmentRow
 * maps the item onto an attachment row.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class BinaryDataVO : BaseVO
	{
		public override string SyncName
		{
			get { return "BinaryData"; }
		}

		public BinaryDataVO()
		{
		}

		public BinaryDataVO(Guid pId) : base(pId)
		{
		}

		[IncludeInVOCompare]
		public byte[] Data
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		} = String.Empty;

		public BinaryDataTypeVO Type
		{
			get;
			set;
		}

		public string Extension
		{
			get;
			set;
		} = String.Empty;

		public string Description
		{
			get;
			set;
		} = String.Empty;

		public BinaryDataVO Clone()
		{
			var v = new BinaryDataVO();
			base.Clone(v);
			if (Data != null)
			{
				// Array Clone makes a new array holding the same bytes, so changing the copy's
				// bytes leaves the original alone; a null Data stays null in the copy.
				v.Data = (byte[])this.Data.Clone();
			}
			v.Name = this.Name;
			if (this.Type != null)
			{
				v.Type = this.Type.Clone();
			}
			v.Extension = this.Extension;
			v.Description = this.Description;
			return v;
		}

		public welvolor.dalnetix.Core.Values.AttachmentRow ToAttachmentRow()
		{
			// The same Id fills both BinaryDataId and AttachmentId and Name becomes FilePath;
			// Data, Type, Extension and Description are not carried over.
			return new welvolor.dalnetix.Core.Values.AttachmentRow
			{
				BinaryDataId = Id,
				AttachmentId = Id,
				FilePath = Name,
				ChangeDate = ChangedDate,
				IsNew = IsNew
			};
		}
	}
}
