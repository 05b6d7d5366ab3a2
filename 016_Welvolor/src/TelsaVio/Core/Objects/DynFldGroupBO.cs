/*
 * Wraps one dynamic field group value object, held either as a plain DynFldGroupVO or in its
 * AccessListItem form, and passes loading, saving, deleting and listing to the DynFldGroupDO and
 * DynFldItemDO singletons. Instance methods work on the wrapped _vo and fill its Items and
 * SubGroups in place. The recursive helpers build a temporary business object for each sub group
 * to walk that tree. Static list methods query once per org unit of the user and merge duplicate
 * groups, keeping the higher right. StartMonitoringDirtyOnItemsValues switches on dirty tracking
 * for each current value, and SaveDirtyItemsValues saves whatever items then report a dirty value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using DynFldGroupDO = TelsaVio.Data.Sql.DynFldGroupDO;

namespace TelsaVio.Core.Objects
{
	public class DynFldGroupBO: IBusinessObject
	{
		/// <summary>
		/// Set only through ValuesALI, and then it holds the same object as _vo; assigning Values
		/// clears it, so it is null whenever the wrapped object came in as a plain DynFldGroupVO.
		/// </summary>
		private Values.DynFldGroupVO.AccessListItem _voALI;
		private Values.DynFldGroupVO _vo = new DynFldGroupVO();

		public DynFldGroupBO()
		{
		}

		public DynFldGroupBO( DynFldGroupVO pVO )
		{
			Values = pVO;
		}

		public DynFldGroupBO( DynFldGroupVO.AccessListItem pVO )
		{
			ValuesALI = pVO;
		}

		public DynFldGroupVO Values
		{
			get { return _vo; }
			set
			{
				_vo = value;
				_voALI = null;
			}
		}

		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

		public DynFldGroupVO.AccessListItem ValuesALI
		{
			get { return _voALI; }
			set
			{
				// Both fields point at the same object, so Values and ValuesALI read the same data
				// afterwards.
				_vo = value;
				_voALI = value;
			}
		}

		public bool ensureLoaded()
		{
			// A new object has nothing stored, so it returns false without a query. An already
			// loaded one returns true without reloading. Otherwise find runs against the current
			// _vo.
			if ( _vo.IsNew ) return false;

            if (_vo.IsLoaded) return true;

			return find();
		}

		public bool find( System.Guid pId )
		{
			// Replaces the wrapped object with a fresh one that carries only the id, so unsaved
			// state in the old one is dropped before the lookup fills the new one.
			_vo = new DynFldGroupVO( pId ); return find();
		}

		public bool findIncludingDeactivated( System.Guid pId )
		{
			_vo = new DynFldGroupVO( pId );
			return findIncludingDeactivated();
		}

		public bool find()
		{
			if ( DynFldGroupDO.Instance.find( _vo ) )
				return true;

			return false;
		}

		public bool findIncludingDeactivated()
		{
			if ( DynFldGroupDO.Instance.findIncludingDeactivated( _vo ) )
				return true;

			return false;
		}

		public bool save( Values.UserVO pChangeUser )
		{
			return DynFldGroupDO.Instance.save( _vo, pChangeUser );
		}

		public static bool SyncSave( Values.DynFldGroupVO pVO )
		{
			return DynFldGroupDO.Instance.SyncSave( pVO );
		}
		public static bool SyncSave( DataRow pData )
		{
			return DynFldGroupDO.Instance.SyncSave( pData );
		}
		public bool delete( Values.UserVO pChangeUser )
		{
			return DynFldGroupDO.Instance.delete( _vo, pChangeUser );
		}

		public void loadItems()
		{
			loadItems( false, null );
		}
        
		public void loadItems( bool pLoadValues, Values.IValueObject pOwnerVO )
		{
			// Both branches overwrite Items. The value branch also uses pOwnerVO to choose whose
			// values are loaded, and the parameterless overload passes no owner and loads items
			// only.
			if ( pLoadValues )
			{
				_vo.Items = DynFldItemDO.Instance.listWithValues( _vo, pOwnerVO, false );
			}
			else
			{
				_vo.Items = DynFldItemDO.Instance.list( _vo );
			}
		}

		public static List<DynFldGroupVO> getGroupsForObject( Values.IValueObject pObjectVO, bool pLoadItems, bool pLoadValues )
		{
			return DynFldGroupDO.Instance.list( pObjectVO, pLoadItems, pLoadValues );
		}

        public static bool saveSingleValue(System.Guid pOwnerId, System.Guid pDynFldItemId, object pValue, UserVO pChangeUser, bool pChangeLog)
        {
            DynFldItemVO voItem = new DynFldItemVO(pDynFldItemId);

			// The owner is passed as an UnknownVO built from the bare id, and the save gets a null
			// type argument, unlike the overload below, which passes the item's ValueType.
			voItem.SetValue(new UnknownVO(pOwnerId), pValue, System.Guid.Empty);

			return DynFldItemDO.Instance.saveValue(voItem.Value, pChangeUser, pChangeLog, null);
        }

        public static bool saveSingleValue(DynFldItemVO pDynFldItem, UserVO pChangeUser, bool pChangeLog)
        {
            return DynFldItemDO.Instance.saveValue(pDynFldItem.Value, pChangeUser, pChangeLog, pDynFldItem.ValueType);
        }

        public static List<DynFldGroupVO.AccessListItem> listBaseGroups( UserVO pUser, IValueObject pObjectVO, bool pOverrideDatetimeValidity = false)
        {
            // Groups are fetched for each of the user's org units and merged, so a group seen
            // again is kept once with the higher Right.Right. Example: one unit gives group G
            // right 1 and another gives G right 3; the first entry is removed and the second is
            // appended, so G ends up with 3 at the end of the list. An equal or lower right keeps
            // the earlier entry.
            ArrayList orgUnits = new UserBO(pUser).getOrgUnits();

            List<DynFldGroupVO.AccessListItem> list = new List<DynFldGroupVO.AccessListItem>();
            foreach ( BEOrgUnitVO oui in orgUnits )
            {
                foreach (DynFldGroupVO.AccessListItem aliCur in DynFldGroupDO.Instance.listWithAccessCheck(pObjectVO, oui.OrgUnit.Id, System.Guid.Empty, true, 0, false, false, RightVO.Rights.FLDGROUP_READ, new RightVO(RightVO.Rights.None), pOverrideDatetimeValidity))
				{
					bool foundExists = false;
					foreach ( DynFldGroupVO.AccessListItem aliCompare in list )
					{
						if ( aliCur.Equals( aliCompare ) )
						{
							foundExists = true;
							if ( aliCur.Right.Right > aliCompare.Right.Right )
							{
								list.Remove(aliCompare);
								foundExists = false;
							}
							break;
						}
					}
					if (!foundExists)
						list.Add(aliCur);
				}
            }

            return list;
        }

        public static List<DynFldGroupVO.AccessListItem> listSubGroups( UserVO pUser, IValueObject pObjectVO, DynFldGroupVO pParentGroup, bool pWithItemsOnly )
        {
            ArrayList orgUnits = new UserBO( pUser ).getOrgUnits();

            List<DynFldGroupVO.AccessListItem> list = new List<DynFldGroupVO.AccessListItem>();
            foreach ( BEOrgUnitVO oui in orgUnits )
            {
                // Same merge as listBaseGroups, but a stronger duplicate replaces the earlier
                // entry in place, so the list order follows first appearance.
                List<DynFldGroupVO.AccessListItem> curList = listSubGroups(oui.OrgUnit, pObjectVO, pParentGroup, pWithItemsOnly);
                foreach (DynFldGroupVO.AccessListItem aliCur in curList)
                {
                    int idx = list.FindIndex(a => aliCur.Equals(a));
                    if (idx < 0)
                        list.Add(aliCur);
                    else if (aliCur.Right.Right > list[idx].Right.Right)
                        list[idx] = aliCur;
                }
            }

            return list;
        }

        public static DataSet ListWithItems(System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, string pLinkBEKey, 
            System.Nullable<System.Guid> pOrgUnitID, bool pHideDeactivated)
        {
            return DynFldGroupDO.Instance.ListWithItems(dateFrom, dateTo, pLinkBEKey, pOrgUnitID, pHideDeactivated);
        }

        public static DataSet ListWithItemsFilter(System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, string pLinkBEKey, 
            System.Nullable<System.Guid> pOrgUnitID, bool pHideDeactivated, string filter)
        {
            return DynFldGroupDO.Instance.ListWithItemsFilter(dateFrom, dateTo, pLinkBEKey, pOrgUnitID, pHideDeactivated, filter);
        }

        public static DataSet ListItemsUsedInSalesDiscounts()
        {
            return DynFldGroupDO.Instance.ListItemsUsedInSalesDiscounts();
        }

        public static DataSet ListGroupsUsedInSalesDiscounts()
        {
            return DynFldGroupDO.Instance.ListGroupsUsedInSalesDiscounts();
        }

        // This method returns and caches the values of the group's SubGroups property
        public List<DynFldGroupVO.AccessListItem> GetSubGroups( UserVO pUser, IValueObject pObjectVO, bool pWithItemsOnly)
        {
            // Once filled, the cache ignores its arguments: a later call with another user, object
            // or pWithItemsOnly returns the first list, unless SubGroups has been set back to
            // null.
            if ( _vo.SubGroups == null )
                _vo.SubGroups = listSubGroups(pUser, pObjectVO, _vo, pWithItemsOnly);

            return _vo.SubGroups;
        }

        public static List<DynFldGroupVO.AccessListItem> listSubGroups(OrgUnitVO pOrgUnit, IValueObject pObjectVO, DynFldGroupVO pParentGroup, 
                bool pWithItemsOnly)
        {
            return DynFldGroupDO.Instance.listWithAccessCheck( pObjectVO, pOrgUnit.Id, pParentGroup.Id, false, -1, false, pWithItemsOnly,
                RightVO.Rights.FLDGROUP_READ, new RightVO(RightVO.Rights.None));
        }

        // This method returns all items with dirty value - for this group only or going recursive if needed
        public ArrayList GetItemsWithDirtyValues(bool pIncludeSubGroups)
        {
            ArrayList changedItems = new ArrayList();

            // Gather changed items on the group itself
            if ( _vo.Items != null && _vo.Items.Count > 0 )
                changedItems.AddRange( _vo.Items.Where(i => i.IsValueDirty).ToArray());

            // Gather changed items on all sub groups if so directed
            if (pIncludeSubGroups && _vo.SubGroups != null && _vo.SubGroups.Count > 0)
            {
                for (int i = 0; i < _vo.SubGroups.Count; i++)
                {
                    // Each sub group gets its own business object, so the recursion reads that
                    // group's Items and cached SubGroups. A sub group whose lists were never
                    // filled contributes nothing.
                    DynFldGroupBO group = new DynFldGroupBO((DynFldGroupVO)_vo.SubGroups[i]);
                    changedItems.AddRange(group.GetItemsWithDirtyValues(true));
                }
            }
            return changedItems;
        }

        // This method gets all items with dirty value (recursive if needed as specified) and tries to save their values to the database,
        // returning the number of saved items
        public int SaveDirtyItemsValues(bool pIncludeSubGroups, UserVO pChangeUser, bool pChangeLog)
        {
            int countSaved = 0;

			ArrayList changedItems = GetItemsWithDirtyValues(pIncludeSubGroups);
            
            if(changedItems.Count == 0)
				return 0;

            // Try to save values of the changed items
            for (int i = 0; i < changedItems.Count; i++)
            {
                DynFldItemBO item = new DynFldItemBO((DynFldItemVO) changedItems[i]);
                // A failed save is not retried and does not stop the loop, so the result can be
                // lower than the number of dirty items.
                if (item.SaveValue(pChangeUser, pChangeLog))
                    countSaved++;
            }
            return countSaved;
        }

        public void StartMonitoringDirtyOnItemsValues()
        {
			setMonitorDirtyOnItemsValues(true);
        }

			// Check if pGroup is contained within the current group or any of it's sub groups
		public bool ContainsSubGroup(DynFldGroupVO.AccessListItem pGroup)
		{
			// Only SubGroups already cached at each level are searched, for example those filled
			// by GetSubGroups. No query is issued, so uncached levels count as empty.
			if ( _vo.SubGroups == null || _vo.SubGroups.Count == 0 )
				return false;

			// Matching here is by Id only, not by Equals.
			if ( _vo.SubGroups.Any(acl => acl.Id == pGroup.Id) )
				return true;

			// Look for pGroup in sub-tri
			foreach (DynFldGroupVO.AccessListItem groupALI in _vo.SubGroups)
			{
				DynFldGroupBO boSubGroup = new DynFldGroupBO(groupALI);
				if ( boSubGroup.ContainsSubGroup(pGroup) )
					return true;
			}

			return false; // pGroup wasn't found within this tree
		}

		// Remove the given item if it exists in the list of items of this group, return is the item was removed
		public bool RemoveItem(DynFldItemVO pItem)
		{
			if ( _vo.Items == null || _vo.Items.Count == 0 )
				return false;

			// Only the first item with an equal id is removed.
			for (int i = 0; i < _vo.Items.Count; i++)
			{
				if ( _vo.Items[i].IsIdEqual(pItem) )
				{
					_vo.Items.Remove(_vo.Items[i]);
					return true;
				}
			}

			return false;
		}

		private void checkALI()
		{
			if (ValuesALI == null)
				throw new System.Exception("The object has to be based on AccessListItem value object for this method to work!");
		}

		private void setMonitorDirtyOnItemsValues(bool pMonitorChanges)
		{
			// Only values that exist at this moment are flagged; items with no Value, and items
			// loaded later, are not monitored.
			if (_vo.Items != null && _vo.Items.Count > 0)
				foreach (DynFldItemVO item in _vo.Items)
					if (item.Value != null) item.Value.MonitorDirty = pMonitorChanges;
		}

        public static List<DynFldGroupVO> FindByKey(string key)
        {
            return DynFldGroupDO.Instance.FindByKey(key);
        }

        public RightVO GetRightsForGroup(UserVO pUser)
        {
            // Rights from each of the user's org units are OR-ed together, so a unit granting 0b01
            // and another granting 0b10 yield 0b11. A user with no org units gets the RightVO as
            // constructed.
            RightVO limit = new RightVO();
            ArrayList orgUnits = new UserBO(pUser).getOrgUnits();

            foreach (BEOrgUnitVO oui in orgUnits)
                limit.Right |= DynFldGroupDO.Instance.GetRightsForGroup(oui.OrgUnit, Values);

            return limit;
        }

        /// <summary>
        /// Loads all the items of the current group from the database
        /// </summary>
		public List<DynFldItemVO> GetItemsWithValues(IValueObject valuesOwner)
		{
		    // A null owner gives an empty list without a database call.
		    if (valuesOwner == null) return new List<DynFldItemVO>();

            List<DynFldItemVO> items = DynFldItemDO.Instance.listWithValues(_vo, valuesOwner, true);

            // Each item with no stored value gets a placeholder ItemValue holding null. ResetDirty
            // makes the placeholder start clean, so creating it does not by itself mark the value
            // dirty.
            foreach (DynFldItemVO item in items.Where(i => i.Value == null))
            {
                item.Value = new DynFldItemVO.ItemValue(valuesOwner, item, null, System.Guid.Empty);
                item.Value.ResetDirty();
            }

            return items;
		}

        public static List<DynFldGroupVO.AccessListItem> GetTree(UserVO user, IValueObject linkBeType)
        {
            return DynFldGroupDO.Instance.GetTree(user, linkBeType);
        }

        public static List<DynFldGroupVO.AccessListItem> GetBaseGroups(IEnumerable<DynFldGroupVO.AccessListItem> tree, bool overrideDateTimeValidity = false)
        {
            // A group passes when overrideDateTimeValidity is true, or when its ValidFrom date is
            // today or earlier and its ValidTo is either DateTime.MinValue, treated as open-ended,
            // or a date of today or later. Only date parts are compared, so a ValidTo of yesterday
            // drops the group while a ValidTo of today, at any time, keeps it.
            return tree.Where(t => overrideDateTimeValidity || t.ValidFrom.Date <= System.DateTime.Today && (t.ValidTo == System.DateTime.MinValue || t.ValidTo.Date >= System.DateTime.Today)).ToList();
        }
	}
}
