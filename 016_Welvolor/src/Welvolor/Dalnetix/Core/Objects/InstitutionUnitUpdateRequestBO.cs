/*
 * Wraps an institution unit in an update request that holds two copies: the loaded original and an
 * editable clone made from its values. InitializeUpdateRequest must run first, because it fills
 * both copies and makes sure each has an Address and a Type before they are used. The generate
 * methods write each copy as an institutionUnit element plus an address block into a given XML
 * node. The load methods read that XML back into the matching copy. The unit type is looked up
 * again in a static type list by id in both directions. Referenced objects on the request record
 * are loaded on demand.
 */
using System;
using System.Xml;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Core.Objects.StaticLists;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Each half of the request (original and updated) goes through the same private generateData
    /// and loadData pair, so both sides share one XML layout.
    /// </summary>
    public class InstitutionUnitUpdateRequestBO : UpdateRequestBO
    {
        #region Attributes

        /// <summary>
        /// The source object as it was when the request was initialized, or as read back from the
        /// original XML.
        /// </summary>
        protected InstitutionUnitBO _originalBO;

        /// <summary>
        /// A separate object built from a clone of the original's values; edits made for the
        /// request are kept here.
        /// </summary>
        protected InstitutionUnitBO _updatedBO;

        #endregion Attributes

        #region Properties

        public InstitutionUnitBO OriginalBO
        {
            get { return _originalBO; }
        }

        public InstitutionUnitBO UpdatedBO
        {
            get { return _updatedBO; }
        }

        #endregion Properties

        #region Constructors

        public InstitutionUnitUpdateRequestBO()
            : base()
        {
        }

        public InstitutionUnitUpdateRequestBO(UpdateRequestVO vo)
            : base(vo)
        {
        }
        #endregion Constructors


        #region UpdateRequestBO Implementation

        /// <summary>
        /// The cast throws InvalidCastException for any other business object type. A null source
        /// is replaced by an empty InstitutionUnitBO inside VerifyObjectInstances, so the request
        /// still gets two usable objects.
        /// </summary>
        public override void InitializeUpdateRequest(IBusinessObject pSourceBO)
        {
            InstitutionUnitBO sourceBO = (InstitutionUnitBO)pSourceBO;

            // Loads the source and gives it an Address and a Type before cloning, so the clone
            // carries them too.
            VerifyObjectInstances(ref sourceBO, true);

            InstitutionUnitBO destinationBO = new InstitutionUnitBO(sourceBO.Values.Clone());

            _originalBO = sourceBO;
            _updatedBO = destinationBO;
        }

        /// <summary>
        /// Runs the single-object check on both fields, so either field that is null gets a new
        /// empty object.
        /// </summary>
        public override void VerifyObjectInstances(bool pEnsureLoaded)
        {
            VerifyObjectInstances(ref _originalBO, pEnsureLoaded);
            VerifyObjectInstances(ref _updatedBO, pEnsureLoaded);

        }

        /// <summary>
        /// After this call the reference is non-null and its Values.Address and Values.Type are
        /// non-null, which generateData relies on when it writes the address and the type.
        /// </summary>
        public void VerifyObjectInstances(ref InstitutionUnitBO pInstitutionUnit, bool pEnsureLoaded)
        {
            if (pInstitutionUnit == null)
            {
                pInstitutionUnit = new InstitutionUnitBO();
            }

            InstitutionUnitBO institutionUnitBO = pInstitutionUnit;

            if (pEnsureLoaded)
            {
                institutionUnitBO.ensureLoaded(true);
            }

            if (institutionUnitBO.Values.Address == null)
            {
                institutionUnitBO.Values.Address = new AddressVO();
            }


            if (institutionUnitBO.Values.Type == null)
            {
                institutionUnitBO.Values.Type = new InstitutionUnitTypeVO();
            }
        }

        /// <summary>
        /// A referenced object is loaded only when it is set, not new, not yet loaded and of the
        /// expected value type. The temporary BO exists only to call ensureLoaded on that value
        /// object.
        /// </summary>
        public override void loadRelatedObjects()
        {
            base.loadRelatedObjects();

            if (_vo.ReferencedObject != null && !_vo.ReferencedObject.IsNew
                && !_vo.ReferencedObject.IsLoaded && _vo.ReferencedObject is InstitutionUnitVO)
            {
                new InstitutionUnitBO((InstitutionUnitVO)_vo.ReferencedObject).ensureLoaded();
            }


            if (_vo.ReferencedRelatedObject1 != null && !_vo.ReferencedRelatedObject1.IsNew
                && !_vo.ReferencedRelatedObject1.IsLoaded && _vo.ReferencedRelatedObject1 is AddressVO)
            {
                new AddressBO((AddressVO)_vo.ReferencedRelatedObject1).ensureLoaded();
            }
        }

        protected override bool generateOriginalData(XmlNode pNode)
        {
            return generateData(pNode, _originalBO);
        }

        protected override bool generateUpdatedData(XmlNode pNode)
        {
            return generateData(pNode, _updatedBO);
        }

        /// <summary>
        /// Writes the unit element and then the address. A false from either step stops the write
        /// and returns false.
        /// </summary>
        private bool generateData(XmlNode pNode, InstitutionUnitBO pObj)
        {
            if (!generateData(pNode, pObj.Values))
                return false;

            if (!UpdateRequestBO.GenerateData(pNode, pObj.Values.Address))
                return false;

            return true;
        }

        private bool generateData(XmlNode pNode, InstitutionUnitVO pObj)
        {
            // The element is created from pNode's owner document and is attached only after all of
            // its content has been set.
            XmlNode instUnitNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "institutionUnit", "");
            XmlHelper.setNodeAttribute(instUnitNode, "id", pObj.Id);
            XmlHelper.setNodeSubNodeCDataValue(instUnitNode, "instunit-name", pObj.InstUnitName);

            if (pObj.Type != null)
            {
                // Replaces Type with the static list entry of the same id, so the name and key
                // that are written come from that list and not from what the object held.
                pObj.Type = DramerexTypeSL<InstitutionUnitTypeVO, DramerexTypeSL<InstitutionUnitTypeVO>>.Instance.GetItemById(pObj.Type.Id);
                XmlHelper.setNodeSubNodeCDataValue(instUnitNode, "instunit-type", pObj.Type.TypeName);

                // Picks up the instunit-type child just written, so the id and key attributes can
                // be set on it.
                XmlNode node = instUnitNode.SelectSingleNode("instunit-type");
                XmlHelper.setNodeAttribute(node, "id", pObj.Type.Id);
                XmlHelper.setNodeAttribute(node, "key", pObj.Type.TypeKey);
            }

            pNode.AppendChild(instUnitNode);

            return true;
        }

        protected override bool loadOriginalData(XmlNode pNode)
        {
            return loadData(pNode, ref _originalBO);
        }

        protected override bool loadUpdatedData(XmlNode pNode)
        {
            return loadData(pNode, ref _updatedBO);
        }

        /// <summary>
        /// Reads the unit values first, then always puts a freshly loaded AddressVO in place of the
        /// current address. A failure in either step returns false.
        /// </summary>
        private bool loadData(XmlNode pNode, ref InstitutionUnitBO pObj)
        {
            if (!loadData(pNode, pObj.Values))
                return false;

            AddressVO address = new AddressVO();
            if (!UpdateRequestBO.LoadData(pNode, address))
                return false;
            pObj.Values.Address = address;

            return true;

        }

        private bool loadData(XmlNode pNode, InstitutionUnitVO pObj)
        {
            // With no institutionUnit element, the method returns false before it changes any
            // field.
            XmlNode instUnitNode = pNode.SelectSingleNode("institutionUnit");
            if (instUnitNode == null)
                return false;
            pObj.Id = XmlHelper.getNodeGuidAttributeValue(instUnitNode, "id");
            pObj.InstUnitName = XmlHelper.getNodeSubNodeValue(instUnitNode, "instunit-name");


            // When instunit-type is missing, Type becomes null. When it is present, the id, key
            // and text are read, then the whole value is replaced by the static list entry with
            // that id.
            XmlNode node = instUnitNode.SelectSingleNode("instunit-type");
            if (node != null)
            {
                pObj.Type = new InstitutionUnitTypeVO();
                pObj.Type.Id = XmlHelper.getNodeGuidAttributeValue(node, "id");
                pObj.Type.TypeKey = XmlHelper.getNodeStringAttributeValue(node, "key");
                pObj.Type.TypeName = XmlHelper.getNodeValue(node);

                pObj.Type = DramerexTypeSL<InstitutionUnitTypeVO, DramerexTypeSL<InstitutionUnitTypeVO>>.Instance.GetItemById(pObj.Type.Id);
            }
            else
            {
                pObj.Type = null;
            }
            return true;
        }

        /// <summary>
        /// The display name is taken from the updated copy, so it shows the edited values.
        /// </summary>
        public override String getReferencedObjectDisplayName()
        {
            return _updatedBO.ValuesVO.DisplayName;
        }
     
        #endregion UpdateRequestBO Implementation
    }
}
