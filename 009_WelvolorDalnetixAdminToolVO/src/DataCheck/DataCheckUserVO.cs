/*
 * A plain record naming one user on one client, with the name, login, person type and org unit to
 * show in data-check lists. It has no behaviour and, unlike the VO classes beside it, no base
 * class or serialization attributes.
 */
using System;

using System.Xml.Serialization;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	/// <summary>
	/// Summary description for DataCheckUser
	/// </summary>
	public class DataCheckUserVO
	{
		public System.Guid ClientId { get; set; }
		public System.Guid UserId { get; set; }
		public string Name { get; set; }
		public string Login { get; set; }
		public string PersonType { get; set; }
		public string OrgUnit { get; set; }
	}
}
