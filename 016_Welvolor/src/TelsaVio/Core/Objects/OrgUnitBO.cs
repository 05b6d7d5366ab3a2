using System;
using System.Collections;
using System.Data;
using System.Linq;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using System.Collections.Generic;

using System.Transactions;

namespace TelsaVio.Core.Objects
{
	/// <summary>
	/// Class <c>OrgUnitBO</c> used to cover OrgUnit case
	/// </summary>
	public class OrgUnitBO : IBusinessObject
	{
		/// <summary>
		/// Initialised here so the parameterless constructor still leaves a usable, empty value
		/// object.
		/// </summary>
		private OrgUnitVO _vo = new OrgUnitVO();
		public OrgUnitBO()
		{
		    
		}
	    public OrgUnitBO(OrgUnitVO pVO)
	    {
	        // A null argument falls back to an empty OrgUnitVO, so Values is non-null unless the
	        // setter assigns null.
	        _vo = pVO ?? (new OrgUnitVO());
	    }
	    public OrgUnitVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}
	    public IValueObject ValuesVO
        {
            get { return _vo; }
        }
	    /// <summary>
		/// getList - gets list of OrganisationUnit
		/// </summary>
		/// <param name="pOrgUnitType"></param>
		/// <returns></returns>
		public static ArrayList getList(OrgUnitVO.OrgUnitType pOrgUnitType)
	    {
	        // Adapter wraps the returned list instead of copying it, so changes to the ArrayList
	        // show up in the data layer's list.
	        return ArrayList.Adapter(OrgUnitDO.Instance.List(pOrgUnitType));
	    }

        /// <summary>Get all OrganisationUnits in the next organisation tree level. Root OrgUnit is metagroup element</summary>
        /// <param name="pShowInactive">Include inactive OrganisationUnits</param>
        public ArrayList getChildOrgUnits(bool pShowInactive = false) 
        {
            //if deactivated units should be included get all children from DB
            if (pShowInactive)
            {
                // Only this branch reads the database; the static list used below holds active
                // units only, so inactive children would be missed there.
                return OrgUnitDO.Instance.getChildOrgUnits(Values.Id, true);
            }

            // else get children from StaticList. It contains only active units
            return new ArrayList(StaticLists.OrgUnitSL.Instance.Tree
                .Where(tree => tree.Parent != null && tree.Parent.Id == Values.Id) // Get all OrganisationUnits in the next level 
                .Select(tree => tree.Child) // select only Child. Other elements in binary tree node are not needed
                .ToArray());
        }

        /// <summary>
        /// getReltedItems - gets list of relatedItems
        /// </summary>
        /// <returns></returns>
        public ArrayList getRelatedItems(bool pShowInactive = false)
        {
            return OrgUnitDO.Instance.getRelatedItems(Values.Id, pShowInactive);
        }

        public List<BEOrgUnitVO> getRelatedItemsList(bool pShowInactive)
        {
            return OrgUnitDO.Instance.getRelatedItemsList(Values.Id, pShowInactive);
        }
        
        /// <summary>
        /// getListForRelatedItem - gets List of OrgUnit for RelatedItem
        /// </summary>
        /// <param name="pRelatedItemVO"></param>
        /// <returns></returns>
        public static List<BEOrgUnitVO> getListForRelatedItem(IValueObject pRelatedItemVO)
        {
            // Relation types from the data layer carry only an Id; each is swapped for the cached
            // instance, and entries without a type stay null.
            var guList = OrgUnitDO.Instance.getListForRelatedItem(pRelatedItemVO);
            foreach (BEOrgUnitVO guIter in guList)
            {
                if (guIter.RelType != null)
                    guIter.RelType = RelTypeSL.Instance.getItemById(guIter.RelType.Id);
            }
            return guList;
        }

        /// <summary>
        /// Returns a list with all users who are assigned to an orgUnit and the orgUnit is assigned with only one user
        /// </summary>
        /// <returns></returns>
        public static List<BEOrgUnitUserVO> listUsersWithOrgUnits()
        {
            return OrgUnitDO.Instance.listUsersWithOrgUnits();
        }

        /// <summary>
        /// Returns a list with all OrgUnits assigned to an user with the current date between the validity period of the history relation
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static List<BEOrgUnitUserVO> listOrgUnitsForUserWithHistory(Guid userId)
        {
            return OrgUnitDO.Instance.listOrgUnitsForUserWithHistory(userId);
        }

