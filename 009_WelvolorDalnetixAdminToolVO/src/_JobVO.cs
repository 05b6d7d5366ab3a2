/*
 * Abstract serializable base for a job record. Besides a virtual Id over a protected field, it
 * carries auto-properties for the person the job is for, its schedule, start and finish times and
 * success, file and zip sizes, status and priority, client Ids, sync settings, file location,
 * install options and log, and a download code with its expiry.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _JobVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		#endregion

		#region Constructors
		public _JobVO()
		{
		}
		public _JobVO(System.Nullable<Int32> pId)
		{
			this._Id = pId;
		}
		#endregion

		#region Properties
		public virtual System.Nullable<Int32> Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				this._Id = value;
			}
		}
		public virtual System.Nullable<Guid> PersonForID_0010 { get; set; }
		public virtual String PersonForName { get; set; }
		public virtual String PersonForOrgUnit { get; set; }
		public virtual System.Nullable<Guid> PersonForID_0090 { get; set; }
		public virtual String PersonForLogin { get; set; }
		public virtual System.Nullable<DateTime> Schedule { get; set; }
		public virtual System.Nullable<DateTime> Started { get; set; }
		public virtual System.Nullable<DateTime> Finished { get; set; }
		public virtual System.Nullable<Boolean> Successful { get; set; }
		/// <summary>
		/// FileSize and ZipFileSize are nullable 64-bit values, so sizes beyond the Int32 range fit
		/// and an unknown size is null rather than 0.
		/// </summary>
		public virtual System.Nullable<Int64> FileSize { get; set; }
		public virtual JobStatusVO JobStatus { get; set; }
		public virtual System.Nullable<Int32> Priority { get; set; }
		public virtual String PersonForTypeName { get; set; }
		public virtual System.Nullable<Guid> NewClientId { get; set; }
		public virtual System.Nullable<Guid> CurrentClientId { get; set; }
		/// <summary>
		/// Generator is the only member here that is not virtual.
		/// </summary>
		public string Generator { get; set; }
		public virtual System.Nullable<Int64> ZipFileSize { get; set; }
		public virtual System.Nullable<Int64> SyncProfileId { get; set; }
		public virtual System.Nullable<Boolean> GenerateInstallDVD { get; set; }
		public virtual System.Nullable<DateTime> SD_SyncFrom { get; set; }
		public virtual String ZipPWDHash { get; set; }
		public virtual String Filename { get; set; }
		public virtual String FilePath { get; set; }
		/// <summary>
		/// FileDeleted, Silent and NoGUI are plain bools, so they default to false rather than
		/// null.
		/// </summary>
		public virtual Boolean FileDeleted { get; set; }
		public virtual String InstallChain { get; set; }
		public virtual Boolean Silent { get; set; }
		public virtual Boolean NoGUI { get; set; }
		public virtual System.Nullable<DateTime> InstallTime { get; set; }
		public virtual String InstallOperator { get; set; }
		/// <summary>
		/// The array reference is stored and returned as given by the auto-property.
		/// </summary>
		public virtual byte[] InstallLog { get; set; }
		public virtual String DownloadCode { get; set; }
		public virtual System.Nullable<DateTime> CodeExpires { get; set; }
		#endregion
	}
}
