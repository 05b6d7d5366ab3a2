/*
 * Represents a change request against an existing institution. The source institution is kept as
 * the original, and a clone of its institution and unit values becomes the editable updated
 * version. The static GenerateData overloads write each version to XML as institution, unit and
 * address elements. The matching LoadData overloads read them back. The updated side can also
 * carry an "additional" element with the request date and reason. The static overloads are
 * internal and are reused by other request types. VerifyObjectInstances fills in a missing
 * address, unit and chain-provider list, which GenerateData and LoadData dereference without
 * checks.
 */
using System;
using System.Linq;
using System.Xml;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace TelsaVio.Core.Objects
{
    public class InstitutionUpdateRequestBO : UpdateRequestBO
    {

        /// <summary>
        /// Holds the very object passed to InitializeUpdateRequest, not a copy.
        /// </summary>
        protected InstitutionBO _originalBO; // BO-ta s originalnite danni
        /// <summary>
        /// The clone that edits are made to; it is what the updated XML and the display name
        /// describe.
        /// </summary>
        protected InstitutionBO _updatedBO; // novite danni
        /// <summary>
        /// default(DateTime) means "no date", and generateUpdatedData then leaves it out of the
        /// XML.
        /// </summary>
        private DateTime _requestDate; // data na zaqvka za promqna
        private String _requestReason; // prikachen fail s osnovanie za promqnata
        #region ctors
        public InstitutionUpdateRequestBO() : base() { }
        public InstitutionUpdateRequestBO(UpdateRequestVO vo) : base(vo) { }
        #endregion

        #region public properties

        public InstitutionBO OriginalBO { get { return _originalBO; } }
        public InstitutionBO UpdatedBO { get { return _updatedBO; } set { _updatedBO = value; } }

        #endregion

        #region public methods (override)

        // BOta se explicit samo zaradi razlikata v tipa obekt
        public override void InitializeUpdateRequest(IBusinessObject pSourceBO)
        {
            // originalnite danni
            _vo.Type = TelsaVio.Core.Objects.StaticLists.UpdateRequestTypeSL.GetInstitutionUpdateRequest();
            // Throws InvalidCastException if the source is not an InstitutionBO; a null source
            // becomes a fresh InstitutionBO in the next step.
            InstitutionBO oBO = (InstitutionBO)pSourceBO; //BO na institucijata
            // Loading happens before cloning, so the clone starts from the stored data and not
            // from a partially filled object.
            this.VerifyObjectInstances(ref oBO, true);
            // updated BO-to na institucijata je kopie na originalnoto, za da ostane originalnoto kakvo beshe v momenta na zapochvane na zaqvkata
            InstitutionBO oUicBO = new InstitutionBO(oBO.Values.Clone());
            // razkloniksai updated biznes obekta
            oUicBO.InstitutionUnit = new InstitutionUnitBO(oBO.InstitutionUnit.Values.Clone());
            // vsmenq se i referenciraniq obekt (BO)
            _originalBO = oBO;
            // The original and the clone are separate objects from here on, so edits to _updatedBO
            // leave the original's values as they were when the request started.
            _updatedBO = oUicBO;

        }

        public override void VerifyObjectInstances(bool pEnsureLoaded)
        {
            // Both versions get the same null-filling, so serialization can treat them alike.
            VerifyObjectInstances(ref _originalBO, pEnsureLoaded);
            VerifyObjectInstances(ref _updatedBO, pEnsureLoaded);
        }

        ///<summary> overloads the VerifyObjectInstances, so we may avoid code mess in the request processing code</summary>
        public void VerifyObjectInstances(ref InstitutionBO pInstitution, bool pEnsureLoaded)
        {
            // A missing BO becomes an empty new one; it is loaded only when it is not new and
            // loading was asked for.
            if (pInstitution == null) pInstitution = new InstitutionBO();
            if ((!pInstitution.IsNew) && (pEnsureLoaded)) pInstitution.ensureLoaded();
            // Fills an empty address, unit and chain-provider list; the XML writers dereference
            // these without checking for null.
            if (pInstitution.Values.Address == null) pInstitution.Values.Address = new AddressVO();
            if (pInstitution.InstitutionUnit == null) pInstitution.InstitutionUnit = new InstitutionUnitBO();
            if (pInstitution.Values.ChainProviders == null) pInstitution.Values.ChainProviders = new System.Collections.ArrayList();
        }

        public override void loadRelatedObjects()
        {
            // load the referenced object (the Institution, to which this InstitutionUpdateRequest is applied)
            base.loadRelatedObjects();
            // Loads the referenced institution only when it is present, not new and not yet
            // loaded, and only if it really is an InstitutionVO.
            if ((_vo.ReferencedObject != null) && (!_vo.ReferencedObject.IsNew) && (!_vo.ReferencedObject.IsLoaded))
            {
                if (_vo.ReferencedObject is InstitutionVO) (new InstitutionBO((InstitutionVO)_vo.ReferencedObject)).ensureLoaded();
            }
            // The first related object is loaded by the same rule, but only when it is an
            // AddressVO.
            if ((_vo.ReferencedRelatedObject1 != null) && (!_vo.ReferencedRelatedObject1.IsNew) && (!_vo.ReferencedRelatedObject1.IsLoaded))
            {
                if (_vo.ReferencedRelatedObject1 is AddressVO) (new AddressBO((AddressVO)_vo.ReferencedRelatedObject1)).ensureLoaded();
            }
        }

        #endregion

        #region private properties

        #endregion

        #region private methods (override)

        ///<summary>Generates the xml element holding the description for the original, persisted version</summary>
        protected override bool generateOriginalData(XmlNode pNode)
        {
            // With the short-circuiting &&, profiles are not written when the institution data
            // fails.
            return GenerateData(pNode, this._originalBO) && GenerateProfiles(pNode, OriginalProfiles);
        }

        ///<summary>Generates the xml element holding the description for the updated version, with the additional request data</summary>
        protected override bool generateUpdatedData(XmlNode pNode)
        {
            // success is computed before the additional element is added. The element is appended
            // even when the data failed, and that failure is still returned.
            bool success = GenerateData(pNode, this._updatedBO) && GenerateProfiles(pNode, UpdatedProfiles);
            // The additional element appears only when at least one of the date or the reason is
            // set.
            if ((RequestDate != new DateTime()) || !String.IsNullOrEmpty(RequestReason))
            {
                // add an additional XML element for the Institution request
                XmlNode oXmlAdditionalNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "additional", "");
                // handle some additional data here , like RequestDate and RequestReason
                if (RequestDate != new DateTime())
                {
                    // Written in invariant form, because loadUpdatedData parses it back with
                    // InvariantCulture; the formatedText attribute holds the current-culture short
                    // date for display only.
                    XmlHelper.setNodeSubNodeCDataValue(oXmlAdditionalNode, "request-date", RequestDate.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    XmlHelper.setNodeAttribute(oXmlAdditionalNode.SelectSingleNode("request-date"), "formatedText", RequestDate.ToShortDateString());
                }
                if (!String.IsNullOrEmpty(RequestReason))
                {
                    XmlHelper.setNodeSubNodeCDataValue(oXmlAdditionalNode, "request-reason", RequestReason);
                }
                pNode.AppendChild(oXmlAdditionalNode);
            }
            return success;
        }

        ///<summary>Generates a XMLNode, containing the description of the institution</summary>
        internal static bool GenerateData(XmlNode pNode, InstitutionBO pObj)
        {
            // Writes three sibling elements under pNode, in order: institution, institution-unit,
            // then the institution's address; the first failure stops the rest.
            if (!GenerateData(pNode, pObj.Values)) return false;
            if (!GenerateData(pNode, pObj.InstitutionUnit.Values)) return false;
            if (!UpdateRequestBO.GenerateData(pNode, pObj.Values.Address)) return false;
            return true;
        }

        ///<summary>Generates a XMLNode, containing the description of the institution</summary>
        internal static bool GenerateData(XmlNode pNode, InstitutionVO pObj)
        {
            // The element is built fully before it is appended to pNode at the end.
            XmlNode oInstNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "institution", "");
            XmlHelper.setNodeAttribute(oInstNode, "id", pObj.Id);
            XmlHelper.setNodeSubNodeCDataValue(oInstNode, "company-name", pObj.CompanyName);
            XmlHelper.setNodeSubNodeCDataValue(oInstNode, "company-type", pObj.CompanyType);
            XmlHelper.setNodeSubNodeCDataValue(oInstNode, "print-name", pObj.PrintName);
            XmlHelper.setNodeSubNodeCDataValue(oInstNode, "sort-name", pObj.SortName);
            if (pObj.Type != null)
            {
                // Replaces the object's Type in place with the cached entry, so writing the XML
                // also changes the value object.
                pObj.Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionTypeVO, DramerexTypeSL<InstitutionTypeVO>>.Instance.GetItemById(pObj.Type.Id);
                XmlHelper.setNodeSubNodeCDataValue(oInstNode, "institution-type", pObj.Type.TypeName);
                XmlNode oType = oInstNode.SelectSingleNode("institution-type");
                XmlHelper.setNodeAttribute(oType, "id", pObj.Type.Id);
                // Name, id and key all come from the cached entry, not from the object's own Type.
                XmlHelper.setNodeAttribute(oType, "key", pObj.Type.TypeKey);
            }
            //--------------------------------------------------
            if (pObj.ChainMembers != null && pObj.ChainMembers.Count > 0)
            {
                XmlNode oChainMemberNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "chain-members", "");
                if (oChainMemberNode != null)
                {
                    oInstNode.AppendChild(oChainMemberNode);                    
                    // Each member is loaded from the store first. Only its id, display name, first
                    // address line and city are written, which is all LoadData can rebuild.
                    foreach(InstitutionVO oInstChainMember in pObj.ChainMembers) 
                    {
                        XmlNode oMemberNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "member", "");
                        if (oMemberNode != null)
                        {
                            oChainMemberNode.AppendChild(oMemberNode);
                            InstitutionBO oInstChainMemberBO = new InstitutionBO(oInstChainMember);
                            oInstChainMemberBO.ensureLoaded();
                            XmlHelper.setNodeAttribute(oMemberNode, "id", oInstChainMember.Id);
                            XmlHelper.setNodeSubNodeCDataValue(oMemberNode, "member-name", oInstChainMember.DisplayName);
                            XmlHelper.setNodeSubNodeCDataValue(oMemberNode, "add-line1", oInstChainMember.Address.AddressLine1);
                            XmlHelper.setNodeSubNodeCDataValue(oMemberNode, "city", oInstChainMember.Address.City);
                        }
                    }                    
                }
            }            
            //---------------------------------------------- 
            if (pObj.ChainProviders != null && pObj.ChainProviders.Count > 0)
            {
                XmlNode oProviderNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "chain-provider", "");
                if (oProviderNode != null)
                {
                    oInstNode.AppendChild(oProviderNode);
                    // Only the first provider is written, so a reload yields a list holding at
                    // most one provider.
                    InstitutionVO oInstChainProvider = (InstitutionVO)pObj.ChainProviders[0];
                    InstitutionBO oInstChainProviderBO = new InstitutionBO(oInstChainProvider);
                    oInstChainProviderBO.ensureLoaded();
                    XmlHelper.setNodeAttribute(oProviderNode, "id", oInstChainProvider.Id);
                    XmlHelper.setNodeSubNodeCDataValue(oProviderNode, "provider-name", oInstChainProvider.DisplayName);
                    XmlHelper.setNodeSubNodeCDataValue(oProviderNode, "add-line1", oInstChainProvider.Address.AddressLine1);
                    XmlHelper.setNodeSubNodeCDataValue(oProviderNode, "city", oInstChainProvider.Address.City);
                }
            }
           //--------------
            if (pObj.Ico != null)
            {
                // These identifiers are written only when not null; LoadData reads all five,
                // whether or not the elements are present.
                XmlHelper.setNodeSubNodeCDataValue(oInstNode, "ICO", pObj.Ico);
            }

            if (pObj.IBAN != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(oInstNode, "IBAN", pObj.IBAN);
            }

            if (pObj.Dic != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(oInstNode, "DIC", pObj.Dic);
            }

            if (pObj.IdNo2 != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(oInstNode, "IDNO2", pObj.IdNo2);
            }

            if (pObj.IdNo3 != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(oInstNode, "IDNO3", pObj.IdNo3);
            }

            pNode.AppendChild(oInstNode);
            return true;
        }

        ///<summary>Generates a XMLNode, containing the description of the institution unit</summary>
        internal static bool GenerateData(XmlNode pNode, InstitutionUnitVO pObj)
        {
            // Unlike the institution's address, which is a sibling element, the unit's address is
            // nested inside the institution-unit element.
            XmlNode oUnitNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "institution-unit", "");
            XmlHelper.setNodeAttribute(oUnitNode, "id", pObj.Id);
            XmlHelper.setNodeSubNodeCDataValue(oUnitNode, "instunit-name", pObj.InstUnitName);
            if (pObj.Type != null)
            {
                pObj.Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionUnitTypeVO, DramerexTypeSL<InstitutionUnitTypeVO>>.Instance.GetItemById(pObj.Type.Id);
                XmlHelper.setNodeSubNodeCDataValue(oUnitNode, "instunit-type", pObj.Type.TypeName);
                XmlNode oType = oUnitNode.SelectSingleNode("instunit-type");
                XmlHelper.setNodeAttribute(oType, "id", pObj.Type.Id);
                XmlHelper.setNodeAttribute(oType, "key", pObj.Type.TypeKey);
            }
            // Addresa
            UpdateRequestBO.GenerateData(oUnitNode, pObj.Address);
            pNode.AppendChild(oUnitNode);
            return true;
        }

        ///<summary>Loads the specific object data</summary>
        protected override bool loadOriginalData(XmlNode pNode)
        {
            // The original version must load before its profiles do; a missing institution or unit
            // element returns false.
            return LoadData(pNode, ref this._originalBO) && LoadProfiles(pNode, OriginalProfiles);
        }

        ///<summary>Loads the specific object data</summary>
        protected override bool loadUpdatedData(XmlNode pNode)
        {
            bool success = LoadData(pNode, ref this._updatedBO) && LoadProfiles(pNode, UpdatedProfiles);
            XmlNode oAdditionalNode = pNode.SelectSingleNode("additional");
            DateTime oRequestDate = new DateTime();
            // The date is set only on a successful parse, so a missing or malformed value leaves
            // RequestDate as it was.
            if (DateTime.TryParse(XmlHelper.getNodeSubNodeValue(oAdditionalNode, "request-date"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out oRequestDate))
            {
                this.RequestDate = oRequestDate;
            }
            // The reason is always overwritten with what the XML holds.
            this.RequestReason = XmlHelper.getNodeSubNodeValue(oAdditionalNode, "request-reason");
            return success;
        }

        ///<summary>Loads an Institution updated or original data from XML into an InstitutionBO</summary>
        internal static bool LoadData(XmlNode pNode, ref InstitutionBO pObj)
        {
            // The unit values are loaded into the existing InstitutionUnit, which must not be
            // null; VerifyObjectInstances ensures that.
            if (!LoadData(pNode, pObj.Values)) return false;
            if (!LoadData(pNode, pObj.InstitutionUnit.Values)) return false;
            AddressVO oAddress = new AddressVO();
            // The address is read into a fresh object and assigned only on success, so a failure
            // keeps the old address.
            if (!UpdateRequestBO.LoadData(pNode, oAddress)) return false; // we should check for the address here
            pObj.Values.Address = oAddress;
            return true;
        }

        ///<summary>Loads an Institution updated or original data from XML into an InstitutionVO</summary>
        internal static bool LoadData(XmlNode pNode, InstitutionVO pObj)
        {
            XmlNode oInstNode = pNode.SelectSingleNode("institution");
            // Without an institution element nothing is changed, and the call fails.
            if (oInstNode == null) return false;
            pObj.Id = XmlHelper.getNodeGuidAttributeValue(oInstNode, "id");
            pObj.CompanyName = XmlHelper.getNodeSubNodeValue(oInstNode, "company-name");
            pObj.CompanyType = XmlHelper.getNodeSubNodeValue(oInstNode, "company-type");
            pObj.PrintName = XmlHelper.getNodeSubNodeValue(oInstNode, "print-name");
            pObj.SortName = XmlHelper.getNodeSubNodeValue(oInstNode, "sort-name");
            XmlNode oTypeNode = oInstNode.SelectSingleNode("institution-type");
            if (oTypeNode != null)
            {
                // The temporary type built from the XML is replaced by the cached entry with the
                // same id, so the name and key read from the XML are dropped.
                pObj.Type = new InstitutionTypeVO();
                pObj.Type.Id = XmlHelper.getNodeGuidAttributeValue(oTypeNode, "id");
                pObj.Type.TypeName = XmlHelper.getNodeValue(oTypeNode);
                pObj.Type.TypeKey = XmlHelper.getNodeStringAttributeValue(oTypeNode, "key");

                pObj.Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionTypeVO, DramerexTypeSL<InstitutionTypeVO>>.Instance.GetItemById(pObj.Type.Id);
              }
            else pObj.Type = null;
            //--------------------------------------------------
            XmlNode oChainMemberNode = oInstNode.SelectSingleNode("chain-members");
            if (oChainMemberNode != null)
            {
                XmlNodeList oMemberNodeList = oChainMemberNode.SelectNodes("member");
                // A new list is created only when at least one member element exists; otherwise
                // any existing ChainMembers stay untouched.
                if (oMemberNodeList.Count > 0)
                   pObj.ChainMembers = new System.Collections.ArrayList();
                foreach (XmlNode oMemberNode in oMemberNodeList)
                {
                    // Each member is rebuilt as a stub. Its name fills CompanyName, PrintName and
                    // SortName, and its address has an empty Guid as Id with only the line and
                    // city set.
                    InstitutionVO oInst = new InstitutionVO();
                    oInst.Id = XmlHelper.getNodeGuidAttributeValue(oMemberNode, "id");
                    oInst.CompanyName = XmlHelper.getNodeSubNodeValue(oMemberNode, "member-name");
                    oInst.PrintName = oInst.CompanyName;
                    oInst.SortName = oInst.CompanyName;
                    oInst.Address = new AddressVO();
                    oInst.Address.Id = Guid.Empty;
                    oInst.Address.AddressLine1 = XmlHelper.getNodeSubNodeValue(oMemberNode, "add-line1");
                    oInst.Address.City = XmlHelper.getNodeSubNodeValue(oMemberNode, "city");
                    pObj.ChainMembers.Add(oInst);
                }

            }
            //------------------------
            XmlNode oProviderNode = oInstNode.SelectSingleNode("chain-provider");
            if (oProviderNode != null)
            {                                
                InstitutionVO oInst = new InstitutionVO();
                oInst.Id = XmlHelper.getNodeGuidAttributeValue(oProviderNode, "id");
                oInst.CompanyName = XmlHelper.getNodeSubNodeValue(oProviderNode, "provider-name");
                oInst.PrintName = oInst.CompanyName;
                oInst.SortName = oInst.CompanyName;
                oInst.Address = new AddressVO();
                oInst.Address.Id = Guid.Empty;
                oInst.Address.AddressLine1 = XmlHelper.getNodeSubNodeValue(oProviderNode, "add-line1");
                oInst.Address.City = XmlHelper.getNodeSubNodeValue(oProviderNode, "city");
                // The provider list is replaced by a one-element list, matching what GenerateData
                // writes.
                pObj.ChainProviders = new System.Collections.ArrayList();
                pObj.ChainProviders.Add(oInst);
            }
            pObj.Ico = XmlHelper.getNodeSubNodeValue(oInstNode, "ICO");
            pObj.IBAN = XmlHelper.getNodeSubNodeValue(oInstNode, "IBAN");
            pObj.Dic = XmlHelper.getNodeSubNodeValue(oInstNode, "DIC");
            pObj.IdNo2 = XmlHelper.getNodeSubNodeValue(oInstNode, "IDNO2");
            pObj.IdNo3 = XmlHelper.getNodeSubNodeValue(oInstNode, "IDNO3");
            return true;
        }

        ///<summary>Loads an Institution unit updated or original data from XML into an InstitutionUnitVO</summary>
        internal static bool LoadData(XmlNode pNode, InstitutionUnitVO pObj)
        {
            XmlNode oUnitNode = pNode.SelectSingleNode("institution-unit");
            // A missing institution-unit element fails the whole load.
            if (oUnitNode == null) return false;
            pObj.Id = XmlHelper.getNodeGuidAttributeValue(oUnitNode, "id");
            pObj.InstUnitName = XmlHelper.getNodeSubNodeValue(oUnitNode, "instunit-name");
            XmlNode oTypeNode = oUnitNode.SelectSingleNode("instunit-type");
            if (oTypeNode != null)
            {
                Guid oInstUnitTypeId = XmlHelper.getNodeGuidAttributeValue(oTypeNode, "id");
                // Only the id is read; the type comes from the static list.
                pObj.Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionUnitTypeVO, DramerexTypeSL<InstitutionUnitTypeVO>>.Instance.GetItemById(oInstUnitTypeId);
                
            }
            else pObj.Type = null;
            // address
            AddressVO oAddress = new AddressVO();
            // The address result is ignored, so the unit always gets a new AddressVO, even if it
            // stays empty.
            UpdateRequestBO.LoadData(oUnitNode, oAddress);
            pObj.Address = oAddress;
            return true;
        }
        #endregion

        /// <summary>
        /// With this function, request types could interact, if they must create new objects durinf their acceptance
        /// </summary>
        public override string getReferencedObjectDisplayName()
        {
            // The updated version is used, so the name reflects the requested change rather than
            // the stored one.
            return _updatedBO.ValuesVO.DisplayName;
        }


        #region extra properties


        /// <summary>
        /// Leaving it at default(DateTime) keeps the request-date element out of the XML.
        /// </summary>
        public DateTime RequestDate
        {
            get { return _requestDate; }
            set { _requestDate = value; }
        }

        /// <summary>
        /// A null or empty reason keeps the request-reason element out of the XML.
        /// </summary>
        public String RequestReason
        {
            get { return _requestReason; }
            set { _requestReason = value; }
        }
        #endregion
    }

}