        /// <summary>
        /// mapListToString - used to map List to String
        /// </summary>
        /// <param name="pOrgUnitList"></param>
        /// <returns></returns>
        public static String mapListToString(ArrayList pOrgUnitList)
        {
            String toReturn = "";
            // Every element must be an OrgUnitVO or the loop throws an InvalidCastException.
            foreach (OrgUnitVO curOrgUnit in pOrgUnitList)
            {
                // The separator is added only once text exists, so units A, B and C give "A; B; C"
                // and an empty list gives "". A unit with an empty name at the front adds no
                // separator before the next one.
                toReturn += (toReturn.Equals("") ? "" : "; ") + curOrgUnit.OrgUnitName;
            }
            return toReturn;
        }

        /// <summary>
        /// mapListIdsToArray - used to map List of Ids to Array
        /// </summary>
        /// <param name="pOrgUnitList"></param>
        /// <returns></returns>
        public static Guid[] mapListIdsToArray(ArrayList pOrgUnitList)
        {
            // The array is sized from Count and filled in enumeration order, so a list of three
            // units gives three Ids in the same positions.
            var toReturn = new Guid[pOrgUnitList.Count];
            int i = 0;
            foreach (OrgUnitVO curOrgUnit in pOrgUnitList)
            {
                toReturn[i] = curOrgUnit.Id;
                ++i;
            }
            return toReturn;
        }
        /// <summary>
        /// getBUbyUser - gets BU by User
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public ArrayList getBUbyUser(Guid userId)
        {
            return OrgUnitDO.Instance.getBUbyUser(userId);
        }

        public static OrgUnitVO findLineForUserAndDate(Guid userId, DateTime date)
        {
            return OrgUnitDO.Instance.findLineForUserAndDate(userId, date);
        }

        public bool find(OrgUnitVO pVO, bool pIncludeDeactivated)
        {
            // Chooses between two data-layer lookups; the result shows whether pVO was found.
            if (pIncludeDeactivated)
            {
                return OrgUnitDO.Instance.findIncludingDeactivated(pVO);
            }
            else
            {
                return OrgUnitDO.Instance.find(pVO);
            }
        }
        /// <summary>
        /// getLastBUbyUser - gets last BU by user
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public ArrayList getLastBUbyUser(Guid userId)
        {
            return OrgUnitDO.Instance.getLastBUbyUser(userId);
        }
        /// <summary>
        /// getOrgUnitTreeList - gets OrgUnits tree list
        /// </summary>
        /// <returns></returns>
        public static List<OrgUnitTreeVO> getOrgUnitTreeList()
        {
            return getOrgUnitTreeList(false, false);
        }
        /// <summary>
        /// getOrgUnitTreeList - gets OrgUnits tree list with populated parent and root based on parameter
        /// </summary>
        /// <param name="pPopulateParent">parent parameter (true/false)</param>
        /// <param name="pPopulateRoot">root parameter (true/false)</param>
        /// <returns></returns>
        public static List<OrgUnitTreeVO> getOrgUnitTreeList(bool pPopulateParent, bool pPopulateRoot)
        {
            // The tree list is loaded fresh from the database, but parent and root are replaced
            // with cached units only when asked, so a request without those flags leaves them as
            // the data layer returned them.
            var treeList = OrgUnitDO.Instance.GetOrgUnitTreeList();
            foreach (OrgUnitTreeVO curVo in treeList)
            {
                if (pPopulateParent && curVo.Parent != null)
                {
                    // If the cache has no unit with this Id, the parent becomes whatever the cache
                    // returns for a missing Id.
                    curVo.Parent = OrgUnitSL.Instance.getUnitById(curVo.Parent.Id);
                }
                if (pPopulateRoot && curVo.Root != null)
                {
                    curVo.Root = OrgUnitSL.Instance.getUnitById(curVo.Root.Id);
                }
            }
            return treeList;
        }
        /// <summary>
        /// getOrgUnitTree - gets Tree by OrgUnit ID
        /// </summary>
        /// <param name="pOrgUnitID"></param>
        /// <param name="pPopulateParent"></param>
        /// <returns></returns>
        public static OrgUnitTreeVO getOrgUnitTree(Guid pOrgUnitID, bool pPopulateParent)
        {
            // Searches the cached tree only, so inactive units are not found; pPopulateParent has
            // no effect here.
            return OrgUnitSL.Instance.Tree
                .FirstOrDefault(tree => tree.Child.Id == pOrgUnitID);
        }
        /// <summary>
        /// getOrgUnitTreeWithDeactivated - gets whole Organization tree including deactivated OrgUnits
        /// </summary>
        /// <returns></returns>
        public static DataSet getOrgUnitTreeWithDeactivated()
        {
            return OrgUnitDO.Instance.getOrgUnitTreeWithDeactivated();
        }
        /// <summary>
        /// GetParentOrgUnit - gets parent OrgUnits by OrgUnit value passed
        /// </summary>
        /// <param name="pVo"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static OrgUnitVO GetParentOrgUnit(OrgUnitVO pVo)
        {
            // Null is rejected up front because pVo.Id is read inside the query.
            if (pVo == null)
            {
                throw new ArgumentNullException();
            }
            // A unit with no tree node, or a root node whose parent is null, yields null.
            return OrgUnitSL.Instance.Tree
                .Where(tree => tree.Child.Id == pVo.Id) // first get right TreeNode
                .Select(tree => tree.Parent) // then select Parent. It will be just one element
                .FirstOrDefault(); // finally FirstOrDefault to get only Parent object
        }
        /// <summary>
        /// getOrgUnitTypesList - gets OrgUnits type list
        /// </summary>
        /// <returns>List OrgUnitTypeVO</returns>
        public static List<OrgUnitTypeVO> getOrgUnitTypesList()
        {
            return OrgUnitDO.Instance.getOrgUnitTypesList();
        }

