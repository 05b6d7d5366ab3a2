using System;
using Dalnetix.Core.Domain;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   OrgUnitTree is hierarchical structure relation between parent and child
	///   OrgUnitTree inherited from the 'BusinessEntity' type.
	/// </summary>
	[Serializable]
	public class OrgUnitTree : BusinessEntity
	{
		#region Constructors

		/// <summary>
		/// The constructor stamps the entity with type number 102; every OrgUnitTree created this
		/// way carries that number before any property is set.
		/// </summary>
		public OrgUnitTree()
		{
			BeTypeNumber = 102;
		}

		#endregion

		#region Properties



		/// <summary>
		/// Typovo pro vsechny OrgUnity v ramci stromove struktury kod:
		///     all children: OrgUnitTree.Root = OrgUnit1(first parent=root), OrgUnitTree.Child = OrgUnit1.Child, OrgUnitTree.Parent = OrgUnit2
		///     first parent: OrgUnitTree.Root = OrgUnit1(first parent=root), OrgUnitTree.Child = OrgUnit1.Child, OrgUnitTree.Parent = OrgUnit2=OrgUnit1
		/// </summary>
		public virtual OrgUnit Root { get; set; }

		/// <summary>
		/// Child and Parent are separate from Root, so one row can link a unit both to its direct
		/// parent and to the top of its tree.
		/// </summary>
		public virtual OrgUnit Child { get; set; }

		public virtual OrgUnit Parent { get; set; }
		#endregion
	}
}
