/*
 * Decides which batch status changes are allowed, using a fixed table built once in the static
 * constructor. The table maps each current status key to the target keys it may not move to. A
 * current status missing from the table may move to any target. CanLockBatch adds one more rule:
 * the batch must have requests.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Data;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	public static class WorkflowManager
	{
		/// <summary>
		/// Keys are current status keys and values are forbidden target keys; lookups are by exact,
		/// case-sensitive string.
		/// </summary>
		private static Dictionary<string, List<string>> workflowDisallowedStatuses;

		static WorkflowManager()
		{
			BuildWorkflowAllowedStatuses();
		}

		private static void BuildWorkflowAllowedStatuses()
		{
			workflowDisallowedStatuses = new Dictionary<string, List<string>>();

			// Of the statuses named in this table, LOCKED is the only target that UNLOCKED may
			// move to.
			AddDisallowedStatusValue("UNLOCKED", "UNLOCKED");
			AddDisallowedStatusValue("UNLOCKED", "VALIDATION_TEST_FAIL");
			AddDisallowedStatusValue("UNLOCKED", "VALIDATION_TEST_OK");
			AddDisallowedStatusValue("UNLOCKED", "APPLICATION_TEST_FAIL");
			AddDisallowedStatusValue("UNLOCKED", "APPLICATION_TEST_OK");
			AddDisallowedStatusValue("UNLOCKED", "VALIDATION_LIVE_FAIL");
			AddDisallowedStatusValue("UNLOCKED", "VALIDATION_LIVE_OK");
			AddDisallowedStatusValue("UNLOCKED", "APPLICATION_LIVE_FAIL");
			AddDisallowedStatusValue("UNLOCKED", "APPLICATION_LIVE_OK");

			// A LOCKED batch may move to any status except LOCKED itself.
			AddDisallowedStatusValue("LOCKED", "LOCKED");

			AddDisallowedStatusValue("VALIDATION_TEST_FAIL", "LOCKED");

			AddDisallowedStatusValue("VALIDATION_TEST_OK", "LOCKED");

			AddDisallowedStatusValue("APPLICATION_TEST_FAIL", "LOCKED");

			AddDisallowedStatusValue("APPLICATION_TEST_OK", "LOCKED");

			AddDisallowedStatusValue("VALIDATION_LIVE_FAIL", "LOCKED");
			AddDisallowedStatusValue("VALIDATION_LIVE_FAIL", "APPLICATION_LIVE_FAIL");
			AddDisallowedStatusValue("VALIDATION_LIVE_FAIL", "APPLICATION_LIVE_OK");

			AddDisallowedStatusValue("VALIDATION_LIVE_OK", "LOCKED");
			AddDisallowedStatusValue("VALIDATION_LIVE_OK", "VALIDATION_LIVE_FAIL");
			AddDisallowedStatusValue("VALIDATION_LIVE_OK", "VALIDATION_LIVE_OK");

			AddDisallowedStatusValue("APPLICATION_LIVE_FAIL", "LOCKED");

			// APPLICATION_LIVE_OK forbids every status named in this table, so a batch that has
			// been applied live cannot change status.
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "UNLOCKED");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "LOCKED");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "VALIDATION_TEST_FAIL");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "VALIDATION_TEST_OK");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "APPLICATION_TEST_FAIL");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "APPLICATION_TEST_OK");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "VALIDATION_LIVE_FAIL");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "VALIDATION_LIVE_OK");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "APPLICATION_LIVE_FAIL");
			AddDisallowedStatusValue("APPLICATION_LIVE_OK", "APPLICATION_LIVE_OK");
		}

		/// <summary>
		/// A null key is ignored. Adding the same pair twice stores the value twice, which does not
		/// change the result of Contains.
		/// </summary>
		private static void AddDisallowedStatusValue(string key, string value)
		{
			if (key == null) 
				return;

			List<string> allowedValues;
			if (!workflowDisallowedStatuses.ContainsKey(key))
			{
				allowedValues = new List<string>();
				workflowDisallowedStatuses.Add(key, allowedValues);
			}
			else
			{
				allowedValues = workflowDisallowedStatuses[key];
			}

			allowedValues.Add(value);
		}

		private static BatchRow GetBatchById(int batchId)
		{
			return RequestData.BatchRowFindById(batchId);
		}

		/// <summary>
		/// Reads the batch's current status from its row and resolves it to the full status row.
		/// </summary>
		public static BatchStatusRow GetBatchStatusByBatchId(int batchId)
		{
			int newStatusId = GetBatchById(batchId).BatchStatusId;

			return StaticLists.Instance.GetBatchStatusById(newStatusId);
		}

		public static bool CanChangeBatchStatus(int batchId, string batchStatus)
		{	
			return CanChangeBatchStatus(GetBatchStatusByBatchId(batchId).Key, batchStatus);
		}

		/// <summary>
		/// Example: from VALIDATION_LIVE_OK to APPLICATION_LIVE_OK is allowed because that target
		/// is not in the list, while a move to LOCKED is refused.
		/// </summary>
		public static bool CanChangeBatchStatus(string currentState, string batchStatus)
		{
			return !workflowDisallowedStatuses.ContainsKey(currentState) ||
				   !workflowDisallowedStatuses[currentState].Contains(batchStatus); 
		}

		public static bool CanLockBatch(int batchId)
		{
			// Checks for requests first, so the status lookup is skipped when the batch has none.
			return RequestData.BatchHasRequests(batchId) && CanChangeBatchStatus(batchId, "LOCKED");
		}
	}
}
