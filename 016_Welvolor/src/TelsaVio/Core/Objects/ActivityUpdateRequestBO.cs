/*
 * Records a requested change to an activity as an update request that holds two ActivityBO states,
 * the stored original and the requested update, writes each as an "Activity" XML element and reads
 * it back, and finally applies the request. InitializeUpdateRequest sets the request type, reloads
 * the original from the database by id and keeps the caller's object as the updated state. The
 * original and updated hooks for generating and loading data all go through one pair of private
 * generateData/loadData methods, so the element and attribute names written must match those read.
 * ProcessRequest finds the target user's schedule day for the updated activity's date and, inside
 * one transaction, either rejects the request because the day is closed or saves the activity and
 * closes the request with the given status.
 */
using System;
using System.Data.Common;
using System.Xml;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using System.Transactions;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Update request for activities. Captures original and updated states via ActivityBO.
    /// Inherits the full approval/rejection workflow from UpdateRequestBO.
    /// </summary>
    public class ActivityUpdateRequestBO : UpdateRequestBO
    {
        /// <summary>
        /// Set by InitializeUpdateRequest from a fresh database read or by loadOriginalData from
        /// XML; there is no public setter.
        /// </summary>
        protected ActivityBO _originalBO;
        /// <summary>
        /// In InitializeUpdateRequest this is the caller's own ActivityBO reference, so later edits
        /// to that object show up when the updated data is serialized.
        /// </summary>
        protected ActivityBO _updatedBO;

        /// <summary>Business object representing the original activity state before the update.</summary>
        public ActivityBO OriginalBO
        {
            get { return _originalBO; }
        }

        /// <summary>Business object representing the requested updated activity state.</summary>
        public ActivityBO UpdatedBO
        {
            get
            {
                return _updatedBO;
            }
            set
            {
                _updatedBO = value;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ActivityUpdateRequestBO()
        {

        }

        /// <summary>
        /// Initializes a new instance with the specified UpdateRequestVO.
        /// </summary>
        /// <param name="vo">The update request value object.</param>
        public ActivityUpdateRequestBO(UpdateRequestVO vo)
            : base(vo)
        {
        }

        /// <summary>
        /// Sets up this update request as an activity update by capturing the original state
        /// and assigning the updated activity business object.
        /// </summary>
        /// <param name="pSourceBO">The updated ActivityBO to be compared against the originally loaded activity.</param>
        public override void InitializeUpdateRequest(IBusinessObject pSourceBO)
        {
            // The cast on the next line throws InvalidCastException when pSourceBO is not an
            // ActivityBO, and a null source fails at activityBO.Values further down.
            this.Values.Type = UpdateRequestTypeSL.GetActivityUpdateRequest();
            ActivityBO activityBO = (ActivityBO)pSourceBO;
            VerifyObjectInstances(true);
            ActivityBO UpdatedActivityVO = activityBO;
            // The original is rebuilt from the id alone and filled by find, so it holds the stored
            // state rather than the edited values carried by activityBO.
            _originalBO = new ActivityBO(activityBO.Values.Id);
            _originalBO.find();
            _updatedBO = UpdatedActivityVO;
        }

        /// <summary>
        /// Ensures that the original and updated ActivityBO instances exist, creating new ones if needed.
        /// </summary>
        /// <param name="pEnsureLoaded">Whether related objects should be loaded after ensuring instances.</param>
        public override void VerifyObjectInstances(bool pEnsureLoaded)
        {
            // Creates empty ActivityBOs only for fields that are still null, so the generate and
            // load methods can dereference both; existing instances are left untouched.
            if (_originalBO == null)
            {
                _originalBO = new ActivityBO();
            }

            if (_updatedBO == null)
            {
                _updatedBO = new ActivityBO();
            }
        }

        /// <summary>
        /// After the base class loads its own objects, loads the referenced activity and the first
        /// related object, but only when each exists, is not new and is not loaded yet, so repeated
        /// calls do no further loading.
        /// </summary>
        public override void loadRelatedObjects()
        {
            base.loadRelatedObjects();

            if (_vo.ReferencedObject != null && !_vo.ReferencedObject.IsNew && !_vo.ReferencedObject.IsLoaded)
            {
                if (_vo.ReferencedObject is ActivityVO)
                {
                    ActivityBO orgActivity = new ActivityBO((ActivityVO)_vo.ReferencedObject);
                    orgActivity.ensureLoaded();
                }
            }

            // The first related object may be an address or a user; any other type is skipped
            // without loading.
            if (_vo.ReferencedRelatedObject1 != null && !_vo.ReferencedRelatedObject1.IsNew && !_vo.ReferencedRelatedObject1.IsLoaded)
            {
                if (_vo.ReferencedRelatedObject1 is AddressVO)
                {
                    AddressBO address = new AddressBO((AddressVO)_vo.ReferencedRelatedObject1);
                    address.ensureLoaded();
                }
                else if (_vo.ReferencedRelatedObject1 is UserVO)
                {
                    UserBO user = new UserBO(_vo.ReferencedRelatedObject1 as UserVO);
                    user.ensureLoaded(true, true);
                }
            }
        }

        /// <summary>Serializes the original activity data into the provided XML node.</summary>
        protected override bool generateOriginalData(System.Xml.XmlNode pNode)
        {
            return generateData(pNode, _originalBO);
        }

        /// <summary>Serializes the updated activity data into the provided XML node.</summary>
        protected override bool generateUpdatedData(System.Xml.XmlNode pNode)
        {
            return generateData(pNode, _updatedBO);
        }

        /// <summary>
        /// Delegates to generateData(XmlNode, ActivityVO) to serialize activity data in XML.
        /// </summary>
        protected bool generateData(XmlNode pNode, ActivityBO pObj)
        {
            // Returns false only when the value-object overload does; that overload reaches no
            // other return than true.
            if (!generateData(pNode, pObj.Values))
                return false;
            return true;
        }

        /// <summary>
        /// Appends an Activity XML element to the provided node with all activity details,
        /// including type, referenced objects, specialization, district, targets, dates and times.
        /// </summary>
        /// <param name="pNode">The parent XML node.</param>
        /// <param name="pObj">The activity value object to serialize.</param>
        /// <returns>true on success.</returns>
        private bool generateData(XmlNode pNode, ActivityVO pObj)
        {
            // pNode must belong to a document, because the element is created through
            // pNode.OwnerDocument, which is null when pNode is itself an XmlDocument.
            XmlNode node = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Activity", "");

            XmlHelper.setNodeAttribute(node, "id", pObj.Id);
            // The element text uses the invariant culture so loadData can parse it back on any
            // machine, while the formatedText attribute uses the current culture for display only;
            // only the date part of DateFrom is written here.
            XmlHelper.setNodeSubNodeCDataValue(node, "date", pObj.DateFrom.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XmlHelper.setNodeAttribute(node.SelectSingleNode("date"), "formatedText", pObj.DateFrom.Date.ToShortDateString());
            XmlHelper.setNodeSubNodeCDataValue(node, "note", pObj.Notes);
            XmlHelper.setNodeSubNodeCDataValue(node, "plan-note", pObj.PlanNote);
            if (pObj.Type != null)
            {
                // Replaces the value object's Type with the entry from the static activity type
                // list by id, so the written name and key come from that list and the passed value
                // object is changed as a side effect.
                pObj.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.GetItemById(pObj.Type.Id);
                XmlHelper.setNodeSubNodeCDataValue(node, "activity-type", pObj.Type.TypeName);
                XmlNode activityTypeNode = node.SelectSingleNode("activity-type");
                XmlHelper.setNodeAttribute(activityTypeNode, "id", pObj.Type.Id);
                XmlHelper.setNodeAttribute(activityTypeNode, "key", pObj.Type.TypeKey);
            }

            if (pObj.ReferencedObject != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(node, "ref-obj", pObj.ReferencedObject.DisplayName);
                XmlNode referencedObjectNode = node.SelectSingleNode("ref-obj");
                XmlHelper.setNodeAttribute(referencedObjectNode, "id", pObj.ReferencedObject.Id);
                // The numeric object type id is written next to the Guid so loadData can ask
                // BaseDO.getValueObject to recreate a value object of the right class.
                XmlHelper.setNodeAttribute(referencedObjectNode, "id-object-type", BaseDO.Instance.getBeTypeId(pObj.ReferencedObject).ToString());
            }
            if (pObj.ReferencedRelatedObject1 != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(node, "rel-obj1", pObj.ReferencedRelatedObject1.DisplayName);
                XmlNode referencedRelatedObjectNode = node.SelectSingleNode("rel-obj1");
                XmlHelper.setNodeAttribute(referencedRelatedObjectNode, "id", pObj.ReferencedRelatedObject1.Id);
                XmlHelper.setNodeAttribute(referencedRelatedObjectNode, "id-object-type", BaseDO.Instance.getBeTypeId(pObj.ReferencedRelatedObject1).ToString());

            }
            if (pObj.ReferencedRelatedObject2 != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(node, "rel-obj2", pObj.ReferencedRelatedObject2.DisplayName);
                XmlNode referencedRelatedObjectNode2 = node.SelectSingleNode("rel-obj2");
                XmlHelper.setNodeAttribute(referencedRelatedObjectNode2, "id", pObj.ReferencedRelatedObject2.Id);
                XmlHelper.setNodeAttribute(referencedRelatedObjectNode2, "id-object-type", BaseDO.Instance.getBeTypeId(pObj.ReferencedRelatedObject2).ToString());
            }
            if (pObj.Specialization != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(node, "specialization", pObj.Specialization.DisplayName);
                XmlHelper.setNodeAttribute(node.SelectSingleNode("specialization"), "id", pObj.Specialization.Id);
            }
            if (pObj.District != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(node, "district", pObj.District.DisplayName);
                XmlHelper.setNodeAttribute(node.SelectSingleNode("district"), "id", pObj.District.Id);
            }
            // Start and end times, and below the date range, use the same pattern: invariant text
            // for round-tripping and a culture-formatted attribute for display.
            XmlHelper.setNodeSubNodeCDataValue(node, "start-time", pObj.TimeStart.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XmlHelper.setNodeAttribute(node.SelectSingleNode("start-time"), "formatedText", pObj.TimeStart.ToShortTimeString());
            XmlHelper.setNodeSubNodeCDataValue(node, "end-time", pObj.TimeEnd.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XmlHelper.setNodeAttribute(node.SelectSingleNode("end-time"), "formatedText", pObj.TimeEnd.ToShortTimeString());
            // Enum ToString writes the member name, which is what Enum.Parse in loadData expects.
            XmlHelper.setNodeSubNodeCDataValue(node, "time-range", pObj.TimeRange.ToString());
            XmlHelper.setNodeAttribute(node.SelectSingleNode("time-range"), "formatedText", pObj.TimeRange.ToString());
            XmlHelper.setNodeSubNodeCDataValue(node, "date-from", pObj.DateFrom.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XmlHelper.setNodeAttribute(node.SelectSingleNode("date-from"), "formatedText", pObj.DateFrom.ToShortDateString());
            XmlHelper.setNodeSubNodeCDataValue(node, "date-to", pObj.DateTo.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XmlHelper.setNodeAttribute(node.SelectSingleNode("date-to"), "formatedText", pObj.DateTo.ToShortDateString());
            // No targets element is written when Targets is null; an empty list writes an empty
            // targets element.
            if (pObj.Targets != null)
            {
                XmlNode targetsNode;
                targetsNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "targets", "");
                node.AppendChild(targetsNode);
                foreach (ActivityTargetVO target in pObj.Targets)
                {
                    XmlNode tNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "target", "");
                    if (tNode != null)
                    {
                        targetsNode.AppendChild(tNode);
                        XmlHelper.setNodeAttribute(tNode, "id", target.Id);
                        XmlHelper.setNodeSubNodeCDataValue(tNode, "target-name", target.DisplayName);
                        XmlHelper.setNodeSubNodeCDataValue(tNode, "target-address", target.TargetAddressPrintName);
                        // A missing person or institution is written as an empty string, which
                        // loadData treats as absent through its IsNullOrEmpty checks.
                        XmlHelper.setNodeSubNodeCDataValue(tNode, "target-person-id", target.Person != null ? target.Person.Id.ToString() : "");
                        XmlHelper.setNodeSubNodeCDataValue(tNode, "target-institution-id", target.Institution != null ? target.Institution.Id.ToString() : "");
                        // Written as "1" or "0"; on load only the exact value "1" counts as true.
                        XmlHelper.setNodeSubNodeCDataValue(tNode, "target-for-delete", target.ForDelete ? "1" : "0");
                    }
                }
            }
            // The new element is attached only after it is fully built, so an exception above
            // leaves pNode unchanged.
            pNode.AppendChild(node);
            return true;
        }

        /// <summary>Loads the original activity data from the provided XML node.</summary>
        protected override bool loadOriginalData(System.Xml.XmlNode pNode)
        {
            // The field must already be non-null because loadData reads pObjBO.Values first;
            // VerifyObjectInstances guarantees this.
            return loadData(pNode, ref _originalBO);
        }

        /// <summary>Loads the updated activity data from the provided XML node.</summary>
        protected override bool loadUpdatedData(System.Xml.XmlNode pNode)
        {
            return loadData(pNode, ref _updatedBO);
        }

        /// <summary>
        /// Loads activity data from an XML node into the specified ActivityBO.
        /// Parses the Activity element, restoring all fields including type, referenced objects,
        /// targets, dates, and time ranges, then updates the BO's value object.
        /// </summary>
        /// <param name="pNode">The parent XML node containing an "Activity" child.</param>
        /// <param name="pObjBO">The ActivityBO to populate with loaded data.</param>
        /// <returns>true if an Activity element was found and loaded; false otherwise.</returns>
        private bool loadData(XmlNode pNode, ref ActivityBO pObjBO)
        {
            // Fields are written into the BO's existing value object, so any value the XML lacks
            // or fails to parse keeps what the object already held.
            ActivityVO vo = pObjBO.Values;

            XmlNode node = pNode.SelectSingleNode("Activity");

            // A missing Activity element returns false before anything is modified.
            if (node == null)
                return false;

            vo.Id = XmlHelper.getNodeGuidAttributeValue(node, "id");
            // This sets DateFrom from the date-only "date" element; the later "date-from" element
            // overwrites it with the full value when that parses. DateTime.Parse throws on missing
            // or unreadable text.
            vo.DateFrom = DateTime.Parse(XmlHelper.getNodeSubNodeValue(node, "date"), System.Globalization.CultureInfo.InvariantCulture);
            vo.Notes = XmlHelper.getNodeSubNodeValue(node, "note");
            vo.PlanNote = XmlHelper.getNodeSubNodeValue(node, "plan-note");
            XmlNode activityTypeNode = node.SelectSingleNode("activity-type");
            if (activityTypeNode != null)
            {
                // The temporary type is built from the XML attributes, but the next assignments
                // replace it with the static list entry for the same id, so only the id from the
                // XML survives.
                vo.Type = new ActivityTypeVO();
                vo.Type.Id = XmlHelper.getNodeGuidAttributeValue(activityTypeNode, "id"); ;
                vo.Type.TypeName = XmlHelper.getNodeValue(activityTypeNode);
                vo.Type.TypeKey = XmlHelper.getNodeStringAttributeValue(activityTypeNode, "key");
                vo.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.GetItemById(vo.Type.Id);
            }
            else
            {
                // Unlike the referenced objects, specialization and district below, a missing
                // activity-type element clears the type instead of keeping the previous one.
                vo.Type = null;
            }
            XmlNode referencedObjectNode = node.SelectSingleNode("ref-obj");
            if (referencedObjectNode != null)
            {
                // The type id and Guid written by generateData are passed to BaseDO.getValueObject
                // to rebuild the referenced value object; without a ref-obj element the existing
                // reference is kept.
                IValueObject referencedObjectVO = BaseDO.Instance.getValueObject(XmlHelper.getNodeIntAttributeValue(referencedObjectNode, "id-object-type"),
                                                                    XmlHelper.getNodeGuidAttributeValue(referencedObjectNode, "id"));
                vo.ReferencedObject = referencedObjectVO;
            }
            XmlNode referencedRelatedObjectNode = node.SelectSingleNode("rel-obj1");
            if (referencedRelatedObjectNode != null)
            {
                IValueObject referencedRelatedObjectVO = BaseDO.Instance.getValueObject(XmlHelper.getNodeIntAttributeValue(referencedRelatedObjectNode, "id-object-type"),
                                                                    XmlHelper.getNodeGuidAttributeValue(referencedRelatedObjectNode, "id"));
                vo.ReferencedRelatedObject1 = referencedRelatedObjectVO;
            }
            XmlNode referencedRelatedObjectNode2 = node.SelectSingleNode("rel-obj2");
            if (referencedRelatedObjectNode2 != null)
            {
                IValueObject referencedRelatedObjectVO = BaseDO.Instance.getValueObject(XmlHelper.getNodeIntAttributeValue(referencedRelatedObjectNode2, "id-object-type"),
                                                                    XmlHelper.getNodeGuidAttributeValue(referencedRelatedObjectNode2, "id"));
                vo.ReferencedRelatedObject2 = referencedRelatedObjectVO;
            }
            XmlNode specializationNode = node.SelectSingleNode("specialization");
            if (specializationNode != null)
            {
                // Specialization and district are resolved by id from their static lists, so only
                // the id attribute is read and the display name in the XML is ignored.
                vo.Specialization = SpecializationSL.Instance.getItemById(XmlHelper.getNodeGuidAttributeValue(specializationNode, "id"));
            }
            XmlNode districtNode = node.SelectSingleNode("district");
            if (districtNode != null)
            {
                vo.District = GeoUnitSL.Instance.getDistrictById(XmlHelper.getNodeGuidAttributeValue(districtNode, "id"));
            }
            // These MinValue initialisations only satisfy the out parameters; when TryParse fails
            // the value object keeps its previous time or date.
            DateTime timeStart = DateTime.MinValue, timeEnd = DateTime.MinValue, dateFrom = DateTime.MinValue, dateTo = DateTime.MinValue;
            if (DateTime.TryParse(XmlHelper.getNodeSubNodeValue(node, "start-time"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out timeStart))
            {
                vo.TimeStart = timeStart;
            }
            if (DateTime.TryParse(XmlHelper.getNodeSubNodeValue(node, "end-time"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out timeEnd))
            {
                vo.TimeEnd = timeEnd;
            }
            if (DateTime.TryParse(XmlHelper.getNodeSubNodeValue(node, "date-from"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateFrom))
            {
                vo.DateFrom = dateFrom;
            }
            if (DateTime.TryParse(XmlHelper.getNodeSubNodeValue(node, "date-to"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateTo))
            {
                vo.DateTo = dateTo;
            }
            // Unlike the times and dates, the time range is not parsed tolerantly: Enum.Parse
            // throws when the element is missing or holds a name that is not an
            // ActivityTimeRangeType member.
            vo.TimeRange = (ActivityVO.ActivityTimeRangeType)Enum.Parse(typeof(ActivityVO.ActivityTimeRangeType), XmlHelper.getNodeSubNodeValue(node, "time-range"));

            XmlNode targetsNode = node.SelectSingleNode("targets");
            if (targetsNode != null)
            {
                System.Xml.XmlNodeList targetsList = targetsNode.SelectNodes("target");
                // A new list is created only when at least one target exists, and it replaces any
                // earlier targets; an empty targets element leaves the previous Targets as they
                // were.
                if (targetsList.Count > 0)
                {
                    vo.Targets = new System.Collections.Generic.List<ActivityTargetVO>();
                }
                foreach (XmlNode tNode in targetsList)
                {
                    ActivityTargetVO target = new ActivityTargetVO();
                    target.Id = XmlHelper.getNodeGuidAttributeValue(tNode, "id");
                    if (!string.IsNullOrEmpty(XmlHelper.getNodeSubNodeValue(tNode, "target-person-id")))
                    {
                        // Person and institution are created from their Guid only, and the Guid
                        // constructor throws on text that is not a valid Guid.
                        target.Person = new PersonVO(new Guid(XmlHelper.getNodeSubNodeValue(tNode, "target-person-id")));
                    }
                    if (!string.IsNullOrEmpty(XmlHelper.getNodeSubNodeValue(tNode, "target-institution-id")))
                    {
                        target.Institution = new Core.Values.InstitutionVO(new Guid(XmlHelper.getNodeSubNodeValue(tNode, "target-institution-id")));
                    }
                    target.ForDelete = XmlHelper.getNodeSubNodeValue(tNode, "target-for-delete") == "1";
                    vo.Targets.Add(target);
                }
            }
            // Reassigns the same value object that was filled in place above, passing it through
            // the Values setter.
            pObjBO.Values = vo;

            return true;
        }

        /// <summary>Returns the display name of the updated activity's associated object.</summary>
        public override string getReferencedObjectDisplayName()
        {
            // Reads the display name from the updated state, so _updatedBO must be set by
            // InitializeUpdateRequest, VerifyObjectInstances or loading before this is called.
            return _updatedBO.ValuesVO.DisplayName;
        }

        /// <summary>
        /// Processes an activity update request, applying the change to the activity and schedule day,
        /// and closing the request with the specified status.
        /// </summary>
        /// <param name="pFinalStatus">The final status to set on the update request.</param>
        /// <param name="pUser">The user processing the request.</param>
        public void ProcessRequest(UpdateRequestVO.UpdateRequestStatus pFinalStatus, UserVO pUser)
        {
            // The inherited LoadData runs before UpdatedBO is read, and the activity used from
            // here on is that updated state.
            LoadData();
            ActivityBO activity = UpdatedBO;
            // The day is keyed by the activity's DateFrom and the request's first related object;
            // the as-cast gives a null owner when that object is not a UserVO.
            ScheduleDayBO day = new ScheduleDayBO(activity.Values.DateFrom, this.Values.ReferencedRelatedObject1 as UserVO);
            // Existing activities are loaded only for a day that is found; otherwise the activity
            // is attached to a new day object.
            if (day.findForOwnerAndDate())
            {
                day.loadActivities();
            }
            activity.Values.ScheduleDay = day.Values;
            // Both branches save inside one scope and Complete is called only after the saves, so
            // an exception in any save disposes the scope uncommitted and nothing is persisted.
            using (TransactionScope tr = SqlConnector.CreateTransaction())
            {
                // A closed day rejects the request whatever pFinalStatus was requested, and the
                // activity itself is not saved.
                if (day.Values.Closed)
                {
                    Values.Status = UpdateRequestVO.UpdateRequestStatus.Rejected;
                    // Prepends a timestamp in the application culture's "g" format (short date
                    // plus short time) and the shared rejection text, which falls back to the
                    // given English string, so the newest entry sits above the earlier note.
                    Values.Note = DateTime.Now.ToString("g", System.Globalization.CultureInfo.CreateSpecificCulture(Welvolor.Dalnetix.Common.AppCultureProvider.AppCulture)) + " : " + SharedStringsHelper.Text("UR_RejectedDueClosedDay", "This request was rejected, because the assigned day in target's planner is already closed.") + " \n " + Values.Note;
                    Values.DateClosed = DateTime.Now;
                    save(pUser, false);
                }
                else
                {
                    // An activity without an owner is assigned to the user processing the request;
                    // an existing owner is kept.
                    if (activity.Values.Owner == null)
                        activity.Values.Owner = pUser;
                    // The activity is saved before the request's status and closing date change,
                    // all within the same transaction.
                    activity.save(pUser, false);
                    Values.Status = pFinalStatus;
                    Values.DateClosed = DateTime.Now;
                    save(pUser, false);
                }
                tr.Complete();
            }
        }
    }
}
