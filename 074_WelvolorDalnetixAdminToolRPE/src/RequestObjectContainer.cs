/*
 * Works out whether an object may be edited or deleted, and gives callers the pending-request view
 * of entities. It merges modified and new objects from pending requests into lists or single
 * items. Request lookups go through RequestStaticLists. Batch status keys come from StaticLists.
 * Every merge path first drops requests whose batch has reached APPLICATION_LIVE_OK, and then
 * replaces, drops or appends objects by matching each request's ReferenceEntityId against the
 * object's Guid id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.RPE.Data;
using Welvolor.Dalnetix.AdminTool.RPE.Providers;
using Welvolor.Dalnetix.AdminTool.RPE.Configuration;
using Welvolor.Dalnetix.AdminTool.RPE.Util;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	public static class RequestObjectContainer
	{
		/// <summary>
		/// With no request for the object, returns the default info, which allows both edit and
		/// delete. Otherwise the batch status decides. For example, another user's request in a
		/// batch whose status is UNLOCKED returns edit and delete disallowed, with a message naming
		/// the request's ChangeUser.
		/// </summary>
		public static RequestObjectEditInfo GetObjectEditInfo(Type objectType, Object objectId)
		{
			RequestObjectInfo roi = RequestStaticLists.Instance.GetObjectInfo(objectType, objectId);
			if (roi == null)
			{
				return new RequestObjectEditInfo();
			}

			// A request that is not assigned to any batch is handled the same way as one whose
			// batch is UNLOCKED.
			String batchStatus = "UNLOCKED";
			if (roi.Batch != null)
			{
				batchStatus = StaticLists.Instance.GetBatchStatusById(roi.Batch.BatchStatusId).Key;
			}

			switch (batchStatus)
			{
				case "UNLOCKED":
					if(haveAccess(roi))
					{
						return createInfoEditable(roi);
					}
					return createInfoNotEditable(roi);

				// In Test run mode the request counts as already applied, so the default info is
				// returned; in other run modes the batch still blocks editing.
				case "APPLICATION_TEST_OK":
					if (RuntimeConfig.ApplicationRunMode == ApplicationRunModes.Test)
						return new RequestObjectEditInfo();
					return createInfoInBatch(roi);

				case "APPLICATION_LIVE_OK":
					return new RequestObjectEditInfo();

				// Every status not named above, such as LOCKED or any FAIL or VALIDATION status,
				// blocks both edit and delete with the batch-name message.
				default:
					return createInfoInBatch(roi);
			}
		}

		/// <summary>
		/// Access is granted to the user whose id matches the request row's UserId, or to any super
		/// admin.
		/// </summary>
		private static Boolean haveAccess(RequestObjectInfo roi)
		{
			Int32? requestUserId = roi.RequestRow.UserId;
			Int32 currentUserId = UserIdentity.GetUserId().Value;

			return (requestUserId == currentUserId) || UserIdentity.IsCurrentUserSuperAdmin();
		}

		/// <summary>
		/// Edit stays allowed here; delete is refused only when the request is in a batch, for
		/// example an UNLOCKED batch.
		/// </summary>
		private static RequestObjectEditInfo createInfoEditable(RequestObjectInfo roi)
		{
			return new RequestObjectEditInfo(roi.RequestRow.RequestId,
				roi.Request.RequestChangeType, roi.Batch != null, roi.RequestRow.CreateDate);
		}

		private static RequestObjectEditInfo createInfoNotEditable(RequestObjectInfo roi)
		{
			return new RequestObjectEditInfo(roi.RequestRow.RequestId,
				roi.Request.RequestChangeType, 
				String.Format(SR.This_item_is_managed_in_request_created_by_user_format, 
				roi.RequestRow.ChangeUser),
				roi.RequestRow.CreateDate);
		}

		private static RequestObjectEditInfo createInfoInBatch(RequestObjectInfo roi)
		{
			return new RequestObjectEditInfo(roi.RequestRow.RequestId, roi.Request.RequestChangeType,
				String.Format(SR.This_item_is_managed_in_batch_format, roi.Batch.Name), roi.RequestRow.CreateDate);
		}

		public static RequestObjectInfo GetChangedObject(Type type, Guid id)
		{
			return RequestStaticLists.Instance.GetChangedObject(type, id);
		}

		/// <summary>
		/// Keeps requests with no batch, and requests whose batch status key is anything but
		/// APPLICATION_LIVE_OK.
		/// </summary>
		public static List<RequestObjectInfo> GetAllChangedObjects(Type type)
		{
			var result = new List<RequestObjectInfo>();
			foreach (RequestObjectInfo rInfo in RequestStaticLists.Instance.GetAllChangedObjects(type))
			{
				if (rInfo.Batch == null)
					result.Add(rInfo);
				else if (StaticLists.Instance.GetBatchStatusById(rInfo.Batch.BatchStatusId).Key != "APPLICATION_LIVE_OK")
					result.Add(rInfo);
			}
			return result;
		}

		/// <summary>
		/// Applies the same live-batch filter as the typed overload, but to the country-wide set of
		/// changed objects.
		/// </summary>
		public static List<RequestObjectInfo> GetAllChangedObjects()
		{
			var result = new List<RequestObjectInfo>();
			foreach (RequestObjectInfo rInfo in RequestStaticLists.Instance.GetAllCountryChangedObjects())
			{
				if (rInfo.Batch == null)
					result.Add(rInfo);
				else if (StaticLists.Instance.GetBatchStatusById(rInfo.Batch.BatchStatusId).Key != "APPLICATION_LIVE_OK")
					result.Add(rInfo);
			}
			return result;
		}
		
		/// <summary>
		/// Builds a new list in three steps. Each item is replaced by its Update request's object,
		/// dropped if a request of any other type matches it, or kept as it is. Objects from New
		/// requests are then appended. The optional filter and sort run last, over the merged list.
		/// A null list is treated as empty.
		/// </summary>
		public static List<T> ApplyChangesToList<T>(this IEnumerable<T> list, Predicate<T> pFilterDelegate = null,
			IComparer<T> comparer = null)
		{
			if (list == null)
				list = new List<T>();

			var craetedList = new List<T>();

			List<RequestObjectInfo> rInfoList =
				RequestObjectContainer.GetAllChangedObjects(typeof(T));

			foreach (var item in list)
			{
				object entityId = RpeUtil.GetObjectId(item, true);
				bool overidden = false;

				// Only the first request whose ReferenceEntityId equals the item's id is used.
				RequestObjectInfo rInfo =
					rInfoList.Find(r => (Guid)r.RequestRow.ReferenceEntityId == (Guid)entityId);

				if (rInfo != null)
				{
					overidden = true;
					if (rInfo.Request.RequestChangeType == RequestChangeType.Update)
					{
						// Before the modified object replaces the item, properties marked with
						// RPEOverrideAttribute are copied onto it from the current item.
						ApplyOverriddenProperties((T) rInfo.Request.ModifiedObject, item);
						craetedList.Add((T) rInfo.Request.ModifiedObject);
					}
				}

				if (!overidden)
					craetedList.Add(item);
			}

			// New requests have no item in the source list to match, so their objects are appended
			// after all existing items.
			foreach (RequestObjectInfo rInfo in rInfoList)
			{
				if (rInfo.Request.RequestChangeType == RequestChangeType.New)
				{
					craetedList.Add((T)rInfo.Request.ModifiedObject);
				}
			}

			if (pFilterDelegate != null)
				craetedList = craetedList.FindAll(pFilterDelegate); //find by filter

			if (comparer != null)
				craetedList.Sort(comparer); //sorting

			return craetedList;
		}

		//--------------------------------------------------------------------------------

		/// <summary>
		/// Returns the request items of the given entity element that belong to pending requests.
		/// </summary>
		public static RequestItemRowCollection GetRequestRowItems(int AppEntityElementId)
		{
			var rows = RequestData.RequestItemListByAppEntityElementId(AppEntityElementId);

			var requestInfos = GetAllChangedObjects();

			// A set of request ids from the pending (non-live) requests lets each row be checked
			// against that set directly.
			ISet<int> allRequestIds = new HashSet<int>();
			foreach (RequestObjectInfo roi in requestInfos)
				allRequestIds.Add(roi.RequestRow.RequestId);

			var result = new RequestItemRowCollection();
			foreach (RequestItemRow row in rows)
				if (allRequestIds.Contains(row.RequestId))
					result.Add(row);
			return result;
		}
		//--------------------------------------------------------------------------------
		public static List<T> ApplyChangesFromRequestItems<T>(this IEnumerable<T> list,
	Predicate<T> pFilterDelegate = null, IComparer<T> comparer = null)
		{
			if (list == null)
				list = new List<T>();

			var craetedList = new List<T>();
			// Works like ApplyChangesToList, but over request item rows. MODIFIED rows replace
			// matching items when their change type is Update. ORIGINAL rows with change type New
			// are appended.
			var rows = GetRequestRowItems(MetadataStaticLists.Instance.GetAppEntityElementByObjectType(typeof(T)).AppEntityElementId);
			foreach (RequestItemRow rir in rows)
			{
				// ObjectType is set before the row's object is loaded, so the load receives a row
				// that already carries T.
				rir.ObjectType = typeof(T);
				rir.Object = RequestData.GetObjectForRequestItem(rir);
			}

			foreach (var item in list)
			{
				var entityId = RpeUtil.GetObjectId(item, true).Value;
				RequestItemRow req = null;
				foreach (var rirModified in rows.Where(rir => rir.DataVersion == "MODIFIED"))
				{
					if ((Guid)rirModified.ReferenceEntityId == entityId)
					{
						req = rirModified;
						break;
					}
				}

				// An item matched by a MODIFIED row whose change type is not Update is left out of
				// the result.
				if (req != null)
				{
					if (StaticLists.Instance.GetChangeTypeById(req.ChangeTypeId).Type.Value == RequestChangeType.Update)
					{
						craetedList.Add((T)req.Object);
					}
				}
				else
					craetedList.Add(item);
			}

			foreach (RequestItemRow required in rows.Where(rir => rir.DataVersion == "ORIGINAL"))
			{
				if (StaticLists.Instance.GetChangeTypeById(required.ChangeTypeId).Type.Value == RequestChangeType.New)
				{
					craetedList.Add((T)required.Object);
				}
			}

			return craetedList;
		}
		//--------------------------------------------------------------------------------

		private static void ApplyOverriddenProperties<T>(T modifiedObject, T overridingObject)
		{
			// Writes each public property marked with RPEOverrideAttribute from overridingObject
			// onto modifiedObject, so those properties keep the values of the current item.
			foreach (var propInfo in typeof(T).GetProperties())
			{
				if (propInfo.GetCustomAttributes(typeof(RPEOverrideAttribute), false).Length > 0)
				{
					Object value = propInfo.GetValue(overridingObject, null);
					propInfo.SetValue(modifiedObject, value, null);
				}
			}
		}

		/// <summary>
		/// Returns given object or its modified version if the object id
		/// (it must have attribute AutoIdAttribute assigned) matches with some Request item.
		/// </summary>
		public static T ApplyChangesToItem<T>(this T item)
			where T : class
		{
			Boolean dummy;
			return ApplyChangesToItem(item, out dummy);
		}

		/// <summary>
		/// Returns given object or its modified version if the given id
		/// matches with some Request item.
		/// </summary>
		public static T ApplyChangesToItem<T>(T item, Guid pId)
			where T : class
		{
			Boolean dummy;
			return ApplyChangesToItem(item, pId, out dummy);
		}

		/// <summary>
		/// Returns given object or its modified version if the object id
		/// (it must have attribute AutoIdAttribute assigned) matches with some Request item.
		/// </summary>
		/// <param name="pFound"> Indicating if some change was found. </param>
		public static T ApplyChangesToItem<T>(T item, out Boolean pFound)
			where T : class
		{
			// An item with no resolvable id cannot match a request, so it is returned unchanged
			// with pFound false.
			Guid? id = RpeUtil.GetObjectId(item);
			if (!id.HasValue)
			{
				pFound = false;
				return item;
			}

			return ApplyChangesToItem(item, id.Value, out pFound);
		}

		/// <summary>
		/// First looks for a request on T itself, then on each duplicated entity type of T. The
		/// first duplicate type that has a request ends the search.
		/// </summary>
		private static T ApplyChangesToItem<T>(T item, Guid pId, out Boolean pFound)
				where T : class
		{
			pFound = false;

			var rInfo = GetChangedObject(typeof(T), pId);
			if (rInfo != null)
			{
				pFound = true;
				// A Delete request on T sets pFound but does not return here, so the lookup
				// continues to the duplicate types and, failing those, returns the original item.
				if (rInfo.Request.RequestChangeType != RequestChangeType.Delete)
					return (T)rInfo.Request.ModifiedObject;
			}

			if (item == null)
				return null;

			// Only an Update on a duplicate type changes the result: the request's object is
			// merged into the item through RequestObjectConverter.UpdateObject. Any other change
			// type stops the loop and returns the item.
			foreach (var duplicateType in RpeUtil.GetDuplicatedEntities(typeof(T)))
			{
				rInfo = GetChangedObject(duplicateType, pId);
				if (rInfo != null)
				{
					pFound = true;
					if (rInfo.Request.RequestChangeType == RequestChangeType.Update)
					{
						return (T)RequestObjectConverter.UpdateObject(item, rInfo.Request.ModifiedObject);
					}

					break;
				}
			}

			return item;
		}

		/// <summary>
		/// True when a pending request, one not in an APPLICATION_LIVE_OK batch, references the
		/// given id for this type.
		/// </summary>
		public static Boolean IsRequestObject(Type type, Guid id)
		{
			List<RequestObjectInfo> requestInfos = GetAllChangedObjects(type);
			return requestInfos.Any(objInfo => (Guid)objInfo.RequestRow.ReferenceEntityId == id);
		}
	}
}
