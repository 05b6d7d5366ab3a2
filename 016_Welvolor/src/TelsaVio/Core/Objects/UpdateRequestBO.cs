using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Data.Sql;
using Seltevan.Common.Utils;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Summary description for UpdateRequestBO.
    /// </summary>
    public abstract class UpdateRequestBO : IBusinessObject
    {
        #region Private members
        /// <summary>
        /// The _vo
        /// </summary>
        protected UpdateRequestVO _vo = new UpdateRequestVO();

        /// <summary>
        /// Starts empty rather than null so LoadProfiles can add to it without a check.
        /// </summary>
        private List<DynFldItemVO> originalProfiles = new List<DynFldItemVO>();

        private List<DynFldItemVO> updatedProfiles = new List<DynFldItemVO>();
        #endregion Private members

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateRequestBO"/> class.
        /// </summary>
        protected UpdateRequestBO()
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateRequestBO"/> class.
        /// </summary>
        /// <param name="pVO">The p VO.</param>
        protected UpdateRequestBO(UpdateRequestVO pVO)
        {
            // A null argument falls back to an empty value object, so _vo is never null after
            // construction.
            _vo = pVO ?? new UpdateRequestVO();
        }
        #endregion Constructors

        #region Public methods

        #region Properties
        /// <summary>
        /// Gets or sets the _vo.
        /// </summary>
        /// <value>The _vo.</value>
        public UpdateRequestVO Values
        {
            get { return _vo; }
            // The setter accepts null; later calls that read _vo would then fail.
            set { _vo = value; }
        }

        /// <summary>
        /// Gets the valuesvo.
        /// </summary>
        /// <value>The valuesvo.</value>
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion Properties

        #region Initialization of Update Request
        /// <summary>
        /// Initializes the update request.
        /// </summary>
        public virtual void InitializeUpdateRequest(List<IBusinessObject> pSourceBOList)
        {
            if (pSourceBOList != null && pSourceBOList.Count > 0)
            {
                // Only the first source object is used; any further entries in the list are
                // ignored.
                InitializeUpdateRequest(pSourceBOList[0]);
            }
        }

        /// <summary>
        /// Initializes the update request.
        /// </summary>
        public abstract void InitializeUpdateRequest(IBusinessObject pSourceBO);

        /// <summary>
        /// Verifies the object instances.
        /// </summary>
        /// <param name="pEnsureLoaded">The p ensure loaded.</param>
        public abstract void VerifyObjectInstances(bool pEnsureLoaded);

        /// <summary>
        /// Gets or sets the original profiles.
        /// </summary>
        /// <value>The original profiles.</value>
        public List<DynFldItemVO> OriginalProfiles
        {
            get { return originalProfiles; }
            set { originalProfiles = value; }
        }

        /// <summary>
        /// Gets or sets the updated profiles.
        /// </summary>
        /// <value>The updated profiles.</value>
        public List<DynFldItemVO> UpdatedProfiles
        {
            get { return updatedProfiles; }
            set { updatedProfiles = value; }
        }

        /// <summary>
        /// Generates the original data.
        /// </summary>
        /// <param name="pNode">The p node.</param>
        /// <returns></returns>
        protected abstract bool generateOriginalData(XmlNode pNode);
        /// <summary>
        /// Generates the updated data.
        /// </summary>
        /// <param name="pNode">The p node.</param>
        /// <returns></returns>
        protected abstract bool generateUpdatedData(XmlNode pNode);

        /// <summary>
        /// Loads the original data.
        /// </summary>
        /// <param name="pNode">The p node.</param>
        /// <returns></returns>
        protected abstract bool loadOriginalData(XmlNode pNode);

        /// <summary>
        /// Loads the updated data.
        /// </summary>
        /// <param name="pNode">The p node.</param>
        /// <returns></returns>
        protected abstract bool loadUpdatedData(XmlNode pNode);
        #endregion Initialization of Update Request

        #region Database methods

        #region Ensure
        /// <summary>
        /// Gets the name of the referenced object display.
        /// </summary>
        /// <returns></returns>
        public abstract string getReferencedObjectDisplayName();

        /// <summary>
        /// Ensures the loaded.
        /// </summary>
        /// <returns></returns>
        public virtual bool ensureLoaded()
        {
            // A new request has no stored row, so false is returned without any lookup.
            if (_vo.IsNew)
            {
                return false;
            }

            if (!_vo.IsLoaded)
            {
                // loadRelatedObjects is called here after find has already called it, so owner,
                // type and XML data are loaded twice on this path.
                if (find())
                {
                    loadRelatedObjects();
                }
            }

            // Returns true even when find fails, so true only means the request is not new.
            return true;
        }
        #endregion Ensure

        #region Insert, Update
        /// <summary>
        /// Saves the specified p change user.
        /// </summary>
        /// <param name="pChangeUser">The p change user.</param>
        /// <param name="pChangeLog">if set to <c>true</c> [p change log].</param>
        /// <returns></returns>
        public bool save(UserVO pChangeUser, bool pChangeLog)
        {
            return UpdateRequestDO.Instance.save(_vo, pChangeUser, pChangeLog);
        }

        /// <summary>
        /// Saves the status.
        /// </summary>
        /// <param name="pChangeUser">The p change user.</param>
        /// <param name="pChangeLog">if set to <c>true</c> [p change log].</param>
        /// <returns></returns>
        public bool saveStatus(UserVO pChangeUser, bool pChangeLog)
        {
            return UpdateRequestDO.Instance.saveStatus(_vo, pChangeUser, pChangeLog);
        }
        #endregion Insert, Update

        #region Select
        /// <summary>
        /// Finds this instance.
        /// </summary>
        /// <returns></returns>
        public bool find()
        {
            bool retVal = UpdateRequestDO.Instance.find(_vo);

            // Related objects are loaded only when the lookup succeeds.
            if (retVal)
            {
                loadRelatedObjects();
            }

            return retVal;
        }

        /// <summary>
        /// Finds the specified p UPDATE REQUEST id.
        /// </summary>
        /// <param name="pId">The p id.</param>
        /// <returns></returns>
        public bool find(Guid pId)
        {
            // Replaces the current value object, so any unsaved changes in _vo are dropped.
            _vo = new UpdateRequestVO(pId);

            return find();
        }

        /// <summary>
        /// Finds the specified p VO.
        /// </summary>
        /// <param name="pVO">The p VO.</param>
        /// <returns></returns>
        public static bool find(UpdateRequestVO pVO)
        {
            return UpdateRequestDO.Instance.find(pVO);
        }

        /// <summary>
        /// Finds all for owner.
        /// </summary>
        /// <param name="pOwner">The p owner.</param>
        /// <returns></returns>
        public static ArrayList findAllForOwner(UserVO pOwner)
        {
            return UpdateRequestDO.Instance.findForUser(pOwner);
        }

        /// <summary>
        /// Finds all for owner and date.
        /// </summary>
        /// <param name="pOwner">The p owner.</param>
        /// <param name="pDate">The p date.</param>
        /// <returns></returns>
        public static ArrayList findAllForOwnerDate(UserVO pOwner, DateTime pDate)
        {
            return UpdateRequestDO.Instance.findForOwnerDate(pOwner, pDate);
        }

        /// <summary>
        /// Finds all for date and status.
        /// </summary>
        /// <param name="pSVO">The p search VO.</param>
        /// <returns></returns>
        public static List<UpdateRequestVO> findAllForDateAndStatus( UpdateRequestSearchVO pSVO )
        {
            return UpdateRequestDO.Instance.findForDateAndStatus( pSVO );
        }

        #region list
        /// <summary>
        /// Lists the specified p date from.
        /// </summary>
        /// <param name="pDateFrom">The p date from.</param>
        /// <param name="pDateTo">The p date to.</param>
        /// <param name="pStatusList">The p status list.</param>
        /// <param name="pUserList">The p user list.</param>
        /// <returns></returns>
        public static List<UpdateRequestVO> list( DateTime pDateFrom, DateTime pDateTo, List<string> pStatusList, List<Guid> pUserList )
        {
            return UpdateRequestDO.Instance.list( pDateFrom, pDateTo, pStatusList, pUserList );
        }
        #endregion list


        #region SyncSave
        /// <summary>
        /// Syncs the save.
        /// </summary>
        /// <param name="pVO">The p VO.</param>
        /// <returns></returns>
        public static bool SyncSave(UpdateRequestVO pVO)
        {
            return UpdateRequestDO.Instance.SyncSave(pVO);
        }

        /// <summary>
        /// Syncs the save.
        /// </summary>
        /// <param name="pData">The p data.</param>
        /// <returns></returns>
        public static bool SyncSave(DataRow pData)
        {
            return UpdateRequestDO.Instance.SyncSave(pData);
        }
        #endregion SyncSave
        #endregion Select

        #region Delete
        /// <summary>
        /// Deletes the specified p change user.
        /// </summary>
        /// <param name="pChangeUser">The p change user.</param>
        /// <param name="pChangeLog">if set to <c>true</c> [p change log].</param>
        /// <returns></returns>
        public bool delete(UserVO pChangeUser, bool pChangeLog)
        {
            return UpdateRequestDO.Instance.delete(_vo, pChangeUser, pChangeLog);
        }
        #endregion Delete

        #region XML data
        /// <summary>
        /// Generates the data.
        /// </summary>
        /// <returns></returns>
        public bool GenerateData()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The root and detail elements are fixed here because LoadData reads the same
            // /update-request/detail path back.
            xmlDoc.LoadXml("<update-request><detail></detail></update-request>");

            XmlNode xmlNodeDetails = xmlDoc.SelectSingleNode("/update-request/detail");
            XmlNode xmlNodeOriginal = xmlDoc.CreateNode(XmlNodeType.Element, "original", "");
            xmlNodeDetails.AppendChild(xmlNodeOriginal);
            // The return values of the generate methods are ignored; the method always returns
            // true.
            generateOriginalData(xmlNodeOriginal);


            XmlNode xmlNodeUpdated = xmlDoc.CreateNode(XmlNodeType.Element, "updated", "");
            xmlNodeDetails.AppendChild(xmlNodeUpdated);
            generateUpdatedData(xmlNodeUpdated);


            // Overwrites any earlier Data, so call this after the original and updated state are
            // final.
            Values.Data = xmlDoc.OuterXml;
            return true;
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <returns></returns>
        public bool LoadData()
        {
            // Subclasses get to create their target objects before the load methods fill them.
            VerifyObjectInstances(false);

            XmlDocument xmlDoc = new XmlDocument();
            // Throws if Data is null, empty or not well-formed XML.
            xmlDoc.LoadXml(_vo.Data);

            // If the detail element is missing this is null, and the next SelectSingleNode call
            // throws.
            XmlNode xmlNodeDetails = xmlDoc.SelectSingleNode("/update-request/detail");

            // original
            XmlNode xmlNodeOriginal = xmlNodeDetails.SelectSingleNode("original");
            // A missing original element passes null to the subclass, which must handle it.
            loadOriginalData(xmlNodeOriginal);

            // updated
            XmlNode xmlNodeUpdated = xmlNodeDetails.SelectSingleNode("updated");
            loadUpdatedData(xmlNodeUpdated);


            return true;
        }
        #endregion XML data

        #endregion Database methods

        /// <summary>
        /// Loads the related objects.
        /// </summary>
        public virtual void loadRelatedObjects()
        {
            // Owner and type load before the XML data, so subclasses can read them while parsing.
            loadOwner();
            loadType();
            LoadData();
        }
        #endregion Public methods

        #region Private methods
        /// <summary>
        /// Loads the UPDATE REQUEST owner.
        /// </summary>
        private void loadOwner()
        {
            if (_vo.Owner != null)
            {
                new UserBO(_vo.Owner).ensureLoaded(true, true);
            }
        }

        /// <summary>
        /// Loads the UPDATE REQUEST type.
        /// </summary>
        private void loadType()
        {
            if (_vo.Type != null)
            {
                new UpdateRequestTypeBO(_vo.Type).ensureLoaded();
            }
        }
        #endregion Private methods

        #region Protected static methods
        /// <summary>
        /// Generates the data.
        /// </summary>
        /// <param name="pNode">The p node.</param>
        /// <param name="pObj">The p obj.</param>
        /// <returns></returns>
        protected static bool GenerateData(XmlNode pNode, AddressVO pObj)
        {
            // A null address writes empty fields instead of failing, so the XML always has both
            // address and contact-info.
            if (pObj == null)
            {
                pObj = new AddressVO();
            }

            #region detail

            XmlNode xmlNodeDetail = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "address", "");
            XmlHelper.setNodeAttribute(xmlNodeDetail, "id", pObj.Id);

            // Replaces the caller's GeoUnit with the district it resolves to, so the passed object
            // changes.
            pObj.GeoUnit = StaticLists.GeoUnitSL.Instance.getDistrictByObjRef(pObj.GeoUnit);
            if (pObj.GeoUnit != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "district", pObj.GeoUnit.DisplayName);
                // The district attribute is set after the district node exists, because
                // SelectSingleNode finds it only then.
                XmlHelper.setNodeAttribute(xmlNodeDetail.SelectSingleNode("district"), "id", pObj.GeoUnit.Id);
            }

            pNode.AppendChild(xmlNodeDetail);// append address node

            xmlNodeDetail = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "contact-info", "");
            // Both nodes carry the same id, which LoadData reads from each in turn.
            XmlHelper.setNodeAttribute(xmlNodeDetail, "id", pObj.Id);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "add-line1", pObj.AddressLine1);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "add-line2", pObj.AddressLine2);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "add-line3", pObj.AddressLine3);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "zip", pObj.Zip);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "city", pObj.City);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "phone-work-1", pObj.PhoneWork1);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "phone-work-2", pObj.PhoneWork2);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "phone-home", pObj.PhoneHome);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "phone-cell", pObj.PhoneCell);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "fax-work", pObj.FaxWork);
            XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "email-work", pObj.EmailWork);

            if (pObj.Street != null)
            {
                // The street is stored only by id; LoadData rebuilds a StreetVO from that id
                // alone.
                XmlHelper.setNodeSubNodeCDataValue(xmlNodeDetail, "street-id", pObj.Street.Id.ToString());
            }
            pNode.AppendChild(xmlNodeDetail);// append contact-info node
            #endregion detail

            return true;
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <param name="pNode">The p node.</param>
        /// <param name="pObj">The p obj.</param>
        /// <returns></returns>
        protected static bool LoadData(XmlNode pNode, AddressVO pObj)
        {
            XmlNode xmlNodePerInfo = pNode.SelectSingleNode("address");
            if (xmlNodePerInfo == null)
            {
                return false;
            }

            // This id is overwritten by the contact-info id below; the two are written with the
            // same value.
            pObj.Id = XmlHelper.getNodeGuidAttributeValue(xmlNodePerInfo, "id");

            XmlNode xmlNodePerInfoAddress = xmlNodePerInfo.SelectSingleNode("district");

            if (xmlNodePerInfoAddress != null)
            {
                pObj.GeoUnit = new GeoUnitVO();
                pObj.GeoUnit.Id = XmlHelper.getNodeGuidAttributeValue(xmlNodePerInfoAddress, "id");
                // Only the id and name come back, not the full district.
                pObj.GeoUnit.GeoUnitName = XmlHelper.getNodeValue(xmlNodePerInfoAddress);
            }
            else
            {
                pObj.GeoUnit = null;
            }

            // There is no null check here: address without contact-info throws on the next line.
            xmlNodePerInfo = pNode.SelectSingleNode("contact-info");
            pObj.Id = XmlHelper.getNodeGuidAttributeValue(xmlNodePerInfo, "id");
            pObj.AddressLine1 = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "add-line1");
            pObj.AddressLine2 = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "add-line2");
            pObj.AddressLine3 = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "add-line3");
            pObj.Zip = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "zip");
            pObj.City = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "city");
            // Parish is read but GenerateData never writes it, so it round-trips as whatever the
            // helper returns for a missing node.
            pObj.Parish = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "parish");
            pObj.PhoneWork1 = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "phone-work-1");
            pObj.PhoneWork2 = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "phone-work-2");
            pObj.PhoneHome = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "phone-home");
            pObj.PhoneCell = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "phone-cell");
            pObj.FaxWork = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "fax-work");
            pObj.EmailWork = XmlHelper.getNodeSubNodeValue(xmlNodePerInfo, "email-work");

            Guid streetId = XmlHelper.getNodeSubNodeValueGuid(xmlNodePerInfo, "street-id");
            // An empty id means no street was stored, and any existing Street is kept.
            if (streetId != Guid.Empty)
            {
                pObj.Street = new welvolor.dalnetix.Core.Values.StreetVO(streetId);
            }

            return true;
        }
        #endregion Protected static methods

        #region public static methods
        /// <summary>
        /// Lists the ACTIVIT URS by owner dates.
        /// </summary>
        /// <param name="pUser">The p user.</param>
        /// <param name="pDateFrom">The p date from.</param>
        /// <param name="pDateTo">The p date to.</param>
        /// <returns></returns>
        public static List<ActivityUpdateRequestBO> ListActivityURSByOwnerDates( UserVO pUser, DateTime pDateFrom, DateTime pDateTo )
        {
            List<UpdateRequestVO> lstData = TelsaVio.Data.Sql.UpdateRequestDO.Instance.ListActivityURSByOwnerDates( pUser, pDateFrom, pDateTo );
            // Every row is wrapped as an ActivityUpdateRequestBO whatever its type.
            return lstData.Select( p => new ActivityUpdateRequestBO( p ) ).ToList();
        }

        /// <summary>
        /// Finds all for date statuses and user.
        /// </summary>
        /// <param name="pStatuses">The p statuses.</param>
        /// <param name="pDateFrom">The p date from.</param>
        /// <param name="pUser">The p user.</param>
        /// <param name="pTypes">The p types.</param>
        /// <param name="pOnlyTargetted">if set to <c>true</c> [p only targetted].</param>
        /// <returns></returns>
        public static List<UpdateRequestVO> findAllForDateStatusesAndUser( List<UpdateRequestVO.UpdateRequestStatus> pStatuses, DateTime pDateFrom, UserVO pUser, List<UpdateRequestTypeVO> pTypes, bool pOnlyTargetted = false )
        {
            return UpdateRequestDO.Instance.findAllForDateStatusesAndUser(pStatuses, pDateFrom, pUser, pOnlyTargetted, pTypes);
        }
        #endregion

        #region Nested type: UpdateRequestBOByDateCreatedDescSortComparer
        /// <summary>
        /// Sorts update requests by creation date, newest first.
        /// </summary>
        public class UpdateRequestBOByDateCreatedDescSortComparer : IComparer
        {
            #region IComparer Members
            /// <summary>
            /// Compares the specified o1.
            /// </summary>
            /// <param name="o1">The o1.</param>
            /// <param name="o2">The o2.</param>
            /// <returns></returns>
            public int Compare(object o1, object o2)
            {
                UpdateRequestBO e1 = (UpdateRequestBO) o1;
                UpdateRequestBO e2 = (UpdateRequestBO) o2;

                // Arguments are swapped so that newer DateCreated values sort first.
                return e2.Values.DateCreated.CompareTo(e1.Values.DateCreated);
            }
            #endregion IComparer Members
        }
        #endregion Nested type: UpdateRequestBOByDateCreatedDescSortComparer

        #region Protected static methods
        /// <summary>
        /// Generates  profiles data.
        /// </summary>
        /// <param name="pNode">The p node.</param>
        /// <param name="profiles">The profiles.</param>
        /// <returns></returns>
        protected static bool GenerateProfiles(XmlNode pNode, List<DynFldItemVO> profiles)
        {

            #region detail

            XmlNode xmlNodeDetail = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "profiles", "");

            foreach (DynFldItemVO profile in profiles)
            {
                XmlNode xmlNodeProfile = xmlNodeDetail.OwnerDocument.CreateNode(XmlNodeType.Element, "profile", "");
                XmlHelper.setNodeAttribute(xmlNodeProfile, "id", profile.Id);
                XmlHelper.setNodeAttribute(xmlNodeProfile, "name", profile.DisplayName);
                // A null value or inner value writes no text, via the null-conditional chain.
                XmlHelper.setNodeSubNodeCDataValue(xmlNodeProfile, "value", profile.Value?.Value?.ToString());
                xmlNodeDetail.AppendChild(xmlNodeProfile);
            }

            pNode.AppendChild(xmlNodeDetail);// append profiles node
            #endregion detail

            return true;
        }

        /// <summary>
        /// Loads the  profiles.
        /// </summary>
        /// <param name="pNode">The p node.</param>
        /// <param name="pProfiles">The p profiles.</param>
        /// <returns></returns>
        protected static bool LoadProfiles(XmlNode pNode, List<DynFldItemVO> pProfiles)
        {
            XmlNode xmlNodeProfiles = pNode.SelectSingleNode("profiles");
            if (xmlNodeProfiles == null)
            {
                // A missing profiles element is treated as no profiles, not as an error.
                return true;
            }

            // Every child node is read as a profile; the name attribute is not read back, only the
            // id and value.
            foreach (XmlNode xmlNodeProfile in xmlNodeProfiles.ChildNodes)
            {
                DynFldItemVO profileVO = new DynFldItemVO();
                profileVO.Id = XmlHelper.getNodeGuidAttributeValue(xmlNodeProfile, "id");
                profileVO.SetValue(XmlHelper.getNodeSubNodeValue(xmlNodeProfile, "value"));
                // Appends without clearing, so loading twice into the same list duplicates the
                // entries.
                pProfiles.Add(profileVO);
            }
            return true;
        }
        #endregion Protected static methods
    }
}
