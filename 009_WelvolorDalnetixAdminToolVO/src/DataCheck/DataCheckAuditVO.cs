/*
 * A flat record of audit data for one data check on one client. It holds who ran the check (name,
 * login, person type, org unit, user and client ids), the check's status, script, result and diff
 * count. It also holds five package groups (check, custom, fix, auto-custom, auto-fix), each with
 * an optional id, number, generated/downloaded/confirmed dates and a status. It has no behaviour
 * and no base class.
 */
using System;

using System.Xml.Serialization;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	/// <summary>
	/// Summary description for DataCheck (Auditing)
	/// </summary>
	[Serializable()]
	public class DataCheckAuditVO
	{
		public String Name { get; set; }
		public String UserName { get; set; }
		public String PersonType { get; set; }
		public String OrgUnit { get; set; }
		public Guid UserId { get; set; }
		public Guid ClientId { get; set; }

		public string Status { get; set; }
		public string Script { get; set; }
		public DateTime? ClientDate { get; set; }
		public DateTime? ResultDate { get; set; }
		public string ResultStatus { get; set; }
		/// <summary>
		/// Diffs and DiffsCount are set independently; nothing here keeps the count in step with
		/// the text.
		/// </summary>
		public string Diffs { get; set; }
		public int DiffsCount { get; set; }
		public int PkgNo { get; set; }
		public string PkgStatus { get; set; }
		public Guid MainPackageId { get; set; }
		/// <summary>
		/// Unlike the package dates, Created is not nullable, so an unset value reads as the
		/// DateTime default rather than null.
		/// </summary>
		public DateTime Created { get; set; }
		public int ExtraDataId { get; set; }

		/// <summary>
		/// Each package group below repeats the same six fields, and all of them are nullable, so a
		/// package that was never produced can be left null across its whole group.
		/// </summary>
		public Guid? CheckPackageId { get; set; }
		public int? CheckPackageNo { get; set; }
		public DateTime? CheckPkgGenerated { get; set; }
		public DateTime? CheckPkgDownloaded { get; set; }
		public DateTime? CheckPkgConfirmed { get; set; }
		public string CheckPkgStatus { get; set; }

		public Guid? CustomPackageId { get; set; }
		public int? CustomPackageNo { get; set; }
		public DateTime? CustomPkgGenerated { get; set; }
		public DateTime? CustomPkgDownloaded { get; set; }
		public DateTime? CustomPkgConfirmed { get; set; }
		public string CustomPkgStatus { get; set; }

		public Guid? FixPackageId { get; set; }
		public int? FixPackageNo { get; set; }
		public DateTime? FixPkgGenerated { get; set; }
		public DateTime? FixPkgDownloaded { get; set; }
		public DateTime? FixPkgConfirmed { get; set; }
		public string FixPkgStatus { get; set; }

		public Guid? AutoCustomPackageId { get; set; }
		public int? AutoCustomPackageNo { get; set; }
		public DateTime? AutoCustomPkgGenerated { get; set; }
		public DateTime? AutoCustomPkgDownloaded { get; set; }
		public DateTime? AutoCustomPkgConfirmed { get; set; }
		public string AutoCustomPkgStatus { get; set; }

		public Guid? AutoFixPackageId { get; set; }
		public int? AutoFixPackageNo { get; set; }
		public DateTime? AutoFixPkgGenerated { get; set; }
		public DateTime? AutoFixPkgDownloaded { get; set; }
		public DateTime? AutoFixPkgConfirmed { get; set; }
		public string AutoFixPkgStatus { get; set; }

	}
}
