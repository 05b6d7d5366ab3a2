/*
 * Holds a background photo as binary data. It adds a file-name view of Name, a readable size text
 * derived from the byte count, and AT-suffixed aliases for the change audit fields. Size is
 * computed on first read and cached in _size.
 */
using System;
using System.IO;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	/// <summary>
	/// BackgroundPhotoVO
	/// </summary>
	[Serializable]
	public class BackgroundPhotoVO : BinaryDataVO
	{
		/// <summary>
		/// Cached size text. Once it is non-empty it is returned as is, even if Data changes later,
		/// until Size is assigned again.
		/// </summary>
		private string _size;

		private static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB" };

		public BackgroundPhotoVO()
		{
			Id = Guid.NewGuid();
		}

		public BackgroundPhotoVO(Guid pId)
		{
			Id = pId;
		}

		public string PhotoName
		{
			get
			{
				return Path.GetFileName(Name);
			}
			set
			{
				if (!string.IsNullOrEmpty(Name))
				{
					// Replaces the last occurrence of the current file-name part, so "img/a.jpg"
					// set to "b.png" becomes "img/b.png". An empty Name is left unchanged.
					var index = Name.LastIndexOf(PhotoName);
					Name = Name.Remove(index, PhotoName.Length).Insert(index, value);
				}
			}
		}

		public string Size
		{
			get
			{
				if (!string.IsNullOrEmpty(_size))
				{
					return _size;
				}

				var c = 0;
				var s = 0;
				if (Data.Length > 0)
				{
					// identify the size suffix
					double bytes = Data.Length;
					s = (int)Math.Log(bytes, 1024);
					// Shifting right by 10 bits per unit divides by 1024 per step and truncates.
					// For 1,500,000 bytes, s is 2 and 1,500,000 >> 20 is 1, giving "1 MB". Empty
					// Data keeps both at zero, giving "0 bytes".
					c = Data.Length >> (s * 10);
				}

				// build result
				_size = string.Format("{0} {1}", c, SizeSuffixes[s]);

				return _size;
			}
			set { _size = value; }
		}

		#region AT

		public DateTime? ChangeDateAT
		{
			get { return ChangeDate; }
			set { ChangeDate = value; }
		}

		public string ChangeUserAT
		{
			get { return ChangeUser; }
			set { ChangeUser = value; }
		}

		#endregion

		public override AtVO Clone(bool pCloneId)
		{
			var result = pCloneId ? new BackgroundPhotoVO(Id) : new BackgroundPhotoVO();
			result.Data = Data;
			result.Name = Name;
			result.FileTypeId = FileTypeId;
			result.Filext = Filext;
			result.Description = Description;
			result.ValidFrom = ValidFrom;
			result.ValidTo = ValidTo;

			return result;
		}
	}
}