        public static void deleteTargetGroupAssignment(TargetGroupAssignmentVO tgAssignment, UserVO pChangeUser)
        {
           OrgUnitDO.Instance.deleteTargetGroupAssignment(tgAssignment, pChangeUser);
        }

        public List<TargetGroupAssignmentVO> listTargetGroupAssignments()
        {
            return OrgUnitDO.Instance.listTargetGroupAssignments(Values);
        }
        /// <summary>
        /// Lists the target group asignments where the assigned object is an OrgUnit
        /// </summary>
        /// <returns></returns>
        public static List<TargetGroupAssignmentVO> listAllTargetGroupAssignments()
        {
            return OrgUnitDO.Instance.listTargetGroupAssignments();
        }

        public static Guid saveTargetGroupAssignment(TargetGroupAssignmentVO targetGroupAssignment, UserVO pChangeUser)
        {
            return OrgUnitDO.Instance.saveTargetGroupAssignment(targetGroupAssignment, pChangeUser);
        }

        /// <summary>
        /// List - get list of OrgUnits
        /// </summary>
        /// <param name="beOrgUnitList"></param>
        /// <returns></returns>
        public static List<OrgUnitVO> List(ArrayList beOrgUnitList)
        {
            var toReturn = new List<OrgUnitVO>();
            // Every element must be a BEOrgUnitVO. Duplicates are removed by OrgUnit Id and the
            // first occurrence is kept, so assignments to units X, Y and X give X and Y. Each
            // Exists call scans the whole result, so the cost grows with the square of the list
            // size.
            foreach (BEOrgUnitVO curOn in beOrgUnitList)
            {
                // The loop variable is copied into a local before the lambda captures it.
                BEOrgUnitVO unit = curOn;
                if (!toReturn.Exists(o => o.Id == unit.OrgUnit.Id))
                {
                    toReturn.Add(curOn.OrgUnit);
                }
            }
            return toReturn;
        }
        /// <summary>
        /// GetAllOrgs - gets all OrgUnits by OrgUnit passed
        /// </summary>
        /// <param name="org"></param>
        /// <returns></returns>
        public static List<OrgUnitVO> GetAllOrgs(OrgUnitVO org)
        {
            // The starting unit comes first, followed by each child's subtree in depth-first
            // order. The walk uses the cached active tree, so inactive branches are skipped, and a
            // cycle in the tree would recurse until the stack overflows.
            var toReturn = new List<OrgUnitVO> { org };
            foreach (var item in StaticLists.OrgUnitSL.Instance.Tree.Where(tree => tree.Parent != null && tree.Parent.Id == org.Id)) {
                toReturn.AddRange(GetAllOrgs(item.Child));
            }
            return toReturn;
        }
        /// <summary>
        /// List - gets list of OrgUnits based on OrgUnit Type
        /// </summary>
        /// <returns></returns>
        public static List<OrgUnitVO> List()
        {
            // OrgUnitType.NotSpecified is the value passed for a list that is not limited to one type.
            return OrgUnitDO.Instance.List(OrgUnitVO.OrgUnitType.NotSpecified);
        }
        /// <summary>
        /// ListWithDeactivated - gets List of Organization with deactivated OrgUnits included
        /// </summary>
        public static List<OrgUnitVO> ListWithDeactivated()
        {
            return OrgUnitDO.Instance.ListWithDeactivated();
        }
        /// <summary>
        /// ListAssignments - gets all available assignments
        /// </summary>
        /// <returns></returns>
        public static List<BEOrgUnitVO> ListAssignments()
        {
            return OrgUnitDO.Instance.ListAssignments();
        }
	}
}
